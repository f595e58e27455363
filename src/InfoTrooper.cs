/*
 * Trooper definition whose atkTable and costTable hold eight entries, where position i belongs to
 * unlock level levelTable[i].
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoTrooper : InfoBase
{
    readonly public static int[] levelTable = {10, 25, 50, 100, 200, 400, 800, 1000};
    
    public int nameCode;
    public int maxLevel = 0;

    public string iconBase;
    public string prefab;
    public List<BigInt> atkTable = new List<BigInt>();
    public List<BigInt> costTable = new List<BigInt>();
}
