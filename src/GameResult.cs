/// <summary>
/// Six result values; Success is zero, so it is the default.
/// </summary>
public enum GameResult {
    Success,
    Fail,
    Try,
    Yes,
    No,
    Cancel,
}
