/*
 * A concrete missile that jumps to the start point, alternates between two looks and tweens to the
 * target in half a second, then asks GameCore to resolve the hit.
 */
using DG.Tweening;
using UnityEngine;

public class Missile01 : Missile
{
	/// <summary>
	/// Static, so the alternation runs across all Missile01 instances rather than per missile.
	/// </summary>
	static bool showFirst = true;
    GameObject type1;
    GameObject type2;

    Transform _tn;

    public override void Awake()
    {
        base.Awake();
        type1 = transform.Find("Type1").gameObject;
        type2 = transform.Find("Type2").gameObject;
        _tn = transform;
    }

    public override Vector3 position
    {
        get { return _tn.position; }
    }

    public override void Shoot(DamageInfo dmgInfo, Vector3 pos, Vector3 target, System.Action<Missile> onRelease)
    {
        base.Shoot(dmgInfo, pos, target, onRelease);
		ResetMisiileColor();
		gameObject.SetActive(true);
		transform.position = pos;

		if (showFirst)
		{
			type1.SetActive(true);
			type2.SetActive(false);
		}
		else
		{
			type1.SetActive(false);
			type2.SetActive(true);
		}
		showFirst = !showFirst;

        // 미사일의 이동 
        transform.DOMove(target, 0.5f).SetRelative(false).SetEase(Ease.InQuad)
            .OnComplete(OnHit);
    }
    void OnHit()
    {
        GameCore.ins.HitMissile(this, mDmgInfo);
    }

    public override void Kill()
    {
        // Destroys the object instead of returning it through the release callback.
        Destroy(gameObject);
    }
}
