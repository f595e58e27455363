/*
 * Runs the achievement list window. UpdateDisplay creates one UiAchievementItem per unfinished
 * entry in DicAchivement, keyed by index so that rebuilding never duplicates a row, and then
 * refreshes every row. Each completion event triggers the same refresh. Claiming a reward stores
 * the entry and its step and shows blinds while GameCore processes the claim; the result then
 * removes finished rows and shows a message. Opening and closing run as coroutines that keep input
 * blinds on around the animations, and the window starts inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UiArchivement : MonoBehaviour, PAwake 
{
	public static UiArchivement ins { get; private set; }
	PAnimPlayer mAnimPlayer;

	Transform 		mBody;
	GameObject		mResItem;
	UIGrid 			mGrid;

	InfoAchivement 	mInfo; // 진행중인 업적의 정보

	Dictionary<int, UiAchievementItem> mItems = new Dictionary<int, UiAchievementItem>();

	public void PAwake()
	{
		ins = this;

		mAnimPlayer = transform.GetComponent<PAnimPlayer>();

		// The window starts hidden. BringIn reactivates it before starting its coroutine, because
		// Unity will not start a coroutine on an inactive object.
		gameObject.SetActive(false);
	}

	public void PStart()
	{
		
	}

	void OnDestroy()
	{
		if ( ins == this )
		{
			ins = null;
		}
	}

	// 초기화
	public void Init()
	{
		Archivement.ins.onComplete += OnCompleteAchivment;
	}

	// 업적 완료
	void OnCompleteAchivment(int index)
	{
		// 출력 업데이트
		UpdateDisplay();
	}

	public void BringIn()
	{
		PUi.ins.PlayAudioUiOpen();

		gameObject.SetActive(true);

		StartCoroutine(BringInRoutine());
	}

	IEnumerator BringInRoutine()
	{
		PUi.ins.BackKeyOn(BtnCancel);
		PUi.ins.FrontBlindOn(transform);
		PUi.ins.BackBlindOn(transform, BtnCancel);

		InitAnim();

		// 출력 업데이트
		UpdateDisplay();

		yield return null;

		mAnimPlayer.Play(PAnimGroup.GroupBringIn);
		// The front blind stays on for the entrance animation's play time and is turned off only
		// afterward.
		yield return new WaitForSeconds( mAnimPlayer.PlayTime(PAnimGroup.GroupBringIn) );

		PUi.ins.FrontBlindOff(transform);
	}

	public void DissMiss()
	{
		PUi.ins.PlayAudioUiClose();

		StartCoroutine(DissMissRoutine());
	}

	IEnumerator DissMissRoutine()
	{
		PUi.ins.BackBlindOff(transform);
		PUi.ins.FrontBlindOn(transform);

		mAnimPlayer.Play(PAnimGroup.GroupDissMiss);
		yield return new WaitForSeconds( mAnimPlayer.PlayTime(PAnimGroup.GroupDissMiss) );
		
		PUi.ins.FrontBlindOff(transform);
		PUi.ins.BackKeyOff(BtnCancel);
		
		// Deactivating the object stops its coroutines, so this has to stay the last step.
		gameObject.SetActive(false);
	}

	void InitAnim()
	{
		mAnimPlayer.Ready(PAnimGroup.GroupBringIn);
	}

	// 출력 업데이트
	public void UpdateDisplay()
	{
		ReadyResItem();
		ReadyGrid();

		// 아이템 생성		
		foreach(KeyValuePair<int, InfoAchivement> kv in DicAchivement.dicData)
			MakeItem(kv.Value);

		// 아이템 출력 업데이트
		foreach(KeyValuePair<int, UiAchievementItem> kv in mItems)
			kv.Value.UpdateDisplay();
	}

	void MakeItem(InfoAchivement item)
	{
		// 활성화된 리스트에 없으면(완료됨) 생성하지 않는다
		if (!Archivement.ins.IsFinish(item.index))
		{
			if (!mItems.ContainsKey(item.index))
			{
				GameObject goAchieve = PUtil.InstanceGameObject(mResItem, mGrid.transform);
				UiAchievementItem uiItem = goAchieve.GetComponent<UiAchievementItem>();
				uiItem.SetInfo(item);
				goAchieve.SetActive(true);
				
				// Two-digit padding makes names such as 07 and 12 sort the same as text as they do
				// as numbers, for indexes below 100.
				goAchieve.name = item.index.ToString("00");

				mItems.Add(item.index, uiItem);
			}
		}

		// 위치 초기화
		mGrid.Reposition();
	}

	void ReadyResItem()
	{
		if (mResItem == null)
		{
			mResItem = transform.Find("Body/ScrollView/Grid/UiAchievementItem").gameObject;
			mResItem.SetActive(false);

			// The template is moved out of the grid so that Reposition lays out only real rows.
			// After the move, the Find path no longer resolves, which is why the null check guards
			// this block.
			mResItem.transform.parent = transform;
		}
	}

	void ReadyGrid()
	{
		if (mGrid == null)
		{
			mGrid = transform.Find("Body/ScrollView/Grid").GetComponent<UIGrid>();
		}
	}

	// 버튼 : 닫기
	public void BtnCancel()
	{
		// 사운드
		PUi.ins.PlayAudioClick();

		DissMiss();
	}

	public void BtnOpenAchivementUi()
	{
		PUi.ins.PlayAudioClick();

		// Guests get a prompt whose confirm callback links the account to Google Play, instead of
		// opening the platform achievement screen.
		if (LoginHelper.ModeCached == LoginMode.GUEST)
		{
			string msg = Msg.LEADERBOARD_NOT_ACTIVE_IN_GUEST_AOS;

			UiMsg.ins.BringIn( msg,
							   GuestConnectToGooglePlay,
						       EMessageType.JustYes);
		}
		else
		{
			// 구글 플레이 업적
			Social.ShowAchievementsUI();
		}
	}

	void GuestConnectToGooglePlay(ResultBox rbox)
	{
		if ( rbox.isSuccess )
		{
			GmChangeAccount.Ins.GuestConnectToGooglePlay();
		}
	}

	public void GainReward(InfoAchivement info) 
	{
		mInfo = info;

		PUiSuperBlind.ins.BringIn(gameObject);
		UiSaving.ins.BringIn(Msg.SAVING);

		int gain = Archivement.ins.GetReward(info.index);
		// The step is captured before the request so the result message reports the reward for the
		// step that was claimed, not the step that is current when the result arrives.
		mGainStep = Archivement.ins.GetStep(info.index);

		GameCore.ins.GainAchivementReward( info.index,
										   info.rewardType, 
										   gain, 
									       OnResultGainReward);
	}

	int mGainStep;

	void OnResultGainReward(ResultBox rbox)
	{
		PUiSuperBlind.ins.DissMiss(gameObject);
		UiSaving.ins.DissMiss();

		// A finished achievement's row is removed here, before UpdateDisplay, because
		// UpdateDisplay skips finished entries and would not remove the row itself.
		if (Archivement.ins.IsFinish(mInfo.index))
		{
			DeleteItem(mInfo.index);
		}

		UpdateDisplay();

		if ( rbox.isSuccess)
		{
			string strRewardName = GameDesc.ToName(mInfo.rewardType);
			string strMsg = null;

			if (mInfo.rewardType == "gold")
			{
				BigInt gold = Archivement.ins.GetGoldReward(mInfo.index, mGainStep);
				strMsg = string.Format(Msg.GAIN_REWARD_X_X, strRewardName, gold.ToGameDisplay());
			}
			else
			{
				strMsg = string.Format(Msg.GAIN_REWARD_X_X, strRewardName, Archivement.ins.GetReward(mInfo.index, mGainStep));
			}

			UiMsg.ins.BringIn(strMsg);
		}
		else
		{
			UiMsg.ins.BringIn(rbox.msg);
		}
	}

	// 하나 없앤다
	void DeleteItem(int index)
	{
		if (mItems.ContainsKey(index)) 
		{
			DestroyImmediate(mItems[index].gameObject);
			mItems.Remove(index);

			mGrid.Reposition();
		}
	}

}
