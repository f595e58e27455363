/// <summary>
/// Three states: Success is zero, and the two failures follow it.
/// </summary>
public enum PWebTextLoaderState {
    Success,
    FailBadUrl,
    FailTimeOut,
}
