/*
 * Shows a buff icon with a countdown while AutoSpin70 is active, and hides it otherwise. PAwake
 * caches the timer label and hides the object. Init must then be called: it subscribes to
 * AutoSpin70's stage-change event and syncs visibility once. Every later stage change runs the
 * same visibility check. Showing the object starts a routine that rewrites the remaining time once
 * per real-time second.
 */
using System.Collections;
using UnityEngine;

/**
* @brief 스핀 자동으로 돌리는 상태에 뜨게되는 버프
*
*/
public class UiBuff70AutoSpin : MonoBehaviour, PAwake
{
    public static UiBuff70AutoSpin ins { get; private set; }
    /// <summary>
    /// Keeps a repeated Init from adding the stage-change handler more than once, and lets RevEvent
    /// skip removal when nothing was added.
    /// </summary>
    bool addedEvent;
    UILabel lbTimer;
    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false);

        lbTimer = transform.Find("lbRemainTime").GetComponent<UILabel>();
    }

    void OnDestroy()
    {
        RevEvent();
        if (ins == this)
            ins = null;
    }

    void AddEvent()
    {
        if (!addedEvent)
        {
            addedEvent = true;
            AutoSpin70.ins.onChangedStage += OnChangedState;
        }
    }

    void RevEvent()
    {
        if (addedEvent)
        {
            addedEvent = false;
            if (AutoSpin70.ins != null)
            {
                AutoSpin70.ins.onChangedStage -= OnChangedState;
            }
        }
    }

    void OnChangedState()
    {
        UpdateInOut();
    }

    public void Init()
    {
        AddEvent();
        UpdateInOut();
    }

    /// <summary>
    /// Acts only when visibility changes, so one timer routine starts per showing. Deactivating the
    /// object stops that routine, and the next showing starts a fresh one.
    /// </summary>
    void UpdateInOut()
    {
        if (AutoSpin70.ins.active)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                StartCoroutine(ShowRemainTimeRoutine());
            }
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    IEnumerator ShowRemainTimeRoutine()
    {
        // The alarm is read once when the routine starts. The label is written at once, then after
        // each real-time second, unaffected by timeScale.
        PAlarm alarm = AutoSpin70.ins.alarm;
        while (true)
        {
            if (alarm != null)
            {
                lbTimer.text = PUtil.FloatToDisplayTimeAuto(alarm.remainTime);
            }
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
