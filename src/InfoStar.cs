/*
 * One star row, with display codes and icon, a base cost and effect with their increase values,
 * and an effect type name.
 */
using UnityEngine;

public class InfoStar : InfoBase
{
    public int nameCode;
    public int descCode;

    public string iconBase;
    public int cost;
    public int costIncrease;
    public int effect;
    public int effectIncrease;
    public string effectType;
}
