/*
 * One spinner upgrade row, with display codes, gold, gem and piece costs, plus RPM and gauge
 * values.
 */
using UnityEngine;

public class InfoSpinnerUpgrade : InfoBase
{
    public int nameCode;
    public string iconName;
    public BigInt gold;
    public SInt gem;
    public BigInt piece;
    public int fighterRpm;
    public float feverGauge;
    public float blastGauge;
}
