/// <summary>
/// One trooper's passive values, summed by TrooperPassive.
/// </summary>
public struct TrooperPassiveBox {
    /// <summary>
    /// Every field is a float that starts at zero, so default(TrooperPassiveBox) holds no passive
    /// value at all.
    /// </summary>
    public float fighterAtkPersent;
    public float spinnerRpmFix;
    public float trooperAtkPersent;
    public float trooperAspdWhenAttack;
    public float blasterAtkPersent;
    public float fighterAtkWhenFeverPersent;
    public float skillCooldownReduceFix;
    public float trooperUpgradeCostDownPersent;
    public float fighterUpgradeCostDownPersent;
    public float autoSpinnerTimeUpFix;
    public float monsterHpDownPersent;
    public float criticalAtkUpPersent;
}
