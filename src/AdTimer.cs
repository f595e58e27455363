/*
 * Keeps, per index, the time before which that ad can't be watched again. WatchedAd sets it to
 * PRealDate.Time plus the shop entry's delay. IsReady and EndTime read it back, treating an
 * unknown index as ready now. Init rebuilds the map from two saved lists and Save writes it back
 * as two lists in key order, so entries pair up by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdTimer : MonoBehaviour
{
    public static AdTimer ins { get; private set; }

    private void Awake()
    {
        ins = this;
    }

    private void OnDestroy()
    {
        if (ins == this)
            ins = null;
    }

    public void Init(PSaveKit saveKit)
    {
        var tempList = saveKit.GetObject<List<int>>(DataKey.AdTimer_Index, new List<int>());
        var tempTimeList = saveKit.GetObject<List<DateTime>>(DataKey.AdTimer_Time, new List<DateTime>());
        // The i-th index gets the i-th time, and Add throws on a key already present, so this
        // expects an empty map.
        for (var i = 0; i < tempList.Count; i++)
        {
            mNextWatchTime.Add(tempList[i], tempTimeList[i]);
        }
    }

    public void Save(PSaveKit saveKit, bool inbound)
    {
        var tempList = new List<int>();
        var tempTimeList = new List<DateTime>();
        foreach (var key in mNextWatchTime.Keys)
        {
            tempList.Add(key);
            tempTimeList.Add(mNextWatchTime[key]);
        }
        saveKit.SetObject(DataKey.AdTimer_Index, tempList);
        saveKit.SetObject(DataKey.AdTimer_Time, tempTimeList);
    }

    Dictionary<int, DateTime> mNextWatchTime = new Dictionary<int, DateTime>();

    public bool IsReady(int index)
    {
        if (!mNextWatchTime.ContainsKey(index))
            return true;
        if (mNextWatchTime[index] > PRealDate.Time)
        {
            return false;
        }
        return true;
    }

    public void WatchedAd(int index)
    {
        var infoShop = DicShop.Data(index);
        if (!mNextWatchTime.ContainsKey(index))
            mNextWatchTime.Add(index, PRealDate.Time);
        // With delay 300 at 12:00:00, IsReady stays false until 12:05:00.
        mNextWatchTime[index] = PRealDate.Time.AddSeconds(infoShop.delay);
    }

    public DateTime EndTime(int index)
    {
        if (!mNextWatchTime.ContainsKey(index))
            return PRealDate.Time;
        return mNextWatchTime[index];
    }
}
