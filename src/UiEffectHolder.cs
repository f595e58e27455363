/*
 * Spawns a fresh pop-up effect at the UI position over a point in the game world, for each reward
 * or bonus. Awake hides the template so only clones are seen. Each Play method clones it under
 * this object through GetOne, then picks the variant. Clones are not reused; each destroys itself
 * when its tween finishes.
 */
using UnityEngine;
using DG.Tweening;

/**
 * @brief 여러가지 이펙트의 동적생성을 책임지는 클래스
 *
 */
public class UiEffectHolder : MonoBehaviour
{
    public static UiEffectHolder ins { get; private set; }
    public UiEffectJewlStarGet resUiEffectJewlStarGet;
    void Awake()
    {
        ins = this;
        resUiEffectJewlStarGet.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PlayUiEffectCooldown(Vector3 worldPos)
    {
        var effect = GetOne(worldPos);
        effect.PlayCooldown();
    }

    public void PlayUiEffectAuto(int duration, Vector3 worldPos)
    {
        var effect = GetOne(worldPos);
        effect.PlayAuto(duration);

    }

    public void PlayUiEffectJewl(int reward, Vector3 worldPos)
    {
        var effect = GetOne(worldPos);
        effect.PlayJewl(reward);
    }

    public void PlayUiEffectStar(int reward, Vector3 worldPos)
    {
        var effect = GetOne(worldPos);
        effect.PlayStar(reward);
    }

    UiEffectJewlStarGet GetOne(Vector3 worldPos)
    {
        var go = PUtil.InstanceGameObject(resUiEffectJewlStarGet.gameObject, transform);
        go.SetActive(true);

        // The game camera projects to the screen, the UI camera maps back to world space, and z is
        // set to 0 to keep the effect in the UI plane.
        var posOnScreen = PGameCam.ins.cam.WorldToScreenPoint(worldPos);
        var posOnUi = PUiCam.ins.cam.ScreenToWorldPoint(posOnScreen);
        posOnUi.z = 0f;


        go.transform.position = posOnUi;

        var effect = go.GetComponent<UiEffectJewlStarGet>();

        return effect;
    }
}
