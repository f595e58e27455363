/// <summary>
/// Two values: GroupBringIn (zero) and GroupDissMiss (one).
/// </summary>
public enum PAnimGroup {
    GroupBringIn,
    GroupDissMiss,
}
