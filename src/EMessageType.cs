/// <summary>
/// Two message kinds: JustYes (zero, the default) and YesOrNo (one).
/// </summary>
public enum EMessageType {
    JustYes,
    YesOrNo,
}
