/*
 * A PGroupItem whose button only selects it while the ship upgrade menu is active in the
 * hierarchy.
 */
using UnityEngine;

public class UiGroupItemUpgrade : PGroupItem
{
    public override void Init()
    {

    }

    public void BtnHit()
    {
        if (UiMenuShipUpgrade.ins.gameObject.activeInHierarchy == false) return;

        base.Selected();
    }
}
