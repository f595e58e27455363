/*
 * Popup that reports the player's leaderboard rank against the last seen rank. It fills the rank
 * label with a coloured keep, gain or loss line, picks a description naming the nearest player
 * below or above, and shows a happy or sad face. BringIn and DissMiss play open and close
 * animations with body colliders off while they run; after Awake the object starts hidden.
 */
using UnityEngine;
using System.Collections;

public class UiSocialRank : MonoBehaviour
{
    PAnimPlayer mAnimPlayer;
    
    public Transform    mBody;

    public GameObject   mFaceBad;
    public GameObject   mFaceHappy;
    public UILabel      mLbRank;
    public UILabel      mLbDesc;
    
    // 248114 (▲13)
    // 248114 (▼13)
    // TextFormat

    const string    RANK_X_KEEP = "[cccccc]Rank : [00ff00]{0}";
    /// <summary>
    /// {0} is the new rank and {1} the gap, shown after an up arrow in green; the loss line below
    /// uses a down arrow in red.
    /// </summary>
    const string    RANK_X_WIN = "[cccccc]Rank : {0}   [[00ff00]▲{1}[cccccc]]";
    const string    RANK_X_LOSE = "[cccccc]Rank : {0}  [[ff3311]▼{1}[cccccc]]";

    
    public static UiSocialRank Ins { get; private set; }
    void Awake()
    {
        Ins = this;
        // The body is enabled and the animator fetched before hiding, so later calls find them
        // ready.
        mBody.gameObject.SetActive(true);
        mAnimPlayer = gameObject.GetComponentInChildren<PAnimPlayer>();
        gameObject.SetActive(false);
    }
    void OnDestroy() { if (Ins == this) Ins = null; }

    public void BringIn(int lastestRank, PRank player, PRank upper, PRank low)
    {
        // While the popup is already open, new results are ignored rather than restarting it.
        if (gameObject.activeSelf)
        {
            return;
        }
        
        gameObject.SetActive(true);

        // Equal ranks use the keep layout, a smaller number is a gain and a larger one a loss.
        if(lastestRank == player.Rank)
        {
            // Keep still names the player below when there is one.
            SetRank_Keep(player, low);
        }
        else if(player.Rank < lastestRank)
        {
            SetRank_Win(lastestRank, player, low);
        }
        else if(player.Rank > lastestRank)
        {
            SetRank_Lose(lastestRank, player, upper);
        }

        StartCoroutine(BringInRoutine());
    }

    IEnumerator BringInRoutine()
    {
        PUi.ins.PlayAudioUiOpen();
        // Body colliders stay off until the open animation's play time has passed.
        PUtil.EnableCollider2D(mBody.gameObject, false);
        mAnimPlayer.Play(PAnimGroup.GroupBringIn);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupBringIn));
        PUtil.EnableCollider2D(mBody.gameObject, true);
    }

    public void DissMiss()
    {
        StartCoroutine(DissMissRoutine());
    }

    IEnumerator DissMissRoutine()
    {
        PUi.ins.PlayAudioUiClose();
        PUtil.EnableCollider2D(mBody.gameObject, false);
        mAnimPlayer.Play(PAnimGroup.GroupDissMiss);
        yield return new WaitForSeconds(mAnimPlayer.PlayTime(PAnimGroup.GroupDissMiss));
        // The object is hidden only after the close animation's play time.
        gameObject.SetActive(false);
    }

    public void BtnCancel()
    {
        DissMiss();
    }

    void SetText_RankKeep(PRank player)
    {
        mLbRank.text = string.Format(RANK_X_KEEP, player.Rank);
    }

    void SetText_RankWin(int lastestRank, PRank player)
    {
        // Example: last rank 20 and new rank 15 give a gain of 5.
        int gapRank = lastestRank - player.Rank;
        mLbRank.text = string.Format(RANK_X_WIN, player.Rank, gapRank);
    }

    void SetText_RankLose(int lastestRank, PRank player)
    {
        // Example: last rank 15 and new rank 20 give a loss of 5.
        int gapRank = player.Rank - lastestRank;
        mLbRank.text = string.Format(RANK_X_LOSE, player.Rank, gapRank);
    }

    void SetText_DescWin(PRank low)
    {
        mLbDesc.text = string.Format(Msg.LOW_RANKER_X, low.Name);
    }

    void SetText_DescLose(PRank upper)
    {
        mLbDesc.text = string.Format(Msg.UPPER_RANKER_X, upper.Name);
    }

    void SetText_DescKeep()
    {
        mLbDesc.text = Msg.RANK_KEEP_DESC;
    }

    void SetFace_Happy()
    {
        mFaceBad.SetActive(false);
        mFaceHappy.SetActive(true);
    }

    void SetFace_Bad()
    {
        mFaceBad.SetActive(true);
        mFaceHappy.SetActive(false);
    }

    void SetRank_Keep(PRank player, PRank low)
    {
        SetText_RankKeep(player);

        // With nobody below, the generic keep description is used.
        if(low != null)
        {
            SetText_DescWin(low);
        }
        else
        {
            SetText_DescKeep();
        }

        SetFace_Happy();
    }

    void SetRank_Win(int lastestRank, PRank player, PRank low)
    {
        SetText_RankWin(lastestRank, player);

        if (low != null)
        {
            SetText_DescWin(low);
        }
        else
        {
            SetText_DescKeep();
        }

        SetFace_Happy();
    }

    void SetRank_Lose(int lastestRank, PRank player, PRank upper)
    {
        SetText_RankLose(lastestRank, player);

        // A loss names the player just above, or falls back to the keep description when there is
        // none.
        if (upper != null)
        {
            SetText_DescLose(upper);
        }
        else
        {
            SetText_DescKeep();
        }

        SetFace_Bad();
    }

}
