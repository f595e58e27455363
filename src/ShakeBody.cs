/*
 * Shakes this transform's local position with DOTween and kills any running shake first, so one
 * tween drives it at a time. PlayShake and PlayShakeWorldLarge reset to the local origin first.
 * PlayShakeThere shakes from where it stands with strength 30. Stop returns it to the origin.
 */
using DG.Tweening;
using UnityEngine;

public class ShakeBody : MonoBehaviour
{
    private Transform mTn;
    private Tweener twn;

    private void Awake()
    {
        mTn = transform;
    }

    public void PlayShake()
    {
        mTn = transform;
        mTn.localPosition = Vector3.zero;
        PUtil.KillTween(ref twn);
        twn = mTn.DOShakePosition(0.1f, 0.2f, 20);

    }

    public void PlayShakeWorldLarge()
    {
        mTn = transform;
        mTn.localPosition = Vector3.zero;
        PUtil.KillTween(ref twn);
        twn = mTn.DOShakePosition(0.2f, 0.3f, 20);

    }

    public void PlayShakeThere()
    {
        mTn = transform;
        PUtil.KillTween(ref twn);
        twn = mTn.DOShakePosition(0.3f, 30f, 20);
    }

    public void Stop()
    {
        PUtil.KillTween(ref twn);
        mTn.localPosition = Vector3.zero;
    }
}
