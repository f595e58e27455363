/*
 * Base class for missiles. Shoot records damage, target and a release callback, and subclasses
 * move the missile and report the hit. DestroyByHit then plays a normal or critical hit effect at
 * the target, hides the object and hands it to the release callback. GoAwayByDefence instead
 * deflects and fades the missile before releasing it. The colour fields keep the missile's tint so
 * it can be restored when the missile is reused.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Missile : MonoBehaviour
{
	#region # Resource # 
	public PPtcPlayer ResPtcHit;
	public PPtcPlayer ResPtcCirticalHit;
	public AudioClip HitSound;
	#endregion

	protected DamageInfo mDmgInfo;
	protected System.Action<Missile> mOnRelease;
	protected BigInt mDmg;

	protected bool mAnim;
	protected bool mTrooperMissile;
	protected bool mCritical;
	protected Vector3 mTarget;

	private PPtcPlayer mPtcNormalHit;
	private PPtcPlayer mPtcCriticalHit;

	public abstract Vector3 position { get;}

	public abstract void Kill();

	public virtual void Shoot(DamageInfo dmgInfo, Vector3 pos, Vector3 target, Action<Missile> onRelease )
	{
		mDmgInfo = dmgInfo;
		mOnRelease = onRelease;
		mTarget = target;

	}

	private void MakePtcPlayer()
	{
		GameObject ptc = PUtil.InstanceGameObject(ResPtcHit.gameObject);
		mPtcNormalHit = ptc.GetComponent<PPtcPlayer>();
	}

	private void MakePtcCriticalHit()
	{
		GameObject ptc = PUtil.InstanceGameObject(ResPtcCirticalHit.gameObject);
		mPtcCriticalHit = ptc.GetComponent<PPtcPlayer>();
	}

	/// <summary>
	/// Each missile creates its own particle player on first use and reuses it afterwards.
	/// </summary>
	protected void EmitHitParticle(Vector3 attackPos)
	{
		if (mPtcNormalHit == null)
			MakePtcPlayer();

		PSoundManager.ins.PlayEffect_Mix(HitSound);
		// The effect is offset by a random point within one unit of the target.
		Vector3 r = UnityEngine.Random.insideUnitCircle;
		mPtcNormalHit.Play(attackPos + r);
	}

	protected void EmitHitCritical(Vector3 attackPos)
	{
		if (mPtcCriticalHit == null)
			MakePtcCriticalHit();

		PSoundManager.ins.PlayEffect_Mix(HitSound);
		Vector3 r = UnityEngine.Random.insideUnitCircle;
		mPtcCriticalHit.Play(attackPos + r);
	}

	public void DestroyByHit(DamagedType result)
	{
		// A miss plays no effect but still hides and releases the missile.
		if(result == DamagedType.CriticalHit)
		{
			EmitHitCritical(mTarget);
		}else if(result == DamagedType.NormalHit)
		{
			EmitHitParticle(mTarget);
		}else
		{
			// Miss 할 경우
		}
		

		// The object is deactivated before release, so the receiver always gets an inactive
		// object.
		gameObject.SetActive(false);

		if (mOnRelease != null)
			mOnRelease(this);
	}

	public virtual void Awake()
	{
		if(mSpriteRenderer == null)
		{
			mSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		}
	}

	#region # Color # 
	public SpriteRenderer srMissile;
	public SelectMissilePack selectMissilePack;
	private SpriteRenderer mSpriteRenderer;
	private Color mMissileColor;

	protected void ResetMisiileColor()
	{
		if(mSpriteRenderer != null)
		{
			mSpriteRenderer.color = mMissileColor;
		}
	}

	protected void SetColorWhite()
	{
		mSpriteRenderer.color = Color.white;
	}

	public void GoAwayByDefence()
	{
		Sequence seq = DOTween.Sequence().OnComplete(OnFinishGoAway);
		var mat = new Matrix4x4();
		// Rotates straight up by a random angle from -50 to 50 degrees and scales it to 2 to 4
		// units. That offset is applied relative to the current position while alpha fades over
		// the same 0.5 seconds.
		mat.SetTRS(Vector3.zero, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-50f, 50f)), Vector3.one);
		Vector3 dir = mat * Vector3.up * UnityEngine.Random.Range(2f, 4f);
		seq.Append(transform.DOMove(dir, 0.5f).SetRelative(true));
		seq.Insert(0f, DOVirtual.Float(1f, 0f, 0.5f, OnChangedAlpha).SetEase(Ease.Linear));
	}

	private void OnChangedAlpha(float alpha)
	{
		mSpriteRenderer.color = PUtil.MakeWhiteColor(alpha);
	}

	private void OnFinishGoAway()
	{
		mOnRelease(this);
	}

	public void SetMissileColor(Color col)
	{
		// Stored so that ResetMisiileColor can restore the tint after alpha changes.
		mMissileColor = col;

		if(srMissile != null)
		{
			srMissile.color = col;
		}
		if(selectMissilePack != null)
		{
			selectMissilePack.SetColor(col);
		}
	}

	#endregion

}
