/*
 * Owns the single PSaveKit that holds the game's save data and moves it between the game systems,
 * PlayerPrefs and cloud storage through GmSocial. A full Save asks each system to write into the
 * kit, stamps the total play time, and writes the kit to PlayerPrefs under a key chosen by login
 * mode; for signed-in players it can also upload the kit. LoadAutoCompaire chooses between a cloud
 * copy and the local copy by that stamped play time. Automatic saves run from a five-minute
 * coroutine and from pause and quit, the latter two only once saveLock is cleared.
 */
using System;
using System.Collections;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
	public static SaveManager ins
	{
		get;
		private set;
	}

	public static SaveManager Ready()
	{
		if (SaveManager.ins == null)
		{
			GameObject go = new GameObject("SaveManager");
			go.transform.SetParent(PCore.ins.tn);
			SaveManager.ins = go.AddComponent<SaveManager>();
		}
		return SaveManager.ins;
	}

	private void OnDestroy()
	{
		if (SaveManager.ins == this)
		{
			SaveManager.ins = null;
		}
	}

	public PSaveKit data
	{
		get
		{
			return this.mSaveKit;
		}
	}

	public void SetData(PSaveKit kit)
	{
		this.mSaveKit = kit;
	}

	/// <summary>
	/// Guests use the fixed LoginHelper.SAVE_KEY and signed-in players use their player id, so each
	/// account keeps a separate PlayerPrefs save.
	/// </summary>
	public bool Load()
	{
		if (LoginHelper.ModeCached == LoginMode.GUEST)
		{
			return this.mSaveKit.LoadFromPlayerPrefs(LoginHelper.SAVE_KEY);
		}
		return this.mSaveKit.LoadFromPlayerPrefs(PGoogleGame.ins.playerId);
	}

	public bool Load(byte[] data)
	{
		return this.mSaveKit.Load(data);
	}

	/// <summary>
	/// Keeps whichever copy has more play time. If neither copy has a time stamp the cloud copy is
	/// used, if only one has one that copy wins, and on a tie the local copy stays. For example,
	/// cloud 02:00:00 against local 01:30:00 takes the cloud kit. TimeSpan.Parse throws on a stamp
	/// it cannot read.
	/// </summary>
	public void LoadAutoCompaire(byte[] data)
	{
		PSaveKit cloudKit = new PSaveKit();
		cloudKit.Load(data);
		int level = UserLevel.GetLevel(cloudKit);
		this.mSaveKit.LoadFromPlayerPrefs(GmSocial.PlayerId);
		string cloudPlayTimeText = cloudKit.GetString(DataKey.SAVEMANAGER_DATETIME, string.Empty);
		string localPlayTimeText = this.mSaveKit.GetString(DataKey.SAVEMANAGER_DATETIME, string.Empty);
		if (cloudPlayTimeText.Equals(string.Empty) && localPlayTimeText.Equals(string.Empty))
		{
			this.mSaveKit = cloudKit;
			return;
		}
		else if (cloudPlayTimeText.Equals(string.Empty) && !localPlayTimeText.Equals(string.Empty))
		{
			return;
		}
		else if (localPlayTimeText.Equals(string.Empty) && !cloudPlayTimeText.Equals(string.Empty))
		{
			this.mSaveKit = cloudKit;
			return;
		}
		TimeSpan cloudPlayTime = TimeSpan.Parse(cloudPlayTimeText);
		TimeSpan localPlayTime = TimeSpan.Parse(localPlayTimeText);
		if (cloudPlayTime > localPlayTime)
		{
			this.mSaveKit = cloudKit;
			return;
		}
	}

	public void Reset()
	{
		this.mSaveKit = new PSaveKit();
	}

	/// <summary>
	/// Replaces the kit with an empty one and persists it, which wipes the save. Guests get an
	/// immediate success result; signed-in players get onSave from the cloud upload.
	/// </summary>
	public void SaveReset(Action<PResult> onSave)
	{
		this.mSaveKit = new PSaveKit();
		if (LoginHelper.ModeCached == LoginMode.GUEST)
		{
			this.mSaveKit.SaveToPlayerPrefs(LoginHelper.SAVE_KEY);
			PResult presult = new PResult();
			presult.SetSuccess();
			PResult.Toss(onSave, presult);
		}
		else
		{
			this.mSaveKit.SaveToPlayerPrefs(GmSocial.PlayerId);
			GmSocial.SaveGameData(onSave, this.mSaveKit.ToByteArray(), PlayerInfo.Ins.totalPlaytime);
		}
	}

	/// <summary>
	/// Uploads the given kit without touching mSaveKit or PlayerPrefs, using the play time stored
	/// inside that kit.
	/// </summary>
	public void Save(PSaveKit kit)
	{
		TimeSpan totalPlaytime = PlayerInfo.GetTotalPlayTime(kit);
		GmSocial.SaveGameData(null, kit.ToByteArray(), totalPlaytime);
	}

	public void Save(bool keepAtk, bool inbound, bool onlyLocal, Action<PResult> onSave)
	{
		PResult presult = new PResult();
		Ship.ins.Save(this.mSaveKit, keepAtk, inbound);
		Monster.ins.Save(this.mSaveKit, inbound);
		RatingGame.Ins.Save(this.mSaveKit, inbound);
		// SkillManager writes into PlayerInfo's skill tables by reference, so it must run before
		// PlayerInfo.Save copies those tables into the kit.
		SkillManager.ins.Save(ref PlayerInfo.Ins.skillUsedTime, ref PlayerInfo.Ins.skillLevel, inbound);
		StarManager.ins.Save(this.mSaveKit, inbound);
		UserLevel.ins.Save(this.mSaveKit, inbound);
		PlayerInfo.Ins.Save(this.mSaveKit, inbound);
		AdTimer.ins.Save(this.mSaveKit, inbound);
		Archivement.ins.Save(this.mSaveKit, inbound);
		DataCollector.ins.Save(this.mSaveKit, inbound);
		FeverManager.ins.Save(this.mSaveKit, inbound);
		Homework.ins.Save(this.mSaveKit, inbound);
		BreakPingPongStick.ins.Save(this.mSaveKit, inbound);
		NewMarkManager.ins.Save(this.mSaveKit, inbound);
		GameFlag.ins.Save(this.mSaveKit, inbound);
		AutoSpin70.ins.Save(this.mSaveKit, inbound);
		SocialRankObserver.Ins.Save(this.mSaveKit);
		// Stamped after every system has written; LoadAutoCompaire and PlayerInfo.GetTotalPlayTime
		// read this value back.
		this.mSaveKit.SetString(DataKey.SAVEMANAGER_DATETIME, PlayerInfo.Ins.totalPlaytime.ToString());
		if (LoginHelper.ModeCached == LoginMode.GUEST)
		{
			this.mSaveKit.SaveToPlayerPrefs(LoginHelper.SAVE_KEY);
			presult.SetSuccess();
			PResult.Toss(onSave, presult);
		}
		else
		{
			this.mSaveKit.SaveToPlayerPrefs(GmSocial.PlayerId);
			// onlyLocal skips the upload and reports success right after the PlayerPrefs write.
			if (onlyLocal)
			{
				presult.SetSuccess();
				PResult.Toss(onSave, presult);
			}
			else
			{
				GmSocial.SaveGameData(onSave, this.mSaveKit.ToByteArray(), PlayerInfo.Ins.totalPlaytime);
			}
		}
	}

	public void Save(bool inbound = false, bool onlyLocal = false, Action<PResult> onSave = null)
	{
		this.Save(false, inbound, onlyLocal, onSave);
	}

	public void AutoSave()
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.AUtoSaveRoutine());
	}

	public void StopAutoSave()
	{
		base.StopAllCoroutines();
	}

	/// <summary>
	/// Saves every 300 seconds, including the cloud upload for signed-in players. AutoSave restarts
	/// the timer and StopAutoSave ends it, and both stop every coroutine on this component.
	/// </summary>
	private IEnumerator AUtoSaveRoutine()
	{
		for (;;)
		{
			yield return new WaitForSeconds(300f);
			this.Save(false, false, null);
		}
	}

	/// <summary>
	/// Saves locally only when the app is pausing, not when it resumes, and never while saveLock is
	/// set.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && !this.saveLock)
		{
			this.Save(false, true, null);
		}
	}

	private void OnApplicationQuit()
	{
		if (!this.saveLock)
		{
			this.Save(false, true, null);
		}
	}

	public bool reset;

	/// <summary>
	/// Starts true, so pause and quit saves stay off until other code clears it.
	/// </summary>
	public bool saveLock = true;

	private PSaveKit mSaveKit = new PSaveKit();
}
