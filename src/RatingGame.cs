/*
 * Asks the player once to rate the game, at the first Monster change whose latest index has
 * reached GameSetting.RATING_VIEW_STAGE. The saved mRatingCount keeps the prompt from appearing
 * again.
 */
using System;
using UnityEngine;

public class RatingGame : MonoBehaviour
{
	public static RatingGame Ins
	{
		get;
		private set;
	}

	private void Awake()
	{
		RatingGame.Ins = this;
	}

	private void OnDestroy()
	{
		if (RatingGame.Ins == this)
		{
			RatingGame.Ins = null;
		}
		if (Monster.ins != null)
		{
			Monster.ins.onChanged -= this.OnChangedMonster;
		}
	}

	public void Init(PSaveKit kit)
	{
		Monster.ins.onChanged += this.OnChangedMonster;
		this.mRatingCount = kit.GetInt(DataKey.RATING_COUNT, 0);
	}

	public void Save(PSaveKit kit, bool inbound)
	{
		kit.SetInt(DataKey.RATING_COUNT, this.mRatingCount);
	}

	private void OnChangedMonster()
	{
		// The count is raised before the message is shown, so further Monster changes while the
		// box is open do not open a second one. A yes answer opens the store page.
		if (this.mRatingCount == 0 && Monster.ins.lastestIndex >= GameSetting.RATING_VIEW_STAGE)
		{
			this.mRatingCount++;
			UiMsg.ins.BringIn(Msg.ASK_RATING_PLEASE, this.ReulstRatingAsk, EMessageType.YesOrNo);
		}
	}

	private void ReulstRatingAsk(ResultBox rbox)
	{
		if (rbox.isSuccess)
		{
			Application.OpenURL("market://details?id=com.example.spinfighter");
		}
	}

	public int mRatingCount;
}
