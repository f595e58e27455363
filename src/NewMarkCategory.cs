/// <summary>
/// Four categories, Ship through Shop, numbered zero to three.
/// </summary>
public enum NewMarkCategory {
    Ship,
    Trooper,
    Star,
    Shop,
}
