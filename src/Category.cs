/// <summary>
/// Tags a group tab; PGroupItem passes it to PGroupEvent alongside the selected object.
/// </summary>
public enum Category {
    Ship,
    Spinner,
}
