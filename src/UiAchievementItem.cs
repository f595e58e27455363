/*
 * Shows one achievement row. SetInfo stores the achievement data. UpdateDisplay then fills in the
 * description, switches the lights and buttons according to whether Archivement reports the index
 * complete, and sets the button captions. Pressing the gain button passes the stored data to
 * UiArchivement to claim the reward.
 */
using UnityEngine;
using DG.Tweening;

public class UiAchievementItem : MonoBehaviour 
{
	InfoAchivement mInfo;
	// food/cake/main-btnTiny - 업적 - 대기, 문구
	public UILabel 			lbDesc;

	public GameObject		goLedOn;	// 진행중 불
	public GameObject		goLedOff; 	// 완료 불
	
	public GameObject		goBtnGain;		// 지급
	public GameObject		goBtnProcessing;// 진행중

	// 언어
	public UILabel			lbBtnComplete;		// 지급
	public UILabel			lbBtnProcessing;	// 진행중

	/// <summary>
	/// Must be called before UpdateDisplay or BtnGainReward, because both read mInfo.
	/// </summary>
	public void SetInfo(InfoAchivement info)
	{
		// 설정
		mInfo = info;
	}

	// 출력 업데이트
	public void UpdateDisplay()
	{
		UpdateDisplay_Desc();
		UpdateDisplay_State();
		UpdateDisplay_Btn();
	}

	void UpdateDisplay_Desc()
	{
		string strDesc = DicLng.Data(mInfo.descCode);

		switch(mInfo.index)
		{
			// [%s] 개 만큼 생산
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 10:
			case 11:
			case 12:

			// For these indexes the localized text holds a placeholder that receives the goal. Any
			// other index shows the text unchanged.
			strDesc = string.Format(strDesc, Archivement.ins.GetGoal(mInfo.index));
				break;

			default:
				break;
		}

		lbDesc.text = strDesc;
	}

	void UpdateDisplay_State()
	{
		if (Archivement.ins.IsComplete(mInfo.index))
		{
			// 업적 완료
			goLedOn.SetActive  (true);
			goLedOff.SetActive (false);

			goBtnGain.SetActive 	(true);
			goBtnProcessing.SetActive (false);
		}
		else
		{
			// 업적 진행중
			goLedOn.SetActive  (false);
			goLedOff.SetActive (true);

			goBtnGain.SetActive 	(false);
			goBtnProcessing.SetActive (true);
		}
	}

	public void UpdateDisplay_Btn()
	{
		lbBtnComplete.text		= Msg.REWARD_GAIN;
		lbBtnProcessing.text 	= Msg.PROCESSING;
	}

	public void BtnGainReward()
	{
		UiArchivement.ins.GainReward(mInfo);
	}
}
