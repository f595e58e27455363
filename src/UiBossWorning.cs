/*
 * Plays the boss start, fail and success banners. Each public call first records the new state,
 * and ChangeNotification force-hides the previous banner when the state changes. The call then
 * kills the shared sequence, resets its own banner and builds a one-second tween that moves the
 * banner in, sends it off downward and fades it out. Because all three banners share one Sequence,
 * starting any banner stops the tween of the one before it.
 */
using UnityEngine;
using DG.Tweening;

public class UiBossWorning : MonoBehaviour, PAwake
{
	public static UiBossWorning ins { get; private set; }

	enum State { Null, StartNotification, SuccessNotification, FailNotification }
	/// <summary>
	/// Null means no banner has been shown yet, so the first change has nothing to clean up.
	/// </summary>
	State mNotificationState = State.Null;

	// 기본 페이즈
	public Transform 		tnBossStart;
	public AnimatedAlpha 	animatedAlphaBossStart;

	public AudioClip 		clipStartSound;

	Sequence   	mSeq;
	PSoundBox	mSoundBox;

	// 실패 페이즈
	public Transform 		tnBossFail;
	public AnimatedAlpha 	animatedAlphaBossFail;

	// 성공 페이즈
	public Transform 		tnBossSuccess;
	public AnimatedAlpha 	animatedAlphaBossSuccess;
	
	public void PAwake()
	{
		ins = this;
	}

	public void PStart()
	{
		
	}

	void OnDestroy()
	{
		ins = null;
	}

	void ChangeNotification(State notificationState)
	{
		// Repeating the same state skips cleanup, but the caller still restarts its own tween.
		if (mNotificationState == notificationState)
			return;

		// The previous banner is hidden here because its sequence can be killed before its
		// OnComplete runs to hide it.
		switch(mNotificationState)
		{
		case State.StartNotification: CleanNotification_Start(); break;
		case State.FailNotification: CleanNotification_Fail(); break;
		case State.SuccessNotification: CleanNotification_Success(); break;
		}
		
		mNotificationState = notificationState;
	}

	void CleanNotification_Start()
	{
		ForceOut_StartNotification();
	}

	void CleanNotification_Fail()
	{
		ForceOut_FailNotification();
	}

	void CleanNotification_Success()
	{
		ForceOut_SuccessNotification();
	}

	//------------------------------------------
	// 보스 전투 시작
	public void StartNotification()
	{
		ChangeNotification(State.StartNotification);

		// The sound box is created once and reused. Cleanup of the start state stops it, and that
		// cleanup can only be reached after this block has created the sound box.
		if (mSoundBox == null)
		{
			mSoundBox 		= PSoundBox.Get(transform);
			mSoundBox.clip	= clipStartSound;
		}

		mSoundBox.Play();

		tnBossStart.gameObject.SetActive(true);

		gameObject.SetActive(true);

		PUtil.KillSeq(ref mSeq);
		
		animatedAlphaBossStart.alpha = 0;
		// Timeline: the banner starts at y 735. From 0 to 0.5 s it eases to 315 while alpha rises
		// over the first 0.3 s. From 0.5 to 1.0 s it eases to -738, and alpha falls from 0.7 to
		// 1.0 s, so the banner is already invisible when OnComplete hides it.
		tnBossStart.localPosition = new Vector3(0f, 735f, 0);

		mSeq = DOTween.Sequence();
		mSeq.Append( DOVirtual.Float(0, 1, 0.3f, OnChangedAlphaBossStart) );
		mSeq.Insert( 0, tnBossStart.DOLocalMove(new Vector3(0, 315, 0), 0.5f).SetEase(Ease.OutExpo).SetRelative(false) );
		
		mSeq.Insert( 0.5f, tnBossStart.DOLocalMove(new Vector3(0, -738, 0), 0.5f).SetEase(Ease.InExpo).SetRelative(false) );
		
		mSeq.Insert( 0.7f, DOVirtual.Float(1, 0, 0.3f, OnChangedAlphaBossStart).SetEase(Ease.Linear) );

		mSeq.OnComplete( () =>
		{
			tnBossStart.gameObject.SetActive(false);
		});
	}

	public void ForceOut_StartNotification()
	{
		PUtil.KillSeq(ref mSeq);
		tnBossStart.gameObject.SetActive(false);

		mSoundBox.Stop();
	}

	void OnChangedAlphaBossStart(float alpha)
	{
		animatedAlphaBossStart.alpha = alpha;
	}

	//------------------------------------------
	// 보스 패자 실패
	public void FailNotification()
	{
		ChangeNotification(State.FailNotification);

		tnBossFail.gameObject.SetActive(true);

		gameObject.SetActive(true);

		PUtil.KillSeq(ref mSeq);

		animatedAlphaBossFail.alpha = 0;
		// Same one-second timeline as the start banner, but without sound.
		tnBossFail.localPosition = new Vector3(0f, 735f, 0);

		mSeq = DOTween.Sequence();
		mSeq.Append( DOVirtual.Float(0, 1, 0.3f, OnChangedAlphaBossFail) );
		mSeq.Insert( 0, tnBossFail.DOLocalMove(new Vector3(0, 315, 0), 0.5f).SetEase(Ease.OutExpo).SetRelative(false) );

		mSeq.Insert( 0.5f, tnBossFail.DOLocalMove(new Vector3(0, -738, 0), 0.5f).SetEase(Ease.InExpo).SetRelative(false) );
		
		mSeq.Insert( 0.7f, DOVirtual.Float(1, 0, 0.3f, OnChangedAlphaBossFail).SetEase(Ease.Linear) );

		mSeq.OnComplete( () =>
		{
			tnBossFail.gameObject.SetActive(false);
		});
	}

	public void ForceOut_FailNotification()
	{
		PUtil.KillSeq(ref mSeq);
		tnBossFail.gameObject.SetActive(false);
	}

	void OnChangedAlphaBossFail(float alpha)
	{
		animatedAlphaBossFail.alpha = alpha;
	}


	//------------------------------------------
	// 보스 승자 성공
	public void SuccessNotification()
	{
		ChangeNotification(State.SuccessNotification);

		tnBossSuccess.gameObject.SetActive(true);

		gameObject.SetActive(true);

		PUtil.KillSeq(ref mSeq);
		
		animatedAlphaBossSuccess.alpha = 0;
		// Same timeline again. Only the transform and the alpha target differ.
		tnBossSuccess.localPosition = new Vector3(0f, 735f, 0);

		mSeq = DOTween.Sequence();
		mSeq.Append( DOVirtual.Float(0, 1, 0.3f, OnChangedAlphaBossSuccess) );
		mSeq.Insert( 0, tnBossSuccess.DOLocalMove(new Vector3(0, 315, 0), 0.5f).SetEase(Ease.OutExpo).SetRelative(false) );
		
		mSeq.Insert( 0.5f, tnBossSuccess.DOLocalMove(new Vector3(0, -738, 0), 0.5f).SetEase(Ease.InExpo).SetRelative(false) );
		
		mSeq.Insert( 0.7f, DOVirtual.Float(1, 0, 0.3f, OnChangedAlphaBossSuccess).SetEase(Ease.Linear) );

		mSeq.OnComplete( () =>
		{
			tnBossSuccess.gameObject.SetActive(false);
		});
	}

	public void ForceOut_SuccessNotification()
	{
		PUtil.KillSeq(ref mSeq);
		tnBossSuccess.gameObject.SetActive(false);
	}

	void OnChangedAlphaBossSuccess(float alpha)
	{
		animatedAlphaBossSuccess.alpha = alpha;
	}
}
