/*
 * Plays background music as a shuffled radio: each track in radioBgms is drawn at random without
 * repeats until the list runs out, and then the list is refilled. Tracks play without looping, and
 * a polling coroutine moves to the next one once the sound manager reports the music has stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RadioBGM
{
	public AudioClip clipBgm;

	public string name = string.Empty;
}

public class Radio : MonoBehaviour
{
	public static Radio ins
	{
		get;
		private set;
	}

	private void Awake()
	{
		Radio.ins = this;
	}

	private void OnDestroy()
	{
		Radio.ins = null;
	}

	private void OnBgmComplete()
	{
		this.PlayNext();
	}

	/// <summary>
	/// Refilling before the draw means a track repeats only after all the others have played, and
	/// radioBgms needs at least one entry. Restarting the coroutine keeps a single poller running.
	/// </summary>
	public void PlayNext()
	{
		if (this.playList.Count == 0)
		{
			this.FillPlayList();
		}
		this.currentBgm = this.PickupBgmRandom();
		PSoundManager.ins.BGMLoop = false;
		PSoundManager.ins.PlayBgm(this.currentBgm.clipBgm);
		UiRadio.ins.ChangedBGM();
		base.StopAllCoroutines();
		base.StartCoroutine(this.WaitNextTime());
	}

	/// <summary>
	/// Checks every 5 seconds, so the next track can start up to that long after a clip ends.
	/// </summary>
	private IEnumerator WaitNextTime()
	{
		for (;;)
		{
			yield return new WaitForSeconds(5f);
			if (!PSoundManager.ins.isPlayingBgm)
			{
				break;
			}
		}
		this.PlayNext();
		yield break;
	}

	private RadioBGM PickupBgmRandom()
	{
		int index = UnityEngine.Random.Range(0, this.playList.Count);
		RadioBGM result = this.playList[index];
		this.playList.RemoveAt(index);
		return result;
	}

	private void FillPlayList()
	{
		this.playList = new List<RadioBGM>();
		foreach (RadioBGM item in this.radioBgms)
		{
			this.playList.Add(item);
		}
	}

	public void StopRadio()
	{
		base.StopAllCoroutines();
		PSoundManager.ins.StopBGM();
	}

	public RadioBGM[] radioBgms;

	public RadioBGM currentBgm;

	public List<RadioBGM> playList = new List<RadioBGM>();
}
