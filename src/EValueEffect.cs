/// <summary>
/// Four effects with Null first, so an unset field reads Null.
/// </summary>
public enum EValueEffect {
    Null,
    Multi,
    Persent,
    Rotate,
}
