using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlanetManager : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// PlanetManager 인스턴스
    /// </summary>
    public static PlanetManager ins { get; private set; }

    /// <summary>
    /// Dictionary (Key : Line이름, Value : 하위 Transform)
    /// </summary>
    private Dictionary<string, Dictionary<string, Transform>> mDicTransform;

    /// <summary>
    /// 현재 행성의 Transform
    /// </summary>
    private Transform mTnPlanetCurrent;

    /// <summary>
    /// 마지막 보스몬스터 인덱스
    /// </summary>
    private int mLastBossIndex;

    /// <summary>
    /// 현재 Line 이름
    /// </summary>
    private string mCurrentLine;

    /// <summary>
    /// 트위너
    /// </summary>
    private DG.Tweening.Tweener twn;

    #endregion Variables

    #region Unity Functions

    /// <summary>
    /// Awake 함수
    /// </summary>
    private void Awake()
    {
        ins = this;
    }

    /// <summary>
    /// OnDestroy 함수
    /// </summary>
    private void OnDestroy()
    {
        // Unsubscribes so that Monster does not keep calling into a destroyed PlanetManager. The
        // null check covers Monster being torn down first.
        if (Monster.ins != null)
        {
            Monster.ins.onChanged -= OnChangedMonster;
        }
        
        if (this == ins)
            ins = null;
    }

    #endregion Unity Functions

    #region Functions

    /// <summary>
    /// Dictionary를 완성시키는 함수
    /// </summary>
    private void FillDicTransform()
    {
        // Builds the map only once, so a repeat call to Init does not add keys twice; a duplicate
        // Add on a Dictionary would throw.
        if (mDicTransform != null)
            return;
        
        mDicTransform = new Dictionary<string, Dictionary<string, Transform>>();
        
        // Only these two line names exist. SetPlanet picks between them, and any other name would
        // fail the lookup.
        mDicTransform.Add("Line1", new Dictionary<string, Transform>());
        mDicTransform.Add("Line2", new Dictionary<string, Transform>());
        
        FillDicTransform_OfLine("Line1");
        FillDicTransform_OfLine("Line2");
    }

    /// <summary>
    /// Line별 하위 Transform을 찾아서 


    /// Dictionary를 완성시키는 함수
    /// </summary>
    /// <param name="lineName"></param>
    private void FillDicTransform_OfLine(string lineName)
    {
        // Expects a child named lineName holding point_start, point_01 to point_10 and point_end.
        // If the line is missing, tnLine is null and the next Find throws. If a single point is
        // missing, null is stored and the error shows up only later, when that position is read.
        Transform tnLine = transform.Find(lineName);
        
        mDicTransform[lineName].Add("point_start", tnLine.Find("point_start"));
        mDicTransform[lineName].Add("point_01", tnLine.Find("point_01"));
        mDicTransform[lineName].Add("point_02", tnLine.Find("point_02"));
        mDicTransform[lineName].Add("point_03", tnLine.Find("point_03"));
        mDicTransform[lineName].Add("point_04", tnLine.Find("point_04"));
        mDicTransform[lineName].Add("point_05", tnLine.Find("point_05"));
        mDicTransform[lineName].Add("point_06", tnLine.Find("point_06"));
        mDicTransform[lineName].Add("point_07", tnLine.Find("point_07"));
        mDicTransform[lineName].Add("point_08", tnLine.Find("point_08"));
        mDicTransform[lineName].Add("point_09", tnLine.Find("point_09"));
        mDicTransform[lineName].Add("point_10", tnLine.Find("point_10"));
        mDicTransform[lineName].Add("point_end", tnLine.Find("point_end"));
    }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    public void Init()
    {
        // 몬스터의 상태가 변할 때마다 행성이 이동한다.
        Monster.ins.onChanged += OnChangedMonster;
        
        // Transform 정보를 변수에 할당
        FillDicTransform();
        
        // 행성 셋팅 및 초기 위치로 이동
        SetPlanet();
        // Moves the new planet from point_start to the point for the current stage, over 0.5
        // seconds.
        MovePlanet();
    }

    /// <summary>
    /// 행성 설정 셋팅 함수
    /// </summary>
    private void SetPlanet()
    {
        // Remembers the stage index at the moment the planet is placed. The line choice below
        // alternates every ten stages. For example, indexes 0 to 9 give 0 % 2 = 0, so Line2;
        // indexes 10 to 19 give 1, so Line1. Index 10 itself therefore still uses Line1, the same
        // as 1 to 9 would.
        mLastBossIndex = Monster.ins.currentMonsterIndex;
        
        // 보스 stage 번호에 따라 행성과 이동 루트(Line) 위치를 설정
        if((mLastBossIndex) / 10 % 2 == 0)
            mCurrentLine = "Line2";
        else
            mCurrentLine = "Line1";
        
        // Loads the prefab "Planet/planet_NN" with a two-digit number; for example, planet 7 loads
        // "Planet/planet_07". A prefab from 01 to 18 must exist.
        mTnPlanetCurrent = PUtil.InstanceGameObject(
            "Planet/planet_" + GetPlanetNumber().ToString("00"), transform).transform;
        
        // Every new planet starts at point_start on its line before it is tweened in.
        mTnPlanetCurrent.position = mDicTransform[mCurrentLine]["point_start"].position;
    }

    /// <summary>
    /// 행성을 바꾸는 함수
    /// </summary>
    private void ChangePlanet()
    {
        // 현재 행성이 있다면 화면 밖으로 이동 후 Destroy()
        if (mTnPlanetCurrent != null)
        {
            // 화면 밖으로 이동
            var seq = DOTween.Sequence();
            // Keeps the outgoing transform in a local because SetPlanet below overwrites
            // mTnPlanetCurrent before the sequence finishes. The closure destroys the old planet,
            // not the new one.
            var tnDestroy = mTnPlanetCurrent;
            // The exit target is taken from mCurrentLine before SetPlanet changes it, so the old
            // planet leaves along its own line.
            seq.Append(
                tnDestroy.DOMove(GetEndPosition(), 0.5f).SetEase(Ease.OutExpo));
            
            // 이전에 존재했던 행성 파괴
            seq.AppendCallback(() => { Destroy(tnDestroy.gameObject); });
        }
        
        // 새로운 행성으로 바꾸고 이동
        SetPlanet();
        // Runs right away, in parallel with the exit sequence, so the old and new planets are
        // briefly on screen together.
        MovePlanet();
    }

    /// <summary>
    /// 행성 번호 반환 함수
    /// </summary>
    /// <returns></returns>
    private int GetPlanetNumber()
    {
        // Ten stages share one planet: indexes 0 to 9 give 1, and 10 to 19 give 2. Numbers of 19
        // and above wrap back by 18, so 19 becomes 1 and 37 becomes 1; the result always stays
        // between 1 and 18 for a non-negative index.
        var number = Monster.ins.currentMonsterIndex / 10 + 1;
        
        // 조건에 따라 1~18번 행성을 Return
        for (; number >= 19; number -= 18) ;
        
        return number;
    }

    /// <summary>
    /// 행성의 현재 경로 반환 함수
    /// </summary>
    /// <returns></returns>
    private Vector3 GetPosition()
    {
        // Index % 10 of 0 maps to point_10, so a stage ending in 0 sits at the last point and one
        // ending in 1 sits at point_01. For example, index 23 goes to point_03.
        var index = Monster.ins.currentMonsterIndex % 10;

        if (index == 0)
            index = 10;
        
        switch (index)
        {
            case 1: return mDicTransform[mCurrentLine]["point_01"].position;
            case 2: return mDicTransform[mCurrentLine]["point_02"].position;
            case 3: return mDicTransform[mCurrentLine]["point_03"].position;
            case 4: return mDicTransform[mCurrentLine]["point_04"].position;
            case 5: return mDicTransform[mCurrentLine]["point_05"].position;
            case 6: return mDicTransform[mCurrentLine]["point_06"].position;
            case 7: return mDicTransform[mCurrentLine]["point_07"].position;
            case 8: return mDicTransform[mCurrentLine]["point_08"].position;
            case 9: return mDicTransform[mCurrentLine]["point_09"].position;
            case 10: return mDicTransform[mCurrentLine]["point_10"].position;
        }
        // Reached only for a negative index, where % 10 is negative.
        return Vector3.zero;
    }

    /// <summary>
    /// 행성의 끝 경로 반환 함수
    /// </summary>
    /// <returns></returns>
    private Vector3 GetEndPosition()
    {
        // Uses the current line, so it must be read before mCurrentLine is changed.
        return mDicTransform[mCurrentLine]["point_end"].position;
    }

    /// <summary>
    /// 행성이 이동하는 함수
    /// </summary>
    private void MovePlanet()
    {
        // Kills any move still running so that two tweens never drive the same planet at once.
        PUtil.KillTween(ref twn);
        twn = mTnPlanetCurrent.DOMove(GetPosition(), 0.5f);
    }

    /// <summary>
    /// 1단계 몬스터인지 확인하는 함수
    /// </summary>
    /// <returns></returns>
    private bool IsFirstStepMonsterIndex()
    {
        // Stage indexes ending in 1 begin a new block of ten, and that is when the planet is
        // replaced.
        if ((Monster.ins.currentMonsterIndex) % 10 == 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 몬스터 정보(상태, 스테이지 등)를 변경시킬 때마다 호출되는 함수
    /// </summary>
    private void OnChangedMonster()
    {
        // The planet is replaced only on entering a stage ending in 1. Any other change, including
        // a repeated event on the same stage, just re-tweens the planet to its current point.
        if (IsFirstStepMonsterIndex())
        {
            // 행성 교체 로직 (새로운 행성을 Set)
            ChangePlanet();
        }
        else
        {
            // 행성 이동 로직
            MovePlanet();
        }
    }

    #endregion Functions
}
