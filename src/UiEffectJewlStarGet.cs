/*
 * Floats a pop-up showing one of four labels: a jewel reward, a star reward, added auto-spin
 * seconds or the fever cooldown message. Each Play variant activates only its own group, sets the
 * text and calls Play. Play rises 100 units from the current position over 3 seconds, fades in for
 * the first 0.3 seconds and out over the last 0.5, then destroys the object.
 */
using UnityEngine;
using DG.Tweening;

/**
 * @brief 보석 얻을때 튀어나오는 이펙트
 *
 */
public class UiEffectJewlStarGet : MonoBehaviour
{
    AnimatedAlpha mAnimAlpha;

    Transform mTn;

    [Header("Jewl")]
    public GameObject goJewl;
    public UILabel lbJewl;
    [Header("Star")]
    public GameObject goStar;
    public UILabel lbStar;
    [Header("Auto")]
    public GameObject goAuto;
    public UILabel lbAuto;
    [Header("Cooldown")]
    public GameObject goCooldown;
    public UILabel lbCooldown;


    /// <summary>
    /// mTn and mAnimAlpha are set only here, so the object has to be active, with Awake run, before
    /// any Play method is called.
    /// </summary>
    void Awake()
    {
        mTn = transform;
        mAnimAlpha = GetComponent<AnimatedAlpha>();
    }

    public void PlayCooldown()
    {
        goAuto.SetActive(false);
        goJewl.SetActive(false);
        goStar.SetActive(false);
        goCooldown.SetActive(true);

        lbCooldown.text = Msg.FEVER_INFO_COOLTIME_REDUCE;
        Play();
    }

    public void PlayAuto(int duration)
    {
        goAuto.SetActive(true);
        goJewl.SetActive(false);
        goStar.SetActive(false);
        goCooldown.SetActive(false);

        // Duration 10, for example, gives +10 followed by Msg.SEC.
        lbAuto.text = "+" + duration + Msg.SEC;

        Play();
    }

    public void PlayJewl(int reward)
    {
        goAuto.SetActive(false);
        goJewl.SetActive(true);
        goStar.SetActive(false);
        goCooldown.SetActive(false);

        lbJewl.text = "+" + reward;

        Play();
    }

    public void PlayStar(int reward)
    {
        goAuto.SetActive(false);
        goJewl.SetActive(false);
        goStar.SetActive(true);
        goCooldown.SetActive(false);

        lbStar.text = "+" + reward;
        Play();
    }

    public void Play()
    {
        ChangeAlpha(0f);

        var seq = DOTween.Sequence();
        // SetRelative makes the target an offset from the position GetOne set, and OutExpo covers
        // most of the distance early.
        seq.Append(mTn.DOLocalMove(new Vector3(0, 100f, 0f), 3f).SetRelative(true).SetEase(Ease.OutExpo));

        seq.Insert(0f, DOVirtual.Float(0f, 1f, 0.3f, ChangeAlpha).SetEase(Ease.Linear));
        // The fade-out starts at 2.5 s and lasts 0.5 s, so it ends with the 3 s move, just before
        // OnFinish runs.
        seq.Insert(2.5f, DOVirtual.Float(1f, 0f, 0.5f, ChangeAlpha).SetEase(Ease.Linear));

        seq.OnComplete(OnFinish);
    }

    void ChangeAlpha(float alpha)
    {
        mAnimAlpha.alpha = alpha;
    }

    void OnFinish()
    {
        GameObject.Destroy(gameObject);
    }
}
