/// <summary>
/// Three outcomes of a hit; NormalHit is zero and the default.
/// </summary>
public enum DamagedType {
    NormalHit,
    CriticalHit,
    Defence,
}
