/*
 * Provides a clock based on the Date header of a web response rather than the device clock. Ready
 * starts a one-off download on a temporary GameObject. When the header is parsed, the server time
 * minus the seconds since startup is stored, and Time adds the current seconds since startup back.
 * Until that succeeds, Time falls back to DateTime.Now.
 */
using UnityEngine;
using System.Collections;
using System;

public class PRealDate : MonoBehaviour
{
    static DateTime _serverTime;
    static Action<bool> _onFinish;

    static bool _isTrying { get; set; }
    public static bool IsReady { get; private set; }
    public static DateTime Time
    {
        get
        {
            if (!IsReady) { return DateTime.Now; }
            // For example, if the adjusted server time is 12:00:00 when realtimeSinceStartup is
            // 30, _serverTime holds 11:59:30, and at 90 s Time returns 12:01:00.
            return _serverTime.AddSeconds(UnityEngine.Time.realtimeSinceStartup);
        }
    }

    static void ReadyResult(bool result)
    {
        if (_onFinish != null) { _onFinish(result); }
    }

    public static void Ready(Action<bool> onFinish)
    {
        // While a download is running, a new caller gets false at once instead of waiting. Only
        // the caller that started the download receives its result.
        if (_isTrying) { PUtil.Toss(onFinish, false); return; }
        if (IsReady) { PUtil.Toss(onFinish, true); return; }

        _isTrying = true;
        _onFinish = onFinish;
        var obj = new GameObject("RealTime");
        obj.AddComponent<PRealDate>().DownloadTime();
    }

    void DownloadTime()
    {
        StartCoroutine(DownloadTimeRoutine());
    }

    IEnumerator DownloadTimeRoutine()
    {
        WWW www = new WWW("http://www.google.com");
        yield return www;

        if (IsReady)
        {
            PUtil.Toss(_onFinish, true);
            yield break;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            // Only the Date header of the response is used, and the page body is ignored.
            string dateString = www.responseHeaders["DATE"];

            // The text is cut just after GMT, dropping anything that follows, before it is parsed.
            var timeZoneIdx = dateString.IndexOf("GMT") + 3;
            dateString = dateString.Substring(0, timeZoneIdx);
            DateTime serverDate = DateTime.Parse(dateString).ToUniversalTime();
            // ToUniversalTime gives UTC, then nine hours are added. The startup offset is
            // subtracted so that Time can add it back later.
            _serverTime = serverDate.AddHours(9).AddSeconds(-UnityEngine.Time.realtimeSinceStartup);
            IsReady = true;
        }
        else
        {
            IsReady = false;
        }

        // The flag is cleared on both outcomes so a failed attempt can be retried, and the
        // temporary object is destroyed after reporting.
        _isTrying = false;
        PUtil.Toss(_onFinish, IsReady);
        Destroy(gameObject);
    }
}
