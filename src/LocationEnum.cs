/// <summary>
/// Three locations, with Null first as the zero default value.
/// </summary>
public enum LocationEnum {
    Null,
    FeverInfo,
    UpgradeScrollOut,
}
