/*
 * Drives a fever information popup with three mutually exclusive views: the current fever level's
 * summary, a list of fevers, and one fever's detail. Each UpdateDisplay_* method activates exactly
 * one of goInfoBase, goListFever and goFeverDesc and hides the other two. Fever data comes from
 * DicFever, indexed by FeverManager.ins.feverLevel or by the list button pressed. BringIn and
 * DissMiss each run a coroutine that sets the back key and blinds, plays an animation group and
 * waits its PlayTime. PAwake must run before BringIn, because it caches animPlayer and registers
 * the static ins.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class UiFeverDesc : MonoBehaviour, PAwake
{
    private PAnimPlayer animPlayer;
    public static UiFeverDesc ins { get; private set; }
    /// <summary>
    /// Clears the static only if it still points at this instance, so a newer panel that has
    /// already registered itself is not wiped out.
    /// </summary>
    void OnDestroy() { if (ins == this) ins = null; }

    public void PAwake()
    {
        ins = this;

        // The animator is cached while the object is still active; the object is deactivated right
        // after this and is only shown again through BringIn.
        animPlayer = gameObject.GetComponentInChildren<PAnimPlayer>();

        gameObject.SetActive(false);
    }

    // Use this for initialization
    public void PStart()
    {

    }

    public void BringIn()
    {
        // Activation has to come before StartCoroutine, because Unity cannot start a coroutine on
        // an inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        PUi.ins.PlayAudioUiOpen();
        PUi.ins.BackKeyOn(BtnCancel);
        // The front blind blocks input only while the bring-in animation plays and is removed at
        // the end of the routine; the back blind stays up until dismissal and routes to BtnCancel.
        PUi.ins.FrontBlindOn(transform);
        PUi.ins.BackBlindOn(transform, BtnCancel);

        // This runs after SetActive(true), so the activeSelf guard in UpdateDisplay passes and the
        // base view is filled before the animation starts.
        UpdateDisplay();

        animPlayer.Play(PAnimGroup.GroupBringIn);

        yield return new WaitForSeconds(animPlayer.PlayTime(PAnimGroup.GroupBringIn));

        PUi.ins.FrontBlindOff(transform);
    }

    public void DissMiss()
    {
        StartCoroutine(DissMissRoutine());
    }

    IEnumerator DissMissRoutine()
    {
        PUi.ins.PlayAudioUiClose();
        PUi.ins.BackKeyOff(BtnCancel);
        PUi.ins.BackBlindOff(transform);
        // The front blind goes up again so nothing can be pressed while the panel animates out.
        PUi.ins.FrontBlindOn(transform);

        animPlayer.Play(PAnimGroup.GroupDissMiss);

        yield return new WaitForSeconds(animPlayer.PlayTime(PAnimGroup.GroupDissMiss));

        PUi.ins.FrontBlindOff(transform);
        // Deactivation waits for the dismiss animation's PlayTime, so the animation is not cut
        // off.
        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        DissMiss();
    }

    // 외부에서 참조할 일이 있을 경우 이 함수를 호출해 주세요.
    public void UpdateDisplay()
    {
        // Returns early while the panel is closed; BringIn refreshes it anyway when it opens.
        if (gameObject.activeSelf == false)
        {
            // 패널이 열려있지 않으면 업데이트 할 필요 없음.
            return;
        }

        UpdateDisplay_Base();
    }

    #region ============================================================================================================== 기본 패널

    [Header("기본 패널")]
    public UISprite      stFeverTitle;
    public GameObject    goInfoBase;
    public UILabel       lbBase_ActiveDesc;
    public UILabel       lbBase_BtnSeeFever;
    public UILabel       lbCommon_effectRangeDesc;
    public GameObject    goListFever;

    #endregion

    #region ============================================================================================================== 피버 자세한 설명

    [Header("피버 자세한 설명")]
    public GameObject    goFeverDesc;
    public UISprite      stFeverDescIcon;
    public UILabel       lbFeverDesc_desc;
    public UILabel       lbFeverDesc_ActiveDesc;
    public UILabel       lbFeverDesc_BtnBack;

    public UILabel           lbCurrentStage;
    public Transform         nameTitle;
    public UILabel           lbFeverName;
    public UILabel           lbMainTitle;

    public UILabel       lbSkillDesc;
    public UILabel       lbOpenDesc;
    public UILabel       lbBtnDescJewel;

    #endregion


    /// <summary>
    /// Base view: shows the current fever level's title sprite, its skill lines, and the condition
    /// and price for the next level.
    /// </summary>
    private void UpdateDisplay_Base()
    {
        goInfoBase.SetActive(true);
        goListFever.gameObject.SetActive(false);
        goFeverDesc.SetActive(false);

        var dat = DicFever.Data(FeverManager.ins.feverLevel);

        lbBase_ActiveDesc        .text = Msg.FEVER_ACTIVE_DESC;
        lbBase_BtnSeeFever .text = Msg.FEVER_BTN_SEE_FEVER;
        lbCommon_effectRangeDesc.text = Msg.FEVER_EFFECT_RANGE_DESC;

        UpdateDisplay_TopCommon(Msg.FEVER_TITLE_FEVER_INFO, DicLng.Data(dat.title_code));

        stFeverTitle.spriteName = dat.fever_title_sprite_name;
        // MakePixelPerfect resizes the sprite to the new sprite's native size, because title
        // sprites for different levels may differ in size.
        stFeverTitle.MakePixelPerfect();

        UpdateDisplay_SkillDesc();
        UpdateDisplay_OpenDesc();
    }

    private void UpdateDisplay_FeverList()
    {
        goInfoBase.SetActive(false);
        goListFever.gameObject.SetActive(true);
        goFeverDesc.SetActive(false);

        UpdateDisplay_TopCommon(Msg.FEVER_TITLE_SEE_FEVER_EFFECT, Msg.FEVER_EFFECT);
    }

    /// <summary>
    /// Detail view for the fever at DicFever index 'index' (1 to 6 from the list buttons), not the
    /// player's current level; unlike the base view, it plays the open sound itself.
    /// </summary>
    private void UpdateDisplay_FeverDesc(int index)
    {
        PUi.ins.PlayAudioUiOpen();

        goInfoBase.SetActive(false);
        goListFever.gameObject.SetActive(false);
        goFeverDesc.SetActive(true);

        InfoFever infoFever = DicFever.Data(index);

        lbFeverDesc_ActiveDesc.text = Msg.FEVER_ACTIVE_DESC;
        lbFeverDesc_BtnBack   .text = Msg.BACK;
        
        UpdateDisplay_TopCommon(Msg.FEVER_TITLE_SEE_FEVER_EFFECT, DicLng.Data(infoFever.title_code));

        stFeverDescIcon.spriteName = infoFever.fever_title_sprite_name;
        stFeverDescIcon.MakePixelPerfect();

        lbFeverDesc_desc.text = MakeSkillDesc(index);
    }

    private void UpdateDisplay_TopCommon(string mainTitle, string categoryName)
    {
        lbMainTitle.text = mainTitle;

        // The stage number shown is Monster.ins.currentMonsterIndex inserted into the
        // CURRENT_STAGE format.
        lbCurrentStage.text = string.Format(Msg.CURRENT_STAGE, Monster.ins.currentMonsterIndex);
        
        lbFeverName.text = categoryName;

        // 피버 이름의 길이에 따라서 타이틀(피버 이름 or 피버 효과)을 움직인다.
        UIWidget[] widgets = nameTitle.GetComponentsInChildren<UIWidget>();
        // Centres the name title by summing the widths of every widget under nameTitle and
        // shifting it left by half; for example, widths 120 and 80 give size 200 and an x position
        // of -100.
        float size = 0f;
        foreach (var widget in widgets) {
            size += widget.localSize.x;
        }
        nameTitle.localPosition = new Vector3(-size * 0.5f, nameTitle.localPosition.y, 0f);
    }

    private void UpdateDisplay_SkillDesc()
    {
        lbSkillDesc.text = MakeSkillDesc(FeverManager.ins.feverLevel);
    }

    /// <summary>
    /// Builds one line per positive skill field, checked in a fixed order: x2, x3, auto spin,
    /// cooldown, jewel drop, star drop. skillCount only decides whether a newline goes before an
    /// entry, so there is no leading or trailing blank line. If all six fields are zero, the result
    /// is an empty string.
    /// </summary>
    private string MakeSkillDesc(int feverIndex)
    {
        var infoFever = DicFever.Data(feverIndex);

        StringBuilder sb = new StringBuilder();

        int skillCount = 0;

        if (infoFever.spin_atk_x2 > 0)
        {
            if (skillCount > 0) sb.AppendLine();
            // Table values are divided by 100f before formatting; for example, spin_atk_x2 = 150
            // passes 1.5 to the message format.
            sb.Append(string.Format(Msg.FEVER_SKILL_DESC_MISSILE_X2, infoFever.spin_atk_x2 / 100f));
            skillCount++;
        }

        if (infoFever.spin_atk_x3 > 0)
        {
            if (skillCount > 0) sb.AppendLine();
            sb.Append(string.Format(Msg.FEVER_SKILL_DESC_MISSILE_X3, infoFever.spin_atk_x3 / 100f));
            skillCount++;
        }

        if (infoFever.skill_auto_spin > 0)
        {
            if (skillCount > 0) sb.AppendLine();
            sb.Append(string.Format(Msg.FEVER_SKILL_DESC_AUTO_SPIN, infoFever.skill_auto_spin / 100f));
            skillCount++;
        }

        if (infoFever.cool_time_half > 0)
        {
            if (skillCount > 0) sb.AppendLine();
            sb.Append(string.Format(Msg.FEVER_SKILL_DESC_REDUCE_COOLDOWN, infoFever.cool_time_half / 100f));
            skillCount++;
        }

        if (infoFever.skill_drop_jewel > 0) {
            if (skillCount > 0)
                sb.AppendLine();
            sb.Append(string.Format(Msg.FEVER_SKILL_DESC_DROP_JEWEL, infoFever.skill_drop_jewel / 100f));
            skillCount++;
        }

        if (infoFever.skill_drop_star > 0) {
            if (skillCount > 0)
                sb.AppendLine();
            sb.Append(string.Format(Msg.FEVER_SKILL_DESC_DROP_STAR, infoFever.skill_drop_star / 100f));
            skillCount++;
        }

        return sb.ToString();
    }

    private void UpdateDisplay_OpenDesc()
    {
        var infoFever = DicFever.Data(FeverManager.ins.feverLevel);

        // At max level there is no next level to describe, so a fixed message and "-" replace the
        // condition and the price.
        if (FeverManager.ins.isMax)
        {
            // 최대 레벨일 때
            lbOpenDesc.text     = Msg.FEVER_LEVEL_MAX;
            lbBtnDescJewel.text = "-";
        }
        else
        {
            // This is only reached below max level. The name comes from the next level's entry,
            // while open_next and the store ProductId come from the current level's entry.
            var next = DicFever.Data(FeverManager.ins.feverLevel + 1);
            lbOpenDesc  .text = string.Format(Msg.FEVER_LEVEL_NEXT_OPEN_CONDITION, infoFever.open_next, DicLng.Data(next.title_code));
            lbBtnDescJewel.text = PUnityInApp.ins.GetLocalizedPurchasePriceString(infoFever.ProductId);
        }
    }

    #region ============================================================================================================== 버튼 이벤트

    /// <summary>
    /// Switches to the list view; UpdateDisplay_FeverList sets goInfoBase inactive again itself.
    /// </summary>
    public void BtnMenuOfFeverList()
    {
        PUi.ins.PlayAudioUiOpen();
        goInfoBase.SetActive(false);
        UpdateDisplay_FeverList();
    }

    /// <summary>
    /// The six list buttons map one-to-one to DicFever indices 1 to 6.
    /// </summary>
    public void BtnHitFeverDescItem1()
    {
        UpdateDisplay_FeverDesc(1);
    }

    public void BtnHitFeverDescItem2()
    {
        UpdateDisplay_FeverDesc(2);
    }

    public void BtnHitFeverDescItem3()
    {
        UpdateDisplay_FeverDesc(3);
    }

    public void BtnHitFeverDescItem4()
    {
        UpdateDisplay_FeverDesc(4);
    }

    public void BtnHitFeverDescItem5()
    {   
        UpdateDisplay_FeverDesc(5);
    }

    public void BtnHitFeverDescItem6()
    {
        UpdateDisplay_FeverDesc(6);
    }

    /// <summary>
    /// Returns from the list or detail view to the base view of the current level.
    /// </summary>
    public void BtnBackToMain()
    {
        PUi.ins.PlayAudioUiClose();
        UpdateDisplay_Base();
    }

    public void BtnOpenByJewel()
    {
        // At max level there is nothing left to open, so the purchase is never started.
        if (FeverManager.ins.isMax) return;
        // The purchase result arrives through OnResultFeverOpenByJewel.
        GameCore.ins.FeverOpenByCash(OnResultFeverOpenByJewel);
    }
    void OnResultFeverOpenByJewel(PResult rbox)
    {
        if (rbox.IsSuccess == false) return;
        // The panel may have been closed while the purchase was pending; it is only redrawn if it
        // is still open, and only after a successful purchase.
        if (gameObject.activeSelf == false) return;

        UpdateDisplay_Base();
    }

    #endregion

}
