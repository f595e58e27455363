/// <summary>
/// Six values, Player through FeverMissile; Player is zero and the default.
/// </summary>
public enum Who {
    Player,
    Trooper,
    Blaster,
    Bombing,
    Copycat,
    FeverMissile,
}
