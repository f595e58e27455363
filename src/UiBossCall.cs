/*
 * Shows the boss battle buttons. BringIn shows the exit button. ChangeBtnToTreTry, and Init after
 * a failed boss, show the retry button. Both button handlers share a half-second cooldown before
 * calling GameManager.
 */
using UnityEngine;
using DG.Tweening;

public class UiBossCall : MonoBehaviour, PAwake
{
	public static UiBossCall ins { get; private set; }
	PAnimPlayer mAnimPlayer;

	// ui/battle/btnLong - 버튼(긴) 업데이트
	public GameObject goBtnStart;
	public GameObject goBtnOut;

	// 언어
	public UILabel lbStart_Fight;
	public UILabel lbStart_Start;

	public UILabel lbOut_Fight;
	public UILabel lbOut_Out;

	float nextCanTime = 0;

	public void PAwake()
	{
		ins = this;

		mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer>(true);

		gameObject.SetActive(false);
	}

	public void PStart()
	{
		
	}

	void OnDestroy()
	{
		ins = null;
	}

	public void Init()
	{
		if ( Monster.ins.bossFail )
		{
			gameObject.SetActive(true);
			goBtnStart.SetActive(false);
			goBtnOut.SetActive(false);
			goBtnStart.SetActive(true);
		}
	}

	// 들어옴
	public void BringIn()
	{
		goBtnStart.SetActive(false);
		goBtnOut.SetActive(false);

		goBtnOut.SetActive(true);

		// The entrance animation plays only when the object was hidden, so a second BringIn just
		// swaps the button.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);

			mAnimPlayer.Play(PAnimGroup.GroupBringIn);
		}
		
		UpdateLanguage();
	}
	
	public void DissMiss()
	{
		gameObject.SetActive(false);
	}

	//-------------------------------------------------------
	public void BtnExit()
	{
		// One cooldown covers both buttons. A tap at 10.0 s sets nextCanTime to 10.5 s, so any tap
		// up to 10.5 s is ignored.
		if ( Time.time > nextCanTime )
		{
			nextCanTime = Time.time + 0.5f;

			GameManager.ins.ExitBossModeByForce();
		}
	}

	public void BtnReTry()
	{
		if (Time.time > nextCanTime)
		{
			nextCanTime = Time.time + 0.5f;

			GameManager.ins.RetryBoss();
		}
	}

	public void ChangeBtnToTreTry()
	{
		goBtnStart.SetActive(false);
		goBtnOut.SetActive(false);

		goBtnStart.SetActive(true);
	}

	public void UpdateLanguage()
	{
		lbStart_Fight.text 	= Msg.FIGHT;
		lbStart_Start.text 	= Msg.START;

		lbOut_Fight.text 	= Msg.FIGHT;
		lbOut_Out.text 		= Msg.OUT;
	}

}
