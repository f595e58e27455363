/// <summary>
/// A plain pair of ints, index and increase, both zero until set.
/// </summary>
public class DataSpinAtk {
    public int index;
    public int increase;
}
