/// <summary>
/// Holds an int only in scrambled form: set stores a reversible rearrangement of its bits and get
/// undoes it, so the field does not hold the plain number. The implicit conversions and arithmetic
/// operators decode both sides, compute with ordinary int rules and wrap the result in a new SInt.
/// </summary>
public class SInt
{
	public SInt ()
	{
		this.setZero();
	}

	public SInt (int value)
	{
		this.set (value);
	}
	
	public static implicit operator SInt (int value)
	{
		return new SInt (value);
	}

	public static implicit operator int(SInt v)
	{
		return v.get();
	}

	public static SInt operator +(SInt x, SInt y)
	{
		return new SInt (x.get ()+y.get());
	}

	public static SInt operator -(SInt x, SInt y)
	{
		return new SInt (x.get ()-y.get());
	}

	public static SInt operator *(SInt x, SInt y)
	{
		return new SInt (x.get ()*y.get());
	}

	public static SInt operator /(SInt x, SInt y)
	{
		// A zero divisor throws DivideByZeroException, just as int division does.
		return new SInt (x.get ()/y.get());
	}
		
	public static SInt operator %(SInt x, SInt y)
	{
		return new SInt (x.get ()%y.get());
	}

	public void setZero(){
		this.set (0);
	}

	public void set(int value)
	{
		encoded = ~((int)((uint)value >> 1)) & 1431655765 | value << 1 & -1431655766;
	}

	public int get()
	{
		return (int)((uint)encoded >> 1) & 1431655765 | ~(encoded << 1) & -1431655766;
	}
	
	public void add(int value)
	{
		this.set (this.get () + value);
	}

	public int getEncoded(){
		return encoded;
	}

	/// <summary>
	/// Static forms of the same transform, for raw encoded ints such as the value getEncoded
	/// returns.
	/// </summary>
	public static int encode(int value){
		return ~((int)((uint)value >> 1)) & 1431655765 | value << 1 & -1431655766;
	}
	
	public static int decode(int encoded){
		return (int)((uint)encoded >> 1) & 1431655765 | ~(encoded << 1) & -1431655766;
	}

	public override string ToString(){
		return this.get().ToString();
	}

	private int encoded;
}
