/*
 * Runs the player's fighter: on each onOneSpin event of the SpinObject it fires a pooled missile,
 * using the stronger pool when powerUp is above 0.8, with damage from GmCalc that is boosted
 * during fever. Init must run first. It builds both missile pools, restores the attack upgrade
 * from the save kit, hooks OnOneSpin, and builds the spinner body, blade colors and fighter body
 * before computing damage and spin speed. Blade and missile color follow the current spin attack
 * entry, and a rainbow entry starts a coroutine that cycles through colorTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Ship : MonoBehaviour
{
	public static Ship ins
	{
		get;
		private set;
	}

	private void Awake()
	{
		Ship.ins = this;
	}

	private void OnDestroy()
	{
		Ship.ins = null;
	}

	public Vector3 feverMissilePosition
	{
		get
		{
			return this.mShootPoint.position;
		}
	}

	/// <summary>
	/// Absolute value of curSpinPerSec divided by 6 and truncated; for example, -1800 gives 300.
	/// </summary>
	public int rpm
	{
		get
		{
			return Mathf.Abs((int)(this.spinObject.curSpinPerSec / 6f));
		}
	}

	private DamageInfo GetDamageInfo()
	{
		return new DamageInfo(this.Dmg, Who.Player);
	}

	/// <summary>
	/// No shots are fired during the inbound or boss ending events. Each missile returns itself to
	/// the pool it came from through the callback passed to Shoot.
	/// </summary>
	private void OnOneSpin()
	{
		if (GameManager.ins.isInboundEvent || Monster.ins.isBossEndingEvent)
		{
			return;
		}
		Missile shot = null;
		if (this.spinObject.powerUp > 0.8f)
		{
			shot = this._missilePool02.GetMissile();
			int level = GmCalc.ShipWeaponSubLevel();
			shot.GetComponent<SelectMissilePack>().SetPack(level);
			shot.SetMissileColor(this.mMissileColor);
			shot.Shoot(this.GetDamageInfo(), this.mShootPoint.position, Monster.ins.GetHitPos(), delegate(Missile missile)
			{
				this._missilePool02.ReleaseMissile(missile);
			});
		}
		else
		{
			shot = this._missilePool01.GetMissile();
			shot.Shoot(this.GetDamageInfo(), this.mShootPoint.position, Monster.ins.GetHitPos(), delegate(Missile missile)
			{
				this._missilePool01.ReleaseMissile(missile);
			});
		}
	}

	public BigInt Dmg
	{
		get
		{
			// During fever the base damage is scaled by 2 plus the trooper bonus, applied in whole
			// percent on BigInt. A bonus of 0.25 gives 225, so 1000 becomes 1000 * 225 / 100 =
			// 2250. Multiplying before dividing keeps small values from dropping to zero.
			if (FeverManager.ins.isFever)
			{
				float feverMultiplier = 2f + TrooperPassive.ins.fighterAtkWhenFeverPersent;
				int multiplierPercent = (int)(feverMultiplier * 100f);
				return this.mDmg * multiplierPercent / 100;
			}
			return this.mDmg;
		}
		set
		{
			this.mDmg = value;
		}
	}

	public int spinAtkIndex
	{
		get
		{
			return this.mSpinAtkIndex;
		}
		set
		{
			this.mSpinAtkIndex = value;
			PUtil.Toss(this.onChangedIndex);
		}
	}

	public int spinAtkIncrease { get; private set; }

	/// <summary>
	/// An inbound save resets the attack upgrade to index 1 and increase 0 unless keepAtk is set;
	/// any other save writes the current values.
	/// </summary>
	public void Save(PSaveKit saveKit, bool keepAtk, bool inbound)
	{
		if (inbound)
		{
			if (keepAtk)
			{
				saveKit.SetInt(DataKey.SpinAtkIndex, this.spinAtkIndex);
				saveKit.SetInt(DataKey.SpinAtkIncrease, this.spinAtkIncrease);
			}
			else
			{
				saveKit.SetInt(DataKey.SpinAtkIndex, 1);
				saveKit.SetInt(DataKey.SpinAtkIncrease, 0);
			}
		}
		else
		{
			saveKit.SetInt(DataKey.SpinAtkIndex, this.spinAtkIndex);
			saveKit.SetInt(DataKey.SpinAtkIncrease, this.spinAtkIncrease);
		}
	}

	public void Init(PSaveKit saveKit, int shipIndex, int spinnerIndex)
	{
		this._missilePool01 = MissilePool.Get();
		this._missilePool01.Load(this.resMissile01, 50, 10);
		this._missilePool02 = MissilePool.Get();
		this._missilePool02.Load(this.resMissile02, 50, 10);
		// Loaded before SetBlade, because blade and missile color are looked up from spinAtkIndex.
		this.spinAtkIndex = saveKit.GetInt(DataKey.SpinAtkIndex, 1);
		this.spinAtkIncrease = saveKit.GetInt(DataKey.SpinAtkIncrease, 0);
		this.spinObject.onOneSpin += this.OnOneSpin;
		this.spinObject.Init(PlayerInfo.Ins.spinSpeedIndex);
		this.SetBlade(shipIndex, spinnerIndex);
		this.SetShip(shipIndex);
		this.CalcDamage();
		this.CalcSpinSpeed();
	}

	public void SetShip(int index)
	{
		if (this.tnBody != null)
		{
			// DestroyImmediate removes the old body at once, so the Find calls below locate the
			// new Body rather than the one being replaced.
			UnityEngine.Object.DestroyImmediate(this.tnBody.gameObject);
		}
		InfoShipUpgrade infoShipUpgrade = DicShipUpgrade.Data(index);
		// The prefab path uses the upgrade entry's index padded to two digits; for example, index
		// 3 loads Fighters/Fighter03.
		string path = "Fighters/Fighter" + infoShipUpgrade.index.ToString("00");
		GameObject body = PUtil.InstanceGameObject(path, base.transform);
		body.name = "Body";
		this.tnBody = base.transform.Find("Body");
		this.mShootPoint = base.transform.Find("Body").Find("shootPoint");
	}

	public void CalcDamage()
	{
		this.Dmg = GmCalc.CalDamage_ShipAtk();
		PUtil.Toss(this.onChangedDamage);
	}

	public void CalcSpinSpeed()
	{
		this.spinObject.CalSpinnerSpeed(PlayerInfo.Ins.spinSpeedIndex);
	}

	/// <summary>
	/// Current damage, including any fever boost, times the spinner's shots per second.
	/// </summary>
	public BigInt dps
	{
		get
		{
			return this.Dmg * this.spinObject.shootPerSec;
		}
	}

	public void Upgrade(int index, int increase)
	{
		this.spinAtkIndex = index;
		this.spinAtkIncrease = increase;
		this.CalcDamage();
		this.ChangeBladeColor(index);
	}

	/// <summary>
	/// Adds a PSpinePlayer to the body, lowers the body slightly, starts the run loop, plays the
	/// warp sound and moves the body far upward, taking about 3.3 seconds in all.
	/// </summary>
	public IEnumerator InboundEffectRoutine()
	{
		PSpinePlayer spinePlayer = this.tnBody.gameObject.AddComponent<PSpinePlayer>();
		yield return new WaitForSeconds(0.5f);
		this.tnBody.DOLocalMove(new Vector3(0f, -0.374f, 0f), 1f, false);
		yield return new WaitForSeconds(1f);
		spinePlayer.PlayLoop("run");
		yield return new WaitForSeconds(0.8f);
		PSoundManager.ins.PlayOneShot(this.clipWarp);
		this.tnBody.DOLocalMove(new Vector3(0f, 10.53f, 0f), 1f, false);
		yield return new WaitForSeconds(1f);
		yield break;
	}

	/// <summary>
	/// Puts the body back at its local origin and plays the idle loop. It relies on a PSpinePlayer
	/// already on the body, such as the one InboundEffectRoutine adds.
	/// </summary>
	public void ResetForBossEndingEvent()
	{
		PSpinePlayer spine = this.tnBody.gameObject.GetComponent<PSpinePlayer>();
		this.tnBody.localPosition = Vector3.zero;
		spine.PlayLoop("IDLE");
	}

	public void SetBlade(int shipIndex, int spinnerIndex)
	{
		this.ChangeBladeBody(spinnerIndex);
		this.ChangeBladeColor(shipIndex);
	}

	public Color missileColor
	{
		get
		{
			return this.mMissileColor;
		}
	}

	/// <summary>
	/// The color comes from the DicSpinAtk entry for the current spinAtkIndex.
	/// </summary>
	private void SetMissileColor(int index)
	{
		InfoSpinAtk infoSpinAtk = DicSpinAtk.Data(this.spinAtkIndex);
		this.mMissileColor = this.ToColor(infoSpinAtk.weaponColor);
	}

	/// <summary>
	/// Rebuilding is skipped when the spinner index is unchanged, and since mOldBodyName starts
	/// empty the first call always builds. The new body must carry a JustDataAudioClip for the spin
	/// sound, and blade renderers are collected again afterwards.
	/// </summary>
	private void ChangeBladeBody(int index)
	{
		string bodyName = index.ToString();
		if (bodyName.Equals(this.mOldBodyName))
		{
			return;
		}
		this.spinObject.DestroyBody();
		this.mOldBodyName = bodyName;
		GameObject body = PUtil.InstanceGameObject("SpinObject/" + bodyName, this.spinObject.transform);
		body.name = "Body";
		this.spinObject.Body = body.transform;
		this.spinObject.SetSpinAudio(body.GetComponent<JustDataAudioClip>().clip);
		this.FindBlades();
	}

	private void ChangeBladeColor(int index)
	{
		this.SetMissileColor(index);
		InfoSpinAtk infoSpinAtk = DicSpinAtk.Data(this.spinAtkIndex);
		// ToColor maps a rainbow entry to colorTable[0], so the blades start there before the
		// cycle runs. Any other entry stops a running cycle before the solid color is applied, so
		// the coroutine cannot overwrite it.
		if (infoSpinAtk.weaponColor.Equals(Const.COLOR_RAINBOW))
		{
			this.BladeColor(this.mMissileColor);
			this.StartRainbowColor();
		}
		else
		{
			this.StopRainbowColor();
			this.BladeColor(this.mMissileColor);
		}
	}

	public void BladeColor(Color col)
	{
		foreach (SpriteRenderer spriteRenderer in this.mBlases)
		{
			spriteRenderer.color = col;
		}
	}

	/// <summary>
	/// Needs colorTable to hold at least six entries; rainbow and unknown names fall back to entry
	/// 0.
	/// </summary>
	private Color ToColor(string color)
	{
		switch (color)
		{
		case Const.COLOR_WHITE:
			return this.colorTable[0];
		case Const.COLOR_BLUE:
			return this.colorTable[1];
		case Const.COLOR_GREEN:
			return this.colorTable[2];
		case Const.COLOR_YELLOW:
			return this.colorTable[3];
		case Const.COLOR_RED:
			return this.colorTable[4];
		case Const.COLOR_PURPLE:
			return this.colorTable[5];
		case Const.COLOR_RAINBOW:
			return this.colorTable[0];
		default:
			return this.colorTable[0];
		}
	}

	/// <summary>
	/// Searches the whole ship hierarchy, fighter body included, for Plag components flagged blade
	/// and keeps their SpriteRenderers.
	/// </summary>
	private void FindBlades()
	{
		List<SpriteRenderer> list = new List<SpriteRenderer>();
		Plag[] componentsInChildren = base.transform.GetComponentsInChildren<Plag>();
		foreach (Plag plag in componentsInChildren)
		{
			if (plag.HasPlag("blade"))
			{
				list.Add(plag.GetComponent<SpriteRenderer>());
			}
		}
		this.mBlases = list.ToArray();
	}

	/// <summary>
	/// Stops an existing cycle first, so only one rainbow coroutine and tween run at a time.
	/// </summary>
	private void StartRainbowColor()
	{
		if (this.mActiveRainbowColor)
		{
			this.StopRainbowColor();
		}
		this.mActiveRainbowColor = true;
		this.mRainbowColorRoutine = base.StartCoroutine(this.RainbowColorRoutine());
	}

	private void StopRainbowColor()
	{
		if (this.mActiveRainbowColor)
		{
			this.mActiveRainbowColor = false;
			base.StopCoroutine(this.mRainbowColorRoutine);
			PUtil.KillTween(ref this.twn);
		}
	}

	/// <summary>
	/// Each 0.5 second step blends the blades linearly from the previous table color to the next,
	/// while missiles take the target color at once. The index wraps to 0 at the end of the table,
	/// so with six colors the targets run 1, 2, 3, 4, 5, 0, 1 and so on.
	/// </summary>
	private IEnumerator RainbowColorRoutine()
	{
		int stepIndex = 1;
		Color preColor = this.colorTable[0];
		Color nowColor = this.colorTable[1];
		float animTime = 0.5f;
		for (;;)
		{
			this.mMissileColor = nowColor;
			this.twn = DOVirtual.Float(0f, 1f, animTime, delegate(float value)
			{
				this.BladeColor(Color.Lerp(preColor, nowColor, value));
			}).SetEase(Ease.Linear);
			yield return new WaitForSeconds(animTime);
			stepIndex++;
			if (stepIndex >= this.colorTable.Length)
			{
				stepIndex = 0;
			}
			preColor = nowColor;
			nowColor = this.colorTable[stepIndex];
		}
	}

	public Missile resMissile01;

	public Missile resMissile02;

	private MissilePool _missilePool01;

	private MissilePool _missilePool02;

	public Action onChangedIndex;

	public SpinObject spinObject;

	public Transform tnBody;

	public AudioClip clipWarp;

	public BigInt mDmg;

	public Action onChangedDamage;

	private int mSpinAtkIndex = 1;

	public Color[] colorTable;

	private SpriteRenderer[] mBlases;

	private string mOldBodyName = string.Empty;

	private Color mMissileColor = Color.white;

	private Transform mShootPoint;

	private bool mActiveRainbowColor;

	private Tweener twn;

	private Coroutine mRainbowColorRoutine;
}
