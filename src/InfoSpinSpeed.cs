/*
 * One spin-speed level row, holding its speed value and upgrade cost.
 */
using UnityEngine;

public class InfoSpinSpeed : InfoBase
{
    public int spinSpeed;
    public BigInt cost;
}
