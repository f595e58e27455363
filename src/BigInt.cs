using System.Numerics;

/// <summary>
/// Arbitrary-precision integer for gold, HP, damage and costs. Immutable: operators return new
/// objects. ToString gives plain base-10 digits.
/// </summary>
public class BigInt {
    private readonly BigInteger v;

    private BigInt(BigInteger v) { this.v = v; }
    public BigInt(string s) { v = BigInteger.Parse(s); }
    public BigInt(int i) { v = i; }
    public BigInt(long l) { v = l; }

    public static implicit operator BigInt(int i) { return new BigInt(i); }
    public static explicit operator BigInt(float f) { return new BigInt((BigInteger)f); }

    public static BigInt operator +(BigInt a, BigInt b) { return new BigInt(a.v + b.v); }
    public static BigInt operator -(BigInt a, BigInt b) { return new BigInt(a.v - b.v); }
    public static BigInt operator *(BigInt a, BigInt b) { return new BigInt(a.v * b.v); }
    public static BigInt operator /(BigInt a, BigInt b) { return new BigInt(a.v / b.v); }
    public static BigInt operator -(BigInt a) { return new BigInt(-a.v); }

    public static bool operator <(BigInt a, BigInt b) { return a.v < b.v; }
    public static bool operator >(BigInt a, BigInt b) { return a.v > b.v; }
    public static bool operator <=(BigInt a, BigInt b) { return a.v <= b.v; }
    public static bool operator >=(BigInt a, BigInt b) { return a.v >= b.v; }

    // Value equality; either side may be null.
    public static bool operator ==(BigInt a, BigInt b) {
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
        return a.v == b.v;
    }
    public static bool operator !=(BigInt a, BigInt b) { return !(a == b); }
    public override bool Equals(object obj) { return obj is BigInt b && b.v == v; }
    public override int GetHashCode() { return v.GetHashCode(); }

    public override string ToString() { return v.ToString(); }

    /// <summary>
    /// Short label: below 1000 the digits, then up to two decimals (dropped when zero) and a unit:
    /// K, M, B, T, then aa, ab, ... ("1.23K", "4.5M", "12aa").
    /// </summary>
    public string ToGameDisplay() {
        string digits = BigInteger.Abs(v).ToString();
        string sign = v.Sign < 0 ? "-" : "";
        int unit = (digits.Length - 1) / 3;
        if (unit == 0) return sign + digits;
        int head = digits.Length - unit * 3;
        string dec = digits.Substring(head, 2).TrimEnd('0');
        string name;
        if (unit <= 4) name = "KMBT".Substring(unit - 1, 1);
        else name = "" + (char)('a' + (unit - 5) / 26) + (char)('a' + (unit - 5) % 26);
        return sign + digits.Substring(0, head) + (dec.Length > 0 ? "." + dec : "") + name;
    }
}
