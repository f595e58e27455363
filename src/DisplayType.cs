/// <summary>
/// Four display kinds, numbered zero to three in declaration order.
/// </summary>
public enum DisplayType {
    Gold,
    Star,
    Jewl,
    Piece,
}
