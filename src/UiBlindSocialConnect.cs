/*
 * Blocks the screen while a social connection is in progress. BringIn shows the blocker with a
 * back blind and a back key handler that does nothing. DissMiss removes both, passing the same
 * handler, before hiding the blocker.
 */
using UnityEngine;

public class UiBlindSocialConnect : MonoBehaviour
{
	public static  UiBlindSocialConnect Ins { get; private set; }

	public Transform mBody;

	void Awake()
	{
		Ins = this;

		mBody.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if ( Ins == this )
			Ins = null;
	}

	public void BringIn()
	{
		gameObject.SetActive(true);

		PUi.ins.BackBlindOn(transform);

		PUi.ins.BackKeyOn( Dumi );
	}

	// 동작은 하지만, 기능이 없는 더미 함수
	void Dumi()
	{
	}

	public void DissMiss()
	{
		PUi.ins.BackKeyOff( Dumi );

		PUi.ins.BackBlindOff(transform);

		gameObject.SetActive(false);
	}

}
