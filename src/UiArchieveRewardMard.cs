/*
 * Shows a reward badge while Archivement reports an unclaimed reward. Init subscribes to
 * Archivement's completion and reward events and sets the starting visibility. A completion brings
 * the badge in, and a claim hides it once no reward remains.
 */
using UnityEngine;

public class UiArchieveRewardMard : MonoBehaviour, PAwake
{
	public static UiArchieveRewardMard ins { get; private set; }
	PAnimPlayer mAnimPlayer;
	
	public UILabel	lbGainReward; // 보상 받기

	public void PAwake()
	{
		ins = this;

		mAnimPlayer = transform.GetComponent<PAnimPlayer>();
	}

	public void PStart()
	{
		
	}

	public void Init()
	{
		Archivement.ins.onComplete += OnCompleteAchivment;
		Archivement.ins.onGainReward += OnGainReward;

		if (Archivement.ins.HaveReward())
		{
			BringIn();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void OnCompleteAchivment(int index)
	{
		BringIn();
	}

	void OnGainReward()
	{
		if (!Archivement.ins.HaveReward())
		{
			DissMiss();
		}
	}

	public void BringIn()
	{
		UpdateLanguage();

		// The entrance animation plays only when the badge turns on, so later completions refresh
		// the label without replaying it.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);

			mAnimPlayer.Ready(PAnimGroup.GroupBringIn);
			mAnimPlayer.Play(PAnimGroup.GroupBringIn);
		}
	}

	public void DissMiss()
	{
		if (gameObject.activeSelf)
		{
			// The object is deactivated only in the callback that runs after the exit animation.
			mAnimPlayer.Play(PAnimGroup.GroupDissMiss, 
			() =>
			{
				gameObject.SetActive(false);
			});
		}
	}

	public void UpdateLanguage()
	{
		lbGainReward.text = Msg.REWARD_GAIN;	// 보상 받기
	}
}
