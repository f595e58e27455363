/// <summary>
/// Five currency kinds, with Null first, so default(CostType) is Null.
/// </summary>
public enum CostType {
    Null,
    Jewel,
    Gold,
    Star,
    Cash,
}
