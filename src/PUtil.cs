using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using System.Linq;

/// <summary>
/// 단순 기능 모음
/// </summary>
public class PUtil
{
    /// <summary>
    /// 오른쪽 방향 벡터의 각도 ( Right Vector 를 기준으로 )
    /// </summary>
    public static float Angle2D(Vector2 vb)
    {
        var va = Vector2.zero;
        // Atan2 takes x first here, so the result is measured from the up axis and grows clockwise
        // once negated: (1,0) gives -90, (0,1) gives 0, (-1,0) gives 90.
        return -Mathf.Atan2((vb.x - va.x), (vb.y - va.y)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// 오른쪽 방향 벡터의 각도 ( Right Vector 를 기준으로 )
    /// </summary>
    public static float Angle2D(Vector2 va, Vector2 vb)
    {
        // Same angle as the one-argument form, taken for the direction from va to vb.
        return -Mathf.Atan2((vb.x - va.x), (vb.y - va.y)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// 게임오브젝트를 생성 ( Resources 폴더 다음부터 주소 입력 )
    /// </summary>
    public static GameObject InstanceGameObject(string path)
    {
        var res = Resources.Load<GameObject>(path);
        return UnityEngine.Object.Instantiate(res);
    }

    /// <summary>
    /// 게임오브젝트 생성 및 지정된 트랜스폼을 부모로 설정 ( Resources 폴더 다음부터 주소 입력 )
    /// </summary>
    public static GameObject InstanceGameObject(string path, Transform parent)
    {
        var res = Resources.Load<GameObject>(path);
        return InstanceGameObject(res, parent);
    }

    /// <summary>
    /// 지정된 트랜스폼을 부모로 설정
    /// </summary>
    public static GameObject InstanceGameObject(GameObject res, Transform parent)
    {
        // Instantiate with a parent keeps the prefab's world pose, so the local position and scale
        // are reset afterwards to sit exactly on the parent.
        var go = GameObject.Instantiate(res, parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// 지정된 트랜스폼을 부모로 설정
    /// </summary>
    public static GameObject InstanceGameObject(GameObject res)
    {
        var go = GameObject.Instantiate(res);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void InitTransform(Transform tn)
    {
        tn.localPosition = Vector3.zero;
        tn.localScale = Vector3.one;
    }

    public static void Toss(Action o, params object[] _)
    {
        if (o != null)
            o();
    }

    public static void Toss(Action<bool> o, bool n)
    {
        if (o != null)
            o(n);
    }

    public static void Toss(Action<int> o, int n)
    {
        if (o != null)
            o(n);
    }

    public static void Toss(Action<string, int> o, string s, int i)
    {
        if (o != null)
            o(s, i);
    }


    public static void Toss(Action<PError> o, PError e)
    {
        if (o != null)
            o(e);
    }

    public static void Toss(Action<ResultBox> o, ResultBox r)
    {
        if (o != null)
            o(r);
    }

    public static void Toss(Action<ResultBox, bool> o, ResultBox r, bool b)
    {
        if (o != null)
            o(r, b);
    }

    public static void Toss(Action<double> o, double v)
    {
        if (o != null)
            o(v);
    }

    public static void Toss(Action<PResult, bool> o, PResult r, bool b)
    {
        if (o != null)
            o(r, b);
    }

    /// <summary>
    /// 자식 오브젝트들중 PAwake 스크립트를 가진 오브젝트들에게 PAwake() 를 호출
    /// </summary>
    public static void ManualAwake(Transform tn)
    {
        // Passing true includes inactive children, so objects that start disabled still get
        // PAwake.
        var pAwakeList = tn.GetComponentsInChildren<PAwake>(true);
        for (var i = 0; i < pAwakeList.Length; i++)
        {
            pAwakeList[i].PAwake();
        }
    }

    /// <summary>
    /// 자식 오브젝트들중 PStart 스크립트를 가진 오브젝트들에게 PStart() 를 호출
    /// </summary>
    public static void ManualStart(Transform tn)
    {
        var pStartList = tn.GetComponentsInChildren<PStart>(true);
        for (var i = 0; i < pStartList.Length; i++)
        {
            pStartList[i].PStart();
        }
    }

    public static void KillTween(ref Tweener twn)
    {
        if (twn != null)
        {
            twn.Kill();
            // Clearing the caller's field lets later calls see null and skip killing a tween
            // twice.
            twn = null;
        }
    }

    public static void KillSeq(ref Sequence seq)
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }

    public static void SetParent(Transform tn, Transform tnParent)
    {
        tn.SetParent(tnParent);
        tn.localPosition = Vector3.zero;
        tn.localScale = Vector3.one;
    }

    /// <summary>
    /// SetParent + InitTransform
    /// </summary>
    public static void InitTransform(Transform tn, Transform tnParent)
    {
        tn.SetParent(tnParent);
        InitTransform(tn);
    }

    /// <summary>
    /// (부모를 포함한) 하부의 모든 Collider 를 활성/비활성 처리 합니다.
    /// 주의할 점은 그렇지만 부모가 활성화된 상태이어야 합니다.
    /// </summary>
    public static void EnableCollider(GameObject go, bool enable)
    {
        // The true argument also reaches colliders on inactive children.
        var list = go.GetComponentsInChildren<Collider>(true);
        for (var i = 0; i < list.Length; i++)
        {
            list[i].enabled = enable;
        }
    }

    /// <summary>
    /// (부모를 포함한) 하부의 모든 Collider2D를 활성/비활성 처리 합니다.
    /// 주의할 점은 그렇지만 부모가 활성화된 상태이어야 합니다.
    /// </summary>
    public static void EnableCollider2D(GameObject go, bool enable)
    {
        var list = go.GetComponentsInChildren<Collider2D>(true);
        for (var i = 0; i < list.Length; i++)
        {
            list[i].enabled = enable;
        }
    }

    /// <summary>
    /// v가 확률에 당첨되었는지 알려줌( 퍼센트 확률 )
    /// </summary>
    public static bool IsChance100(int v)
    {
        // Range(0, 100) on ints returns 0..99, so v of 0 never wins, 100 or more always wins, and
        // 30 wins thirty rolls in a hundred.
        var rnd = UnityEngine.Random.Range(0, 100);
        if (rnd < v)
            return true;
        return false;
    }

    /// <summary>
    /// v가 확률에 당첨되었는지 알려줌( 천분율 확률 )
    /// </summary>
    public static bool IsChance1000(int v)
    {
        var rnd = UnityEngine.Random.Range(0, 1000);
        if (rnd < v)
            return true;
        return false;
    }

    /// <summary>
    /// v가 확률에 당첨되었는지 알려줌( 만분율 확률 )
    /// </summary>
    public static bool IsChance10000(int v)
    {
        var rnd = UnityEngine.Random.Range(0, 10000);
        if (rnd < v)
            return true;
        return false;
    }

    /// <summary>
    /// listChance 에 설정된 확률에 맞춰서 인덱스를 알려줌
    /// </summary>
    public static int GrabIndex(List<int> listChance)
    {
        // Builds running totals: weights {10, 30, 60} become {10, 40, 100}, and a roll of 0..99
        // picks index 0 below 10, 1 below 40, otherwise 2.
        var sum = 0;
        var runningTotals = new List<int>();
        for (var i = 0; i < listChance.Count; i++)
        {
            sum += listChance[i];
            runningTotals.Add(sum);
        }
        // With an empty list or all-zero weights the sum is 0, Range(0, 0) returns 0, and the
        // result falls back to index 0.
        var rnd = UnityEngine.Random.Range(0, sum);
        var grab = 0;
        for (var i = 0; i < runningTotals.Count; i++)
        {
            if (rnd < runningTotals[i])
            {
                grab = i;
                break;
            }
        }
        return grab;
    }

    /// <summary>
    /// listChance 에 설정된 확률에 맞춰서 인덱스를 알려줌
    /// </summary>
    public static int GrabIndex(int[] listChance)
    {
        return GrabIndex(new List<int>(listChance));
    }

    public static string GrabRnd(string[] list)
    {
        return list[UnityEngine.Random.Range(0, list.Length)];
    }

    /// <summary>
    /// Returns the first index whose threshold is at least v; a v above every entry maps to the
    /// last index.
    /// </summary>
    public static int FindValue(int[] arry, int v)
    {
        for (var i = 0; i < arry.Length; i++)
        {
            if (v <= arry[i])
                return i;
        }
        return arry.Length - 1;
    }

    /// <summary>
    /// 하부 트랜스폼과 이름을 비교
    /// </summary>
    public static Transform FindByName(Transform parent, string name)
    {
        // Includes the parent itself but skips inactive children; the first match in hierarchy
        // order wins.
        var children = parent.GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            if (child.name.Equals(name))
                return child;
        }
        return null;
    }

    /// <summary>
    /// gamePos 를 uiPos 로 변환함
    /// </summary>
    public static Vector3 GamePosToUiPos(Vector3 gamePos)
    {
        // Goes through screen space so a world point seen by the game camera lands on the same
        // pixel under the UI camera.
        var spos = PGameCam.ins.cam.WorldToScreenPoint(gamePos);
        var uiPos = PUiCam.ins.cam.ScreenToWorldPoint(spos);
        return uiPos;
    }

    /// <summary>
    /// uiPos 를 gamePos 로 변환
    /// </summary>
    public static Vector3 UiPosToGamePos(Vector3 uiPos)
    {
        var spos = PUiCam.ins.cam.WorldToScreenPoint(uiPos);
        var gamePos = PGameCam.ins.cam.ScreenToWorldPoint(spos);
        return gamePos;
    }

    /// <summary>
    /// 숫자를 화폐표시 단위로 변환( 123,456,789 )
    /// </summary>
    public static string ToMoney(int v)
    {
        return v.ToString("#,##0");
    }

    /// <summary>
    /// 숫자를 화폐표시 단위로 변환( 123,456,789 )
    /// </summary>
    public static string ToMoney(BigInt b)
    {
        var str = b.ToString();
        var sb = new StringBuilder();
        // j is offset so a comma falls after every group of three counted from the right:
        // "1234567" becomes "1,234,567".
        var j = 3 - str.Length % 3;
        for (var i = 0; i < str.Length; i++)
        {
            sb.Append(str[i]);
            j++;
            // The index check keeps a trailing comma off the last digit, the sign check one off a
            // leading minus.
            if (i < str.Length - 1 && j % 3 == 0 && str[i] != '-')
                sb.Append(',');
        }
        return sb.ToString();
    }

    /// <summary>
    /// 자신을 맴버로 추가한 스크립트를 상위계층에서 찾음
    /// </summary>
    public static T FindRoot<T>(Transform tn) where T : class
    {
        while (true)
        {
            // Checks the starting transform first, then walks up until a component is found or the
            // root is passed.
            var t = tn.GetComponent<T>();
            if (t != null)
            {
                return t;
            }

            tn = tn.parent;
            if (tn == null)
                return null;
        }
    }

    /// <summary>
    /// 날짜를 String 으로 변환함
    /// </summary>
    public static string ToStringDate(DateTime dateTime)
    {
        var sb = new StringBuilder();
        // Yields yyyyMMdd, e.g. 2024-03-05 becomes "20240305".
        sb.Append(dateTime.Year);
        sb.Append(dateTime.Month.ToString("00"));
        sb.Append(dateTime.Day.ToString("00"));
        return sb.ToString();
    }

    /// <summary>
    /// 지정된 시간까지의 분:초을 반환함
    /// target 보다 시간이 경과했다면 00:00 을 반환함
    /// </summary>
    public static string TimeMinSecA(DateTime target)
    {
        var left = target - PRealDate.Time;
        return TimeMinSec(left);
    }

    /// <summary>
    /// 시간을 표시하기 좋는 형식으로 변환( 05:26, 1H 24M, 23D 13H )
    /// </summary>
    public static string ToDisplayTimeAuto(TimeSpan ts)
    {
        if (ts.TotalMilliseconds <= 0)
        {
            return "00:00";
        }
        else
        {
            if (ts.TotalDays >= 1)
            {
                return string.Format("{0:0}day {1:00}:{2:00}", (int)ts.TotalDays, ts.Hours, ts.Minutes);
            }
            else if (ts.TotalHours >= 1)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            }
            else
            {
                return string.Format("{0:00}:{1:00}", (int)ts.TotalMinutes, ts.Seconds);
            }
        }
    }


    /// <summary>
    /// timeSpan 을 시:분의 형태로 반환함
    /// </summary>
    public static string TimeMinSec(TimeSpan timeSpan)
    {
        // Hours and days are dropped; only the minute and second parts show.
        if (timeSpan.TotalMilliseconds <= 0)
            return "00:00";
        var min = timeSpan.Minutes;
        var sec = timeSpan.Seconds;
        // Rounds up partial seconds so the display never reads 00:00 while time remains; 59.5s
        // becomes 60 and rolls into the next minute.
        if (timeSpan.Milliseconds > 0)
            sec++;

        if (sec == 60)
        {
            sec = 0;
            min++;
        }
        return string.Format("{0:00}:{1:00}", min, sec);
    }

    /// <summary>
    /// 지정된 시간까지의 분:초을 반환함
    /// target 보다 시간이 경과했다면 00:00 을 반환함
    /// </summary>
    public static string TimeHourMin(DateTime target)
    {
        var left = target - PRealDate.Time;
        if (left.TotalMilliseconds <= 0)
            return "00:00";
        // Days are folded into hours so spans over a day still show total hours.
        var hour = left.Hours + left.Days * 24;
        var min = left.Minutes;
        // Only the millisecond part is checked, so leftover seconds with zero milliseconds do not
        // round the minute up.
        if (left.Milliseconds > 0)
            min++;

        if (min == 60)
        {
            hour++;
            min = 0;
        }
        return string.Format("{0:00}:{1:00}", hour, min);
    }

    /// <summary>
    /// 시간을 표시하기 좋는 형식으로 변환( 05:26, 1H 24M, 23D 13H )
    /// </summary>
    public static string FloatToDisplayTimeAuto(float time)
    {
        if (time >= 86400)
            return FloatToDayHourMin(time);
        else return FloatToHourMinSec(time);
    }

    /// <summary>
    ///  초를 일시분 형식으로 변환
    /// </summary>
    public static string FloatToDayHourMin(float time)
    {
        // Rounds up so 0.2 seconds shows as a full second rather than zero.
        time = Mathf.CeilToInt(time);
        var ts = new TimeSpan(0, 0, (int)time);
        var sb = new StringBuilder();
        sb.Append((int)ts.TotalDays);
        sb.Append("d");
        sb.Append(' ');
        sb.Append(ts.Hours);
        sb.Append("h");
        sb.Append(' ');
        sb.Append(ts.Minutes);
        sb.Append("m");
        sb.Append(' ');
        return sb.ToString();
    }

    /// <summary>
    /// 초를 시분초 형식으로 변환
    /// </summary>
    public static string FloatToHourMinSec(float time)
    {
        time = Mathf.Ceil(time);
        var ts = new TimeSpan(0, 0, (int)time);
        var sb = new StringBuilder();
        sb.Append(((int)ts.TotalHours).ToString("00"));
        sb.Append(':');
        sb.Append(ts.Minutes.ToString("00"));
        sb.Append(':');
        sb.Append(ts.Seconds.ToString("00"));
        return sb.ToString();
    }

    /// <summary>
    /// 초를 시분 형식으로 변환
    /// </summary>
    public static string FloatToHourMin(float time)
    {
        time = Mathf.CeilToInt(time);
        // 3725s gives min = 62 and hour = 1, then min becomes 2, so "01:02".
        var min = (int)(time / 60f);
        var hour = (int)(min / 60f);
        min -= hour * 60;

        var sb = new StringBuilder();
        sb.Append(hour.ToString("00"));
        sb.Append(':');
        sb.Append(min.ToString("00"));
        return sb.ToString();
    }

    /// <summary>
    /// 초를 분초 형식으로 변환
    /// </summary>
    public static string FloatToMinSec(float time)
    {
        time = Mathf.CeilToInt(time);
        var m = (int)(time / 60f);
        var s = (int)(time % 60f);
        return m.ToString("00") + ":" + s.ToString("00");
    }

    /// <summary>
    /// 초를 분초 형식으로 변환
    /// </summary>
    public static string FloatToTime_Sec(float time)
    {
        return time.ToString("00.00");
    }

    /// <summary>
    /// 초를 분초 형식으로 변환
    /// </summary>
    public static string FloatToTime_XX_X(float time)
    {
        return time.ToString("00.0");
    }

    /// <summary>
    /// Animator 에 포함된 클립의 시간을 찾아서 반환
    /// </summary>
    public static float GetAnimationLength(Animator animator, string clipName)
    {
        foreach (var clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name.Equals(clipName))
                return clip.length;
        }
        return 0;
    }

    /// <summary>
    /// 흰색에 알파를 선택해서 리턴
    /// </summary>
    public static Color MakeWhiteColor(float alpha)
    {
        var c = Color.white;
        c.a = alpha;
        return c;
    }

    /// <summary>
    /// 255 색깔룰 선택해서 리턴
    /// </summary>
    public static Color MakeColor(int r, int g, int b)
    {
        var color = new Color(r / 255f, g / 255f, b / 255f);
        return color;
    }

    public static BigInt BigIntMulti(BigInt v, float x)
    {
        // The multiplier keeps two decimals: x of 1.255 becomes 125, so v is scaled by 1.25;
        // integer division drops any remainder.
        // Through decimal, which keeps the float's digits as written: 0.29f gives 29, not 28.
        var mul = (int)((decimal)x * 100);
        return v * mul / 100;
    }

    public static void Toss(Action<BigInt> o, BigInt v)
    {
        if (o != null)
            o(v);
    }

    /// <summary>
    /// ex) "0, 1, 2, 3" to int[]
    /// </summary>
    public static int[] ToIntArrySafe(string intDatas)
    {
        var array = intDatas.Split(',');
        var returnValues = new List<int>();
        foreach (var num in array)
        {
            // int.Parse throws on any empty or non-numeric entry, including one left by a trailing
            // comma.
            returnValues.Add(int.Parse(num.Trim()));
        }
        return returnValues.ToArray();
    }

    /// <summary>
    /// versionServer 가 versionClient 보다 높으면 true
    /// 버전 포맷은 (숫자./)
    /// </summary>
    public static bool HasNewVersion(string versionServer, string versionClient)
    {
        try
        {
            var serverParts = versionServer.Split('.');
            var clientParts = versionClient.Split('.');
            // Only the server's parts are walked; a part the client lacks counts as 0, so 1.2.1 is
            // newer than 1.2.
            for (int i = 0, n = serverParts.Length; i < n; ++i)
            {
                var serverPart = int.Parse(serverParts[i]);
                var clientPart = i < clientParts.Length ? int.Parse(clientParts[i]) : 0;
                if (serverPart > clientPart)
                {
                    return true;
                }
                else if (clientPart > serverPart)
                {
                    return false;
                }
            }
        }
        catch (Exception)
        {
            return false;
        }

        return false;
    }
}
