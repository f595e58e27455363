/*
 * Shows a pointing-hand icon at the corner of a target UI widget. BringIn sets the animation
 * transform for the requested anchor and shows the icon. The icon is only repositioned and its
 * "move" animation only restarted when the target differs from the last one stored in tnParent.
 */
using UnityEngine;

// 손가락 모양 아이콘 표시용.
public class UiHandGuide : MonoBehaviour, PAwake
{
    public static UiHandGuide ins { get; private set; }
    public void PAwake()
    {
        ins = this;
        gameObject.SetActive(false);
    }

    void OnDestroy() { if(ins == this) ins = null; }

    #region ============================================================================================================== <<게임 오브젝트>>

    public Transform    tnParent;

    public Animator     anim;
    public UISprite     stHand;

    #endregion

    public void BringIn(Transform tnParent)
    {
        // The one-argument overload always uses the RightTop anchor.
        BringIn(tnParent, AnchorType.RightTop);
    }

    /// <summary>
    /// RightTop keeps the animated child at its default pose; RightBottom moves it by (10, -86) and
    /// rotates it -133 degrees. Other anchor values leave the previous pose in place.
    /// </summary>
    private void SetAnimTranform(AnchorType anchor)
    {
        switch(anchor)
        {
            case AnchorType.RightTop:
                anim.transform.localPosition = Vector3.zero;
                anim.transform.localRotation = Quaternion.identity;
                break;

            case AnchorType.RightBottom:
                anim.transform.localPosition = new Vector3(10f, -86f, 0f);
                anim.transform.localRotation = Quaternion.Euler(0f, 0f, -133f);
                break;
        }
    }
    
    public void BringIn(Transform tnParent, AnchorType anchor)
    {
        SetAnimTranform(anchor);

        gameObject.SetActive(true);

        // Calling this again with the same target only reapplies the anchor pose and activation,
        // without restarting the animation or moving the icon.
        if (this.tnParent != tnParent)
        {
            // 등장 연출을 하지 않도록 애니메이션을 비활성한다.
            anim.enabled = false;

            stHand.transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            anim.enabled = true;
            anim.SetTrigger("move");

            this.tnParent = tnParent;

            // NGUI is told that the widget's parent changed, so it recalculates the widget's panel
            // after the move.
            NGUITools.MarkParentAsChanged(gameObject);

            // 부모의 크기
            UIWidget wdg = tnParent.GetComponent<UIWidget>();
            // The offset lands at 80% of the way from the target's position to its corner. For
            // example, a 200 x 100 widget gives x = 80 and y = (100 + 30) * 0.5 * 0.8 = 52.
            float x = (wdg.localSize.x * 0.5f) * 0.8f;
            float y = ((wdg.localSize.y + 30) * 0.5f) * 0.8f;

            if (wdg.pivot == UIWidget.Pivot.Bottom || wdg.pivot == UIWidget.Pivot.BottomLeft || wdg.pivot == UIWidget.Pivot.BottomRight)
            {
                // For bottom-pivoted widgets the position is at the bottom edge, so the full
                // height is used; with the same 200 x 100 widget, y becomes 104.
                y = (wdg.localSize.y + 30f) * 0.8f;
            }

            // The icon is first snapped to the target in world space, and the offset is then added
            // in local space.
            transform.position = tnParent.position;
            transform.localPosition += new Vector3(x, y, 0f);
        }
    }

    public void DissMiss()
    {
        gameObject.SetActive(false);
    }
}
