/// <summary>
/// Five goods kinds, with Null first as the zero default value.
/// </summary>
public enum GoodsType {
    Null,
    Star,
    AutoSpin70,
    PinpongBreak,
    TimeMachine,
}
