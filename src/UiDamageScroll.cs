/*
 * Shows pooled damage labels for hits, drawing only one of every three calls. PAwake finds the
 * hidden template child and builds a pool that clones it under this object. Play pops an item,
 * dims the previous one, and picks fever or normal colours and font size. Each item returns itself
 * through OnRelese when its animation ends.
 */
using UnityEngine;

// 데미지 전투 스크롤 슬션
public class UiDamageScroll : MonoBehaviour, PAwake
{
    public static UiDamageScroll ins { get; private set; }

    public Color normalTop;
    public Color normalBottom;
    public Color feverTop;
    public Color feverBottom;

    GameObject mResItem;
    UiDamageScrollItem mLastUsingItem;
    PObjPool<UiDamageScrollItem> mObjPool;


    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PAwake()
    {
        ins = this;
        ReadyObjPool();

    }

    void ReadyObjPool()
    {
        if (mResItem == null)
        {
            mResItem = transform.Find("UiDamageScrollItem").gameObject;
            mResItem.SetActive(false);
            mObjPool = new PObjPool<UiDamageScrollItem>();
            mObjPool.Init(OnCreateItem, 20, 10);
        }
    }

    UiDamageScrollItem OnCreateItem()
    {
        GameObject go = GameObject.Instantiate(mResItem, transform);
        UiDamageScrollItem item = go.GetComponent<UiDamageScrollItem>();
        return item;
    }
    /// <summary>
    /// Static, so the one-in-three count is shared by every instance. It cycles 0, 1, 2, and only 0
    /// shows a label.
    /// </summary>
    static int skip = 0;
    public void Play(DamageInfo dmgInfo)
    {

        if (skip == 0)
        {
            var item = mObjPool.Pop();

            // Only the newest label stays at full strength; WeakAlpha fades the one before it to
            // 40%.
            if (mLastUsingItem != null)
            {
                mLastUsingItem.WeakAlpha();
            }
            mLastUsingItem = item;


            if (FeverManager.ins.isFever)
                item.Play(dmgInfo, feverTop, feverBottom, 60, OnRelese);
            else
                item.Play(dmgInfo, normalTop, normalBottom, 35, OnRelese);
        }

        skip++;
        if (skip == 3)
        {
            skip = 0;
        }

    }

    void OnRelese(UiDamageScrollItem item)
    {
        mObjPool.Push(item);
    }
}
