/// <summary>
/// A price in every currency; null or non-positive amounts are skipped.
/// </summary>
public class PaymentInfo {
    public int gem;
    public int star;
    public BigInt gold;
    public BigInt piece;
}
