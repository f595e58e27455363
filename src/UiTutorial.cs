/*
 * Runs the tutorial as a sequence of DicTutorial pages, each with localized typed-out text, an
 * image from Resources and a talking NPC. BringIn starts at page 1 with showAll set, and the back
 * key and back blind go to BtnCancel, which calls Next. Next first finishes any text still typing.
 * After that it either slides to the next page or closes the panel, once past the last page or
 * after the current page when showAll is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class UiTutorial : MonoBehaviour, PAwake
{
    private PAnimPlayer mAnimPlayer;

    public UILabel lbDesc;
    public UITexture lbTexture;
    /// <summary>
    /// When false, Next closes after the current page instead of advancing; BringIn resets it to
    /// true.
    /// </summary>
    public bool showAll = true;

    int mIndex = 1;
    InfoTutorial mInfoTutorial;
    Sequence mSeq;

    public Transform tnInfo;
    public SkeletonAnimation npc;

    public static UiTutorial ins { get; private set; }
    void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PAwake()
    {
        ins = this;

        mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer>();
        gameObject.SetActive(false);
    }

    #region Bring & Dissmiss
    public void BringIn()
    {
        gameObject.SetActive(true);

        showAll = true;

        StartCoroutine(BringInRoutine(1));
    }

    /// <summary>
    /// Public so callers can open at a given page; mIndex is set before ImageAndTalk reads it.
    /// </summary>
    public IEnumerator BringInRoutine(int index)
    {
        gameObject.SetActive(true);
        PUi.ins.PlayAudioUiOpen();

        PUi.ins.BackKeyOn(BtnCancel);
        PUi.ins.FrontBlindOn(transform);
        PUi.ins.BackBlindOn(transform, BtnCancel);

        mIndex = index;

        ImageAndTalk();
        mAnimPlayer.Play(PAnimGroup.GroupBringIn);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupBringIn));

        NpcTalk();

        PUi.ins.FrontBlindOff(transform);
    }

    public void DissMiss()
    {
        PUi.ins.PlayAudioUiClose();

        StartCoroutine(DissMissRoutine());
    }

    IEnumerator DissMissRoutine()
    {
        PUi.ins.BackKeyOff(BtnCancel);
        PUi.ins.BackBlindOff(transform);

        PUi.ins.FrontBlindOn(transform);
        mAnimPlayer.Play(PAnimGroup.GroupDissMiss);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupDissMiss));
        PUi.ins.FrontBlindOff(transform);


        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        PUi.ins.PlayAudioUiClose();
        Next();
    }
    #endregion

    #region Imgae and Talk
    public void ImageAndTalk()
    {
        mInfoTutorial = DicTutorial.Data(mIndex);

        TypewriterEffect typewriterEffect = lbDesc.GetComponent<TypewriterEffect>();
        // Table text stores line breaks as the two characters backslash and n, which are turned
        // into real newlines before typing.
        typewriterEffect.SetText(DicLng.Data(mInfoTutorial.desc_code).Replace("\\n", "\n"));

        // Loads Resources/Tutorial_Image/<image>; a missing file leaves the texture null.
        Texture2D texture2d = Resources.Load<Texture2D>("Tutorial_Image/" + mInfoTutorial.image);

        lbTexture.mainTexture = texture2d;
        lbTexture.MakePixelPerfect();

        NpcTalk();
    }

    void OnFinishTypewrteEffect(EventDelegate e)
    {
        NpcIdle();
    }
    #endregion

    void Next()
    {
        TypewriterEffect typewriterEffect = lbDesc.GetComponent<TypewriterEffect>();

        // A tap while text is still typing only completes it and idles the NPC; the next tap
        // advances.
        if (typewriterEffect.isActive)
        {
            typewriterEffect.Finish();
            NpcIdle();
            return;
        }

        if (showAll)
        {
            ++mIndex;

            // For example, with lastIndex 5, a tap on page 5 makes mIndex 6 and closes the panel.
            if (mIndex > DicTutorial.lastIndex)
            {
                DissMiss();
            }
            else
            {
                ChangeRoutine();
            }
        }
        else
        {
            DissMiss();
        }
    }

    #region Npc
    void ChangeRoutine()
    {
        // Stops a slide still running before building a new one.
        PUtil.KillSeq(ref mSeq);

        mSeq = DOTween.Sequence();

        // Input is blocked during the slide, and the content swaps at the midpoint between the two
        // 0.05 s moves.
        mSeq.AppendCallback(ScrrenLock);
        mSeq.Append(tnInfo.DOLocalMoveY(167f, 0.05f, false));                // 마스크가 있어 실제로는 -20을 더 해준 위치로 해야한다.
        mSeq.AppendCallback(ImageAndTalk);
        mSeq.Append(tnInfo.DOLocalMoveY(187f, 0.05f, false));              // 마스크가 있어 실제로는 -20을 더 해준 위치
        mSeq.AppendCallback(ScrrenUnLock);
    }

    void ScrrenLock()
    {
        PUi.ins.FrontBlindOn(this.transform);
    }

    void ScrrenUnLock()
    {
        PUi.ins.FrontBlindOff(this.transform);
    }

    void NpcTalk()
    {
        npc.AnimationName = "talk";
    }

    void NpcIdle()
    {
        npc.AnimationName = "IDLE";
    }
    #endregion
}
