/*
 * Drives the blaster gauges. Init shows the normal gauge empty and sets the unlock hint. Callers
 * then feed fill values, switch between the normal and max gauges, or drain the max gauge over a
 * given time.
 */
using UnityEngine;
using System.Collections;

public class UiBlaster : MonoBehaviour, PAwake
{
	public static UiBlaster ins { get; private set; }

	public UISprite 		stGaugeNormal;
	public UISprite			stGaugeMax;

	UILabel lbOpenDesc;
	Transform tnDescOpen;

	void OnDestroy()
	{
		ins = null;
	}

	public void PAwake()
	{
		ins = this;

		lbOpenDesc 	= transform.Find("DescOpenTimming/Label").GetComponent<UILabel>();
		tnDescOpen  = transform.Find("DescOpenTimming");
	}

	public void Init()
	{
		stGaugeNormal.gameObject.SetActive(true);
		stGaugeMax.gameObject.SetActive(false);

		stGaugeNormal.fillAmount = 0;

		UpdateLanguage();
		UpdateOpenDesc();
	}

	public void UpdateLanguage()
	{
		lbOpenDesc.text = Msg.BLASTER_OPEN_DESC;
	}

	void UpdateOpenDesc()
	{
		// While locked, the hint is shown and the buff grid moves down. Otherwise the hint is
		// hidden and the grid moves up.
		if(SideWinder.ins.lockByInbound)
		{
			tnDescOpen.gameObject.SetActive(true);
			UiBuffGrid.ins.PositionDown();
		}
		else
		{
			tnDescOpen.gameObject.SetActive(false);
			UiBuffGrid.ins.PositionUp();
		}
	}

	public void UpdateNormalGauge(float v)
	{
		stGaugeNormal.fillAmount = v;
	}

	public void UpdateMaxGauge(float v)
	{
		stGaugeMax.fillAmount = v;
	}

	public void StartMaxGaugeDown(float time)
	{
		// Stopping all coroutines ensures only one drain runs when it is restarted.
		StopAllCoroutines();
		StartCoroutine( MaxGaugeDownRoutine(time) );
	}

	IEnumerator MaxGaugeDownRoutine(float time)
	{
		float fullTime = time;

		while(true)
		{
			// The fill is remaining time over full time. With 2 seconds, after 0.5 seconds it
			// reads 0.75. The loop writes once more after time reaches zero or below, then ends.
			stGaugeMax.fillAmount = time / fullTime;

			if (time <= 0)
				break;

			time -= Time.deltaTime;

			yield return null;
		}
	}

	public void SetNormalGauge()
	{
		stGaugeNormal.gameObject.SetActive(true);
		stGaugeMax.gameObject.SetActive(false);
	}

	public void SetMaxGauge()
	{
		stGaugeNormal.gameObject.SetActive(false);
		stGaugeMax.gameObject.SetActive(true);
	}
}
