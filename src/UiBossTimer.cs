/*
 * Shows the boss timer as text. BringIn subscribes to BossTimer's change event and draws the
 * current time, and DissMiss unsubscribes before hiding the label.
 */
using UnityEngine;

public class UiBossTimer : MonoBehaviour, PAwake
{
	public static UiBossTimer ins { get; private set; }

	public UILabel lbTime;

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
		// A handler added twice runs twice per change, so every BringIn needs a matching DissMiss.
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
		lbTime.text = BossTimer.ins.ToGameDisplay();
	}
}
