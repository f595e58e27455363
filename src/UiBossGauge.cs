/*
 * Shows the boss timer as a fill gauge. BringIn subscribes to BossTimer's change event and draws
 * the current value, and DissMiss unsubscribes before hiding the gauge.
 */
using UnityEngine;

public class UiBossGauge : MonoBehaviour, PAwake
{
	public static UiBossGauge ins { get; private set; }

	public UISprite stGauge;

	public void PAwake()
	{
		ins = this;

		gameObject.SetActive(false);
	}

	public void PStart()
	{
		
	}

	void OnDestroy()
	{
		ins = null;
	}

	public void BringIn()
	{
		gameObject.SetActive(true);
		// Each call adds another handler, so every BringIn needs a matching DissMiss.
		BossTimer.ins.onChangedTime += OnChangedTime;

		UpdateDisplayTime();
	}

	public void DissMiss()
	{
		BossTimer.ins.onChangedTime -= OnChangedTime;
		gameObject.SetActive(false);
	}

	void OnChangedTime()
	{
		UpdateDisplayTime();
	}

	// 시간 업데이트
	void UpdateDisplayTime()
	{
		stGauge.fillAmount = BossTimer.ins.gauge;
	}
}
