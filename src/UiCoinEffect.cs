/*
 * Splits a gold reward into pooled flying coins that travel from a point in the game world to the
 * top menu's coin position. PAwake finds the inactive item template among the children and builds
 * a pool that clones it under this object. Play converts the world point into UI-camera space and
 * pops one item per share of gold. Each item hands itself back through OnBackItem when it lands.
 */
using UnityEngine;

public class UiCoinEffect : MonoBehaviour, PAwake
{
    public static UiCoinEffect ins { get; private set; }

    GameObject mRes;
    PObjPool<UiCoinEffectItem> mResPool;

    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void PAwake()
    {
        ins = this;
        InitResourceItem();
        InitObjPool();

    }
    public void PStart()
    {

    }
    void InitResourceItem()
    {
        if (mRes == null)
        {
            var uiCoinEffectItem = GetComponentInChildren<UiCoinEffectItem>(true);
            if (uiCoinEffectItem != null)
            {
                mRes = uiCoinEffectItem.gameObject;
                mRes.SetActive(false);
            }
        }
    }
    void InitObjPool()
    {
        mResPool = new PObjPool<UiCoinEffectItem>();
        mResPool.Init(OnCreateItem, 10, 10);
    }
    UiCoinEffectItem OnCreateItem()
    {
        var instance = GameObject.Instantiate(mRes);
        instance.transform.SetParent(transform);
        PUtil.InitTransform(instance.transform);
        return instance.GetComponent<UiCoinEffectItem>();
    }

    public void Play(Vector3 worldPos, BigInt gold, int coinCount)
    {
        // The world point is projected to the screen with the game camera, brought back out with
        // the UI camera, and flattened to z 0 so it sits in the UI plane.
        var screenPos = PGameCam.ins.cam.WorldToScreenPoint(worldPos);
        var camPos = PUiCam.ins.cam.ScreenToWorldPoint(screenPos);
        camPos.z = 0;

        // Each coin carries gold/coinCount, and any remainder rides on the last coin. Example:
        // gold 10 and coinCount 5 give perGold 2. The loop plays 2, 2, 2 and 2, then at gold 0
        // plays 2+0 and stops: five coins totalling 10. A quotient of zero or less is raised to 1.
        BigInt perGold = gold / coinCount;
        if (perGold <= 0)
            perGold = 1;
        while (true)
        {
            var item = mResPool.Pop();
            if (gold >= perGold)
            {
                gold -= perGold;
                if (gold < perGold)
                {
                    item.Play(camPos, UiTopMenu.ins.CoinPosition, perGold + gold, OnBackItem);
                    break;
                }
                else
                {
                    item.Play(camPos, UiTopMenu.ins.CoinPosition, perGold, OnBackItem);
                }
            }
            else
            {
                // Reached only when the starting gold is already below perGold; gold 0, for
                // example, plays one coin carrying 0.
                item.Play(camPos, UiTopMenu.ins.CoinPosition, gold, OnBackItem);
                break;
            }
        }


    }
    void OnBackItem(UiCoinEffectItem item)
    {
        mResPool.Push(item);
    }

}
