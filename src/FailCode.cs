/// <summary>
/// Holds a single int constant, NONE, equal to zero.
/// </summary>
public static class FailCode {
    public const int NONE = 0;
}
