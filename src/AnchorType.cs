public enum AnchorType {
    Left,
    Right,
    RightTop,
    RightBottom,
}
