/*
 * Drives an Animator on this object. PAwake and Awake share one guarded initialisation that caches
 * the Animator and activates the object, and Start or OnChangedBuyCount fire its "normal" trigger.
 */
using UnityEngine;

public class UiSpecialShopBox : MonoBehaviour, PAwake
{
    public void PAwake()
    {
        Awake();
    }

    Animator mAnimator;

    private bool mInit = false;
    bool mWasOn = true;

    void Awake()
    {
        if (false == mInit)
        {
            mInit = true;
            mAnimator = GetComponent<Animator>();
            gameObject.SetActive(true);
        }
    }

    void Start()
    {
        UpdateDisplay();
    }

    void OnChangedBuyCount()
    {
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        mAnimator.SetTrigger("normal");
    }
}
