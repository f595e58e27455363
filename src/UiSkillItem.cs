/*
 * Displays one skill button and keeps it in step with its Skill object. Init looks up the skill,
 * subscribes to its four events, and sets the icon and the state display. The background sprite
 * stBg acts as a progress fill: it is full and white when ready, yellow and tracking the active
 * time while the skill is in use, and inverted during cooldown.
 */
using UnityEngine;

public class UiSkillItem : MonoBehaviour 
{
	public int mIndex;
	Skill mSkill;

	public GameObject goAdIcon;
	public UISprite stBg;
	public UISprite stIcon;
	public UILabel lbTimer;

	public void Init(int index)
	{
		mIndex = index;
		mSkill = SkillManager.ins.GetSkill (index);
		
		mSkill.onChangedActiveTime += OnChangedActiveTime;
		mSkill.onFinishedActiveTime += OnFinishedActiveTime;
		mSkill.onOnChangedCoolDown += OnOnChangedCoolDown;
		mSkill.onFinishedCoolDown += OnFinishedCoolDown;

		UpdateIcon ();
		UpdateItemState ();
	}

	void UpdateIcon()
	{
		stIcon.spriteName = DicSkill.Data (mIndex).iconName;
	}

	void SkillReady()
	{
		stBg.color = Color.white;
		stBg.fillAmount = 1f;
		stIcon.color = Color.white;
		lbTimer.gameObject.SetActive (false);
		goAdIcon.SetActive(false);
	}

	public void BtnAction()
	{
		// A ready skill is used at once and an active one ignores the tap. A skill in cooldown
		// opens a cooldown-reset purchase, with OnResultResetCooldown as its callback.
		if(mSkill.IsReady)
		{
			mSkill.UseSkill();
			UpdateItemState();
		}
		else if(mSkill.IsActive)
		{
			// no event
		}
		else if(mSkill.IsCooldown)
		{
			JavisBuy.BuyResetCooldownAt(mIndex, this.gameObject, OnResultResetCooldown);
		}
	}
	void OnResultResetCooldown(ResultBox rbox)
	{
		if(rbox.isSuccess)
		{
			// Every skill item is refreshed after a successful reset, not only this one.
			UiSkill.Ins.UpdateDisplay ();
			UiMsg.ins.BringIn(Msg.COMPLETE_RESETCOOLDOWN, null, EMessageType.JustYes);
		}
		else
		{
			UiMsg.ins.BringIn(rbox.msg, null, EMessageType.JustYes);
		}
	}

	public void UpdateItemState()
	{
		if(mSkill.State == ESkillState.Ready)
		{
			SkillReady();
		}
		else if(mSkill.State == ESkillState.Active)
		{
			SkillUsing();
		}
		else if(mSkill.State == ESkillState.Cooldown)
		{
			SkillCoolDown();
		}
	}

	void SkillUsing()
	{
		stBg.color = Color.yellow;
		stBg.fillAmount = 1f;
		stBg.invert = false;

		stIcon.color = Color.white;
		lbTimer.gameObject.SetActive (true);
		goAdIcon.SetActive(false);
	}
	void OnChangedActiveTime(float per, float remainTime)
	{
		stBg.fillAmount = per;
		lbTimer.text = PUtil.FloatToMinSec (remainTime);

	}
	void OnFinishedActiveTime()
	{
		UpdateItemState ();
	}

	/// <summary>
	/// Calls the cooldown handler at once, so the fill and timer are correct before the first
	/// cooldown event arrives. Only the auto-gold skill shows the ad icon.
	/// </summary>
	public void SkillCoolDown()
	{
		stBg.color = Color.white;
		stBg.fillAmount = 0f;
		stBg.invert = true;


		stIcon.color = Color.gray;
		lbTimer.gameObject.SetActive (true);

		if (mIndex == Const.INDEX_SKILL_AUTO_GOLD) {
			goAdIcon.SetActive (true);
		}
		else {
			goAdIcon.SetActive (false);
		}

		OnOnChangedCoolDown (mSkill.CooldownPersent, mSkill.RemainTime);
	}
	void OnOnChangedCoolDown(float per, float remainTime)
	{
		// The fill is the inverse of the percentage: per 0 gives a full fill, per 0.25 gives 0.75,
		// and per 1 gives an empty fill.
		stBg.fillAmount = 1f-per;
		lbTimer.text = PUtil.FloatToMinSec (remainTime);
	}
	void OnFinishedCoolDown()
	{
		UpdateItemState ();
	}
}
