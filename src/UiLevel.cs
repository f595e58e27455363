/*
 * Shows the player's level and an experience bar whose fill is animated with DOTween. InitGauge
 * sets the bar at once. GaugeUp tweens from the current fill to UserLevel's expPersent.
 * GaugeLevelUp tweens to full, then updates the level label, resets the fill to zero and runs
 * GaugeUp. Each animation kills the previous one held in mSeq first, so only one plays at a time.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class UiLevel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. OnDestroy clears it only if it still points to this instance.
	/// </summary>
	public static UiLevel ins { get; private set; }

	void Awake()
	{
		ins = this;
	}

	void OnDestroy()
	{
		if (ins == this)
		{
			ins = null;
		}
	}

	public float currentGauge;
	public float nextGauge;

	public UISprite stGauge;
	public UILabel lbLevel;

	public void InitGauge()
	{
		lbLevel.text = UserLevel.ins.level.ToString();

		stGauge.fillAmount = UserLevel.ins.expPersent;
		currentGauge = stGauge.fillAmount;
		nextGauge = stGauge.fillAmount;
	}

	private DG.Tweening.Sequence mSeq;
	public void GaugeUp()
	{
		PUtil.KillSeq(ref mSeq);
		mSeq = DG.Tweening.DOTween.Sequence();

		currentGauge = stGauge.fillAmount;
		nextGauge = UserLevel.ins.expPersent;
		// Runs for 0.5 seconds with OutExpo easing; OnGaugeChanged writes each value into the
		// fill.
		mSeq.Append(DG.Tweening.DOVirtual.Float(currentGauge, nextGauge, 0.5f, OnGaugeChanged)
			.SetEase(DG.Tweening.Ease.OutExpo));
	}

	private void GaugeUpAfterLevelup()
	{
		lbLevel.text = UserLevel.ins.level.ToString();
		stGauge.fillAmount = 0;

		GaugeUp();
	}

	private void OnGaugeChanged(float v)
	{
		stGauge.fillAmount = v;
	}

	public void GaugeLevelUp()
	{
		PUtil.KillSeq(ref mSeq);
		mSeq = DG.Tweening.DOTween.Sequence();

		currentGauge = stGauge.fillAmount;
		nextGauge = 1;
		mSeq.Append(DG.Tweening.DOVirtual.Float(currentGauge, nextGauge, 0.5f, OnGaugeChanged)
			.SetEase(DG.Tweening.Ease.OutExpo));

		// For example, a fill of 0.7 tweens to 1, then resets to 0 and tweens up to the new
		// percentage, such as 0.2.
		mSeq.AppendCallback(GaugeUpAfterLevelup);
	}

	public void BtnOpenUiLevelDesc()
	{
		UiLevelUpDesc.ins.BringIn();
	}

}
