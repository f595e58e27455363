/*
 * Button handlers that open other panels through their static instances. The leaderboard button
 * checks the cached login mode first.
 */
using UnityEngine;

public class UiSimpleBtn : MonoBehaviour 
{
	public void BtnOpenAchivementUi()
	{
		UiArchivement.ins.BringIn ();
	}

	public void BtnOpenLeaderBoardUI()
	{
		PUi.ins.PlayAudioClick ();

		// Guests get a notice instead of the leaderboard. Confirming the notice starts connecting
		// the guest account to Google Play through GuestConnectToGooglePlay.
		if (LoginHelper.ModeCached == LoginMode.GUEST) {
			string ment = Msg.LEADERBOARD_NOT_ACTIVE_IN_GUEST_AOS;
			UiMsg.ins.BringIn (ment, GuestConnectToGooglePlay, EMessageType.JustYes);

		} else {
			GmSocial.ShowLeaderBoardUI ();
		}
	}

	void GuestConnectToGooglePlay(ResultBox rbox)
	{
		if (rbox.isSuccess) {
			GmChangeAccount.Ins.GuestConnectToGooglePlay ();
		}
	}

	public void BtnOpenOptionUI()
	{
		UiOption.ins.BringIn ();
	}
	public void BtnOpenTresureBox()
	{
		UiSpecialShop.ins.BringIn ();
	}
	public void BtnUnderConstructionFly()
	{
		UiMsg.ins.BringIn (Msg.UNDER_CONSTRCTION_FLY, null, EMessageType.JustYes);
	}

	public void BtnCallGacha()
	{
		UiGacha.ins.BringIn ();
	}

}
