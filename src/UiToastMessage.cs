/*
 * Shows a timed toast for star rewards. Each BringIn overload stores the type and, where given, an
 * int or BigInt value; a shared BringIn then activates the object, cancels any running toast
 * routine, turns on the star icon and formats the message. The routine readies the open animation,
 * plays it after half a second, holds the toast for three seconds, plays the close animation and
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class UiToastMessage : MonoBehaviour, PAwake
{
    /// <summary>
    /// Values persist between calls, so an overload without a value reuses whatever the last call
    /// stored.
    /// </summary>
    public int mValueInt;
    public BigInt mValueBigInt;

    public enum MessageType
    {
        StarReward_Jewl,      // 스타포인트를 보석으로 환전. % d 입력
        StarReward_Star,      // 스타포인트 % d 획득. 입력
        StarReward_Bombing,
        StarReward_CopyCat,
        StarReward_Auto,
        StarReward_Homming,
        StarReward_Gold,
    }

    public MessageType mMessageType;

    public PAnimPlayer animPlayer;

    public UILabel lbMessage;

    public static UiToastMessage ins { get; private set; }
    public void PAwake()
    {
        ins = this;

        // Starts hidden until a BringIn call activates it.
        gameObject.SetActive(false);
    }

    public GameObject iconStar;

    public void PStart()
    {
    }

    void OnDestroy()
    {
        ins = null;
    }

    public void BringIn(MessageType messageType)
    {
        mMessageType = messageType;

        BringIn();
    }

    public void BringIn(MessageType messageType, int value)
    {
        mMessageType = messageType;
        mValueInt = value;

        BringIn();
    }

    public void BringIn(MessageType messageType, BigInt value)
    {
        mMessageType = messageType;
        mValueBigInt = value;

        BringIn();
    }

    void BringIn()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // A new toast arriving while one is showing restarts the whole timeline with the new text.
        StopAllCoroutines();

        SetIcon();
        SetMessage();
        
        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        animPlayer.Ready(PAnimGroup.GroupBringIn);
        // Total time, e.g. with a 0.4 s open and a 0.3 s close animation: 0.5 + 0.4 + 3.0 + 0.3 =
        // 4.2 s before the object is hidden.
        yield return new WaitForSeconds(0.5f);

        animPlayer.Play(PAnimGroup.GroupBringIn);
        yield return new WaitForSeconds(animPlayer.PlayTime(PAnimGroup.GroupBringIn));

        yield return new WaitForSeconds(3.0f);

        animPlayer.Play(PAnimGroup.GroupDissMiss);
        yield return new WaitForSeconds(animPlayer.PlayTime(PAnimGroup.GroupDissMiss));

        gameObject.SetActive(false);
    }

    void SetIcon()
    {
        // Every MessageType case turns the star icon on, and nothing here turns it off, so it
        // stays on once shown.
        switch (mMessageType)
        {
            case MessageType.StarReward_Jewl:
            case MessageType.StarReward_Star:
            case MessageType.StarReward_Bombing:
            case MessageType.StarReward_CopyCat:
            case MessageType.StarReward_Auto:
            case MessageType.StarReward_Homming:
            case MessageType.StarReward_Gold:
                iconStar.SetActive(true);
                break;

            default:
                break;
        }
    }

    void SetMessage()
    {
        string msg = string.Empty;
        // Gold formats the BigInt value with ToGameDisplay, while Jewl and Star format the int
        // value. The four skill rewards look up the skill's name code in DicSkill, then its
        // localized text in DicLng, and share one format string. Any other type leaves the label
        // empty.
        switch (mMessageType)
        {
            case MessageType.StarReward_Gold:
                msg = string.Format(Msg.STAR_REWARD_GOLD_X, mValueBigInt.ToGameDisplay());
                break;

            case MessageType.StarReward_Jewl:
                msg = string.Format(Msg.STAR_REWARD_JEWL_X, mValueInt);
                break;

            case MessageType.StarReward_Star:
                msg = string.Format(Msg.STAR_REWARD_STAR_X, mValueInt);
                break;

            case MessageType.StarReward_Bombing:
                {
                    int skillNameCode = DicSkill.Data(Const.INDEX_SKILL_BOMB).nameCode;
                    string skillName = DicLng.Data(skillNameCode);

                    msg = string.Format(Msg.STAR_REWARD_SKILL, skillName);
                }
                break;

            case MessageType.StarReward_CopyCat:
                {
                    int skillNameCode = DicSkill.Data(Const.INDEX_SKILL_HERO_COPY).nameCode;
                    string skillName = DicLng.Data(skillNameCode);

                    msg = string.Format(Msg.STAR_REWARD_SKILL, skillName);
                }
                break;

            case MessageType.StarReward_Auto:
                {
                    int skillNameCode = DicSkill.Data(Const.INDEX_SKILL_AUTO_GOLD).nameCode;
                    string skillName = DicLng.Data(skillNameCode);

                    msg = string.Format(Msg.STAR_REWARD_SKILL, skillName);
                }
                break;

            case MessageType.StarReward_Homming:
                {
                    int skillNameCode = DicSkill.Data(Const.INDEX_SKILL_HOMING).nameCode;
                    string skillName = DicLng.Data(skillNameCode);

                    msg = string.Format(Msg.STAR_REWARD_SKILL, skillName);
                }
                break;

            default:
                break;

        }

        lbMessage.text = msg;
    }
}
