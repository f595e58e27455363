/*
 * Drives one trooper that fires pooled missiles at the monster in a loop. Awake builds a missile
 * copy with this trooper's sprite and loads it into a missile pool. Init sets index and level,
 * fetches damage and attack speed from GameCore and turns the unit toward the monster; Fight then
 * starts the firing coroutine, which StopAttack ends. Each shot carries the current damage and
 * returns its missile to the pool when done.
 */
using UnityEngine;
using System.Collections;
using BigNum;
using System;


public class Trooper : MonoBehaviour 
{
	public Sprite stMissile;
	public int mIndex = 1;
	public int mLevel = 1;

	public Missile _resMissile;
	Missile mModifiedMissile;


	public BigInt damage = 0;
	public float attackSpeed = 1;

	Transform _shootPointTn;
	Transform _centerTn;

	MissilePool _missilePool;

	public Action onFired;

	void Awake()
	{
		ReadyMissile();
		_shootPointTn = transform.Find("Body").Find("ShootPoint");
		_centerTn = transform.Find("Body").Find("Center");
	}

	void ModifieMissile()
	{
		// The copy is kept inactive as the pool's template, so the shared prefab keeps its own
		// sprites.
		mModifiedMissile = Instantiate(_resMissile);
		SpriteRenderer[] srs = mModifiedMissile.transform.GetComponentsInChildren<SpriteRenderer>();

		foreach(var sr in srs)
			sr.sprite = stMissile;

		mModifiedMissile.gameObject.SetActive(false);
	}

	public void Init(int index, int lv)
	{
		mIndex = index;
		mLevel = lv;

		CalDamage();
		CalAtkSpd();
		RotateToMonster();
	}

	public void Upgrade(int lv)
	{
		mLevel = lv;
		// Only damage is recomputed on upgrade; attack speed is left as it was.
		CalDamage();
	}

	public int Level{ get{ return mLevel; } }

	public void CalDamage()
	{
		damage = GameCore.ins.CalDamageTrooper(mIndex);
	}

	public void CalAtkSpd()
	{
		attackSpeed = GameCore.CalTrooperAttackSpeed();
	}

	void ReadyMissile()
	{
		ModifieMissile();
		_missilePool = MissilePool.Get();
		_missilePool.Load(mModifiedMissile, 3, 1);
	}



	void Fire()
	{
		//보스이벤트 중에는 발사 중지.
		if(Monster.ins.isBossEndingEvent)
			return;
		
		Missile missile = _missilePool.GetMissile();
		missile.SetMissileColor(Color.white);
		missile.Shoot(GetDamageInfo(), _shootPointTn.position, Monster.ins.GetHitPos(),
		             delegate(Missile mi)
		             {
			_missilePool.ReleaseMissile(mi);
		});

		PUtil.Toss(onFired);
	}

	DamageInfo GetDamageInfo()
	{
		return new DamageInfo(damage, Who.Trooper);
	}


	public void StopAttack()
	{
		StopAllCoroutines();
	}


	public void Fight()
	{
		StartCoroutine(FightRoutine());
	}

	IEnumerator FightRoutine()
	{
		// A random 0 to 2 s start delay keeps troopers from firing in step.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0,2f));

		while(true)
		{
			//특성스킬, 공속 증가시.
			if(TrooperSkillAtkSpdUp.ins.activeTrooperAtkSpdUp)
			{
				// The passive value cuts the interval by a percentage: attackSpeed 1.0 with 20
				// gives 1.0 - 0.01 * 20 = 0.8 s between shots.
				float atkSpd = attackSpeed - ((attackSpeed / 100) * TrooperPassive.ins.trooperAspdWhenAttack);
				yield return new WaitForSeconds(atkSpd);
			}
			else 
			yield return new WaitForSeconds(attackSpeed);

			Fire();
		}
	}

	void RotateToMonster()
    {
		Vector2 from = transform.position;
		Vector2 to = Monster.ins.GetHitPos();
		Vector2 val = to - from;
		// The rotation is the angle of the direction to the monster's hit point, taken once at
		// Init.
		transform.rotation = Quaternion.Euler(0, 0, PUtil.Angle2D(Vector2.zero, val.normalized));
    }
}
