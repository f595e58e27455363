/// <summary>
/// Four directions; Up is value zero and so the default.
/// </summary>
public enum Dir {
    Up,
    Down,
    Left,
    Right,
}
