/*
 * Shows spin, fighter damage, trooper damage and DPS labels in a stats panel. UpdateDisplay
 * subscribes to Ship, TrooperManager and FeverManager events and fills every label. After that,
 * fighter and trooper damage refresh on those events, while DPS is read from DPSChecker every
 * frame in Update.
 */
using UnityEngine;

public class UiInfo : MonoBehaviour
{
    public static UiInfo ins { get; private set; }

    public UILabel lbSpinSpeed;

    public UILabel lbFighterDmg;

    public UILabel lbCurDps;

    public UILabel lbUnitDmg;

    public UILabel lbFighterDmgValue;

    public UILabel lbTrooperDmgValue;

    public UILabel lbDPSValue;

    private void Awake()
    {
        ins = this;    
    }

    void OnDestroy()
    {
        if (ins == this) ins = null;
    }

    /// <summary>
    /// Subscription happens here, not in Awake, so the manager singletons are only accessed once
    /// the panel is first updated.
    /// </summary>
    public void UpdateDisplay()
    {
        AddEvent();
        UpdateLng();
        UpdateTrooperDamage();
        UpdateDps();
        UpdateFighterDamage();
    }

    public void UpdateLng()
    {        
        lbSpinSpeed.text = Msg.SPIN_SPEED;
        lbFighterDmg.text = Msg.FIGHTER_DMG;
        lbCurDps.text = Msg.CUR_DPS;
        lbUnitDmg.text = Msg.UNIT_DMG;
    }

    void AddEvent()
    {
        Ship.ins.onChangedDamage += OnChangedDamage;
        TrooperManager.ins.onUpgrade += OnUpgradeTrooper;
        TrooperManager.ins.onBuy += OnBuyTrooper;
        FeverManager.ins.onChangedState += OnChangedFeverState;
    }

    void OnChangedDamage()
    {
        UpdateFighterDamage();
    }

    void OnUpgradeTrooper()
    {
        UpdateTrooperDamage();
    }

    void OnBuyTrooper()
    {
        UpdateTrooperDamage();
    }

    void OnChangedFeverState()
    {
        // A fever state change affects the ship's damage, so the fighter damage label is
        // refreshed.
        UpdateFighterDamage();
    }

    void UpdateFighterDamage()
    {        
        lbFighterDmgValue.text = Ship.ins.Dmg.ToGameDisplay();
    }

    void UpdateTrooperDamage()
    {       
        lbTrooperDmgValue.text = TrooperManager.ins.allTrooperDamage.ToGameDisplay();
    }

    void UpdateDps()
    {        
        lbDPSValue.text = DPSChecker.ins.dps.ToGameDisplay();
    }

    /// <summary>
    /// DPS has no change event here, so it is polled every frame.
    /// </summary>
    void Update()
    {
        UpdateDps();
    }
}
