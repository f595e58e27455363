/*
 * Runs a collectible meteor that flies along a path, waits to be touched, then grants a random
 * reward. Awake caches materials and builds two reusable tweens, one for the flight and one for
 * the fade-out. StartTimer waits and then Play launches the flight. When the flight ends, OnFinish
 * hides the meteor and restarts the timer, so the cycle repeats. Touched only fades the meteor and
 * notifies listeners; the reward is given when RandomReward is called, drawn from weighted
 * percents in DicMeteor.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Meteor : MonoBehaviour
{
	public static Meteor ins { get; private set; }

	Transform mTn;
	Transform mMeteor;
	Sequence mSeqIn;
	Sequence mSeqOut;

	List<Material> mMaterials = new List<Material>();

	public AudioClip clipMeteorStart;

	public bool isTouchAble;

	List<int> mRandomTable;


	public System.Action onTouchedMeteor;

	private void Awake()
	{
		ins = this;

		mTn = transform;
		mMeteor = mTn.Find("meteor");

		// 머테리얼 컬러 제어를 위해 캐시함.
		Renderer[] rens = mMeteor.GetComponentsInChildren<Renderer>();
		// Instanced materials are kept so MeshAlpha can fade every renderer of the meteor.
		foreach (Renderer ren in rens)
			mMaterials.Add(ren.material);

		MakeMeteorIn();
		MakeMeteorOut();

		mMeteor.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (ins == this)
			ins = null;
	}

	void MakeMeteorIn()
	{
		// 경로.
		DOTweenPath path = mTn.Find("path").GetComponent<DOTweenPath>();
		Vector3[] pos = path.wps.ToArray();
		// The root starts at the first waypoint. The waypoints are copied first because the path
		// object is destroyed below.
		mTn.position = pos[0];
		mMeteor.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		// Auto-kill is off so that Restart can replay the same sequence on every flight.
		mSeqIn = DOTween.Sequence().SetAutoKill(false);
		mSeqIn.Append(
			mTn.DOPath(pos, 15f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
		);
		// The meteor grows from 0.1 to full size in the first 6 seconds and shrinks back over the
		// last 5 seconds of the 15-second flight.
		mSeqIn.Insert(0f, mMeteor.DOScale(Vector3.one, 6f).SetEase(Ease.Linear));
		mSeqIn.Insert(10f, mMeteor.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 5f).SetEase(Ease.Linear));
		mSeqIn.OnComplete(OnFinish);
		mSeqIn.Pause();

		GameObject.Destroy(path.gameObject);
	}

	void OnFinish()
	{
		// 움직임이 완전히 끝났을 때 이다.
		isTouchAble = false;
		mMeteor.gameObject.SetActive(false);

		// This is where the loop re-arms itself. It also runs after a touch, because the flight
		// sequence keeps going while the fade plays.
		StartTimer();
	}

	void MakeMeteorOut()
	{
		mSeqOut = DOTween.Sequence().SetAutoKill(false);
		mSeqOut.Append(
			DOVirtual.Float(1f, 0f, 2f, MeshAlpha)
		);
		mSeqOut.Pause();
	}

	public void Touched()
	{
		isTouchAble = false;
		mMeteor.GetComponent<Collider2D>().enabled = false;

		// The flight sequence is not stopped here; it still completes and calls OnFinish.
		mSeqOut.Restart();

		PUtil.Toss(onTouchedMeteor);
	}

	public void RandomReward()
	{
		ActiveRandomSkill();
	}

	void MeshAlpha(float alpha)
	{
		foreach (Material mat in mMaterials)
		{
			mat.color = new Color(1f, 1f, 1f, alpha);
			mat.SetColor("_TintColor", new Color(1f, 1f, 1f, alpha));
		}
	}



	public bool lockByTutorial;
	public void StartTimer()
	{
		// Stopping coroutines first keeps a single pending timer.
		StopAllCoroutines();
		StartCoroutine(StartTimerRoutine());
	}

	public void DebugCall()
	{
		StopAllCoroutines();

		Play();
		StartTimer();
	}
	IEnumerator StartTimerRoutine()
	{
		while (true)
		{
			// After the loop time, the meteor waits in 10-second steps until a rewarded video is
			// ready, then plays once; the outer loop always exits after one pass.
			yield return new WaitForSeconds(GameSetting.METEOR_LOOP_TIME);

			while (true)
			{
				if (PAdManager.ins.isReadyRewaredVideo)
					break;

				yield return new WaitForSeconds(10f);
			}

			Play();
			break;
		}
	}

	public void Play()
	{
		PSoundManager.ins.PlayOneShot(clipMeteorStart);
		mMeteor.gameObject.SetActive(true);
		mMeteor.GetComponent<Collider2D>().enabled = true;
		MeshAlpha(1f);
		mSeqIn.Restart();
		isTouchAble = true;
	}

	void ActiveRandomSkill()
	{
		if (mRandomTable == null)
		{
			mRandomTable = new List<int>();
			int sum = 0;
			mRandomTable.Add(sum);
			// The table holds running sums starting at 0: percents 50, 30 and 20 give 0, 50, 80,
			// 100.
			foreach (var kv in DicMeteor.dicData)
			{
				sum += kv.Value.percent;
				mRandomTable.Add(sum);
			}
		}
		// The int overload excludes the upper bound, so rand is 0..99.
		int rand = UnityEngine.Random.Range(0, 100);

		// The first entry is 0 and can never exceed rand, so the picked index is at least 1. With
		// the table above, rand 65 first falls below 80, at position 2. If rand reaches the total,
		// the default of 1 is kept.
		int skillIndex = 1;
		for (int i = 0; i < mRandomTable.Count; i++)
		{
			if (rand < mRandomTable[i])
			{
				skillIndex = i;
				break;
			}
		}

		ActiveSkill(skillIndex);
	}

	void ActiveSkill(int index)
	{
		InfoMeteor info = DicMeteor.Data(index);
		switch (index)
		{
			case Const.INDEX_METEOR_GOLD:
				GameManager.ins.GiveGold(info.reward, mTn.position, Random.Range(20, 30));
				BigInt giveGold = GameManager.ins.CalGiveGold(info.reward);
				UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_Gold, giveGold);
				break;
			case Const.INDEX_METEOR_JEWL:
				GameManager.ins.GiveJewl(info.reward, mTn.position);
				UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_Jewl, info.reward);
				break;
			case Const.INDEX_METEOR_STAR:
				GameManager.ins.GiveStar(info.reward, mTn.position);
				UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_Star, info.reward);
				break;
			case Const.INDEX_METEOR_BOMBING:
				// A skill reward whose skill is not ready turns into the gold reward instead.
				if (Bombing.ins.isReady)
				{
					int skillIndex = Skill_Bomb.ins.Index;
					int skillLevel = GameLevel.SkillLevel(skillIndex);
					Bombing.ins.Active(skillLevel);
					UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_Bombing);
				}
				else
					ActiveSkill(Const.INDEX_METEOR_GOLD);
				break;
			case Const.INDEX_METEOR_HEROCOPYCAT:
				if (HeroCopyCat.ins.isReady)
				{
					HeroCopyCat.ins.StartAttack(info.duration);
					UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_CopyCat);
				}
				else
					ActiveSkill(Const.INDEX_METEOR_GOLD);
				break;
			case Const.INDEX_METEOR_AUTO:
				if (AutoSpin.ins.isReady)
				{
					AutoSpin.ins.StartSkill(info.duration);
					UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_Auto);
					PObjectHolder.Get("ItemJemAutoSpin").GetComponent<ItemJemAutoSpin>().StartCooldown();
				}
				else
					ActiveSkill(Const.INDEX_METEOR_GOLD);
				break;
			case Const.INDEX_METEOR_HOMMING:
				if (Homming.ins.isReady)
				{
					Homming.ins.StartSkill(info.duration);
					UiToastMessage.ins.BringIn(UiToastMessage.MessageType.StarReward_Homming);
				}
				else
					ActiveSkill(Const.INDEX_METEOR_GOLD);
				break;
		}
	}

	public void PlayByTutorial()
	{
		Play();
	}
}
