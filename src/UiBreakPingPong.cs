/*
 * Switches the ping-pong break button between two modes. Buy mode enables its collider and shows
 * the price. Remaining-time mode disables the collider and shows a countdown. Buying first asks
 * for confirmation, and the purchase is made only if that succeeds.
 */
using UnityEngine;
using DG.Tweening;

public class UiBreakPingPong : MonoBehaviour, PAwake
{
	public static UiBreakPingPong ins { get; private set; }
	
	Sequence mSeq;

	// 껍데기
	public Transform body;

	Collider2D colBtn;

	// "30분 추가" 설명
	Transform tnDescBuy;
	UILabel lbCost; // 추가 비용

	// 남은 시간
	public UILabel lbRemain;

	public void PAwake()
	{
		ins = this;

		colBtn 			= transform.Find("Body").GetComponent<Collider2D>();
		tnDescBuy 		= transform.Find("Body/DescBuy");
		lbCost 			= tnDescBuy.Find("Label").GetComponent<UILabel>();
	}

	void OnDestroy()
	{
		ins = null;
	}

	public void SetMode_Buy()
	{
		tnDescBuy.gameObject.SetActive(true);
		colBtn.enabled = true;

		lbRemain.gameObject.SetActive(false);

		lbCost.text = "x" + GameCost.Shop(Const.INDEX_SHOP_PINGPONG);
	}

	public void SetMode_RemainTime()
	{
		tnDescBuy.gameObject.SetActive(false);
		// With the collider off, the body takes no taps, and BtnBuy also returns early while the
		// stick is active.
		colBtn.enabled = false;

		lbRemain.gameObject.SetActive(true);

		// The text stays empty until the first UpdateRemainTime call fills it.
		lbRemain.text = string.Empty;
	}

	public void UpdateRemainTime()
	{
		lbRemain.text = PUtil.ToDisplayTimeAuto(BreakPingPongStick.ins.remainTime);
	}

	//------------------------------------------
	// 구매
	public void BtnBuy()
	{
		if (BreakPingPongStick.ins.isActive) return;

		JavisAsk.Buy_PingpongBreak(OnResultAskBuy);
	}

	void OnResultAskBuy(ResultBox rbox)
	{
		if ( rbox.isSuccess )
		{
			JavisBuy.Buy_PingpongBreak(null);
		}
	}


}
