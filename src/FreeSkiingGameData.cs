using System.Collections.Generic;
using Game;
using ZenmeNia;
using UnityEngine;

/// <summary>
/// The free-style run's state, shared by the scene, the track and the role: lives, coins, distance,
/// the in-run guide, the track's sideways drift, and the score rule. One instance lives as long as
/// the app; ResetRun starts each run afresh. Only the guide's progress is saved.
/// </summary>
public class FreeSkiingGameData
{
    public const int MaxBlood = 3;
    /// <summary>A coin is worth this many points, as the score popup counts them.</summary>
    public const int CoinScore = 20;
    /// <summary>Each jump or slide of the run adds this many style points.</summary>
    public const int TrickScore = 10;
    private const string GuideNumKey = "FreeSkiGuideNum";
    private const string CurveOffsetKey = "_OffsetX";

    public static readonly CCAnimationData StandBy = new CCAnimationData("free_standby", "", WrapMode.Loop);
    public static readonly CCAnimationData PrepareRun = new CCAnimationData("free_prepare", "", WrapMode.Loop);
    public static readonly CCAnimationData Run = new CCAnimationData("free_run", "", WrapMode.Loop);
    public static readonly CCAnimationData Jump = new CCAnimationData("free_jump");
    public static readonly CCAnimationData Slide = new CCAnimationData("free_slide");
    public static readonly CCAnimationData Fall = new CCAnimationData("free_fail01");

    /// <summary>True while a power-up pulls the coins of every lane in.</summary>
    public static bool IsmagnetState;
    /// <summary>The curved track's sideways drift, handed to every track material each frame.</summary>
    public static float TrackOffsetX;

    public int CurBloodNum = MaxBlood;
    public int GetCoinNum;
    public float MoveDistance;
    public int TrickNum;
    public bool NeedShowEquipAnim;
    public int equipAnimType;
    public bool thisTimeGuideOver;
    public bool IsNeedDebug;

    private GameRecordStateModel Record { get { return TallenorRoot.GetInstance<GameRecordStateModel>(); } }

    /// <summary>How many guide runs have been finished; saved.</summary>
    public int GuideNum
    {
        get { return Record.GetInt(GuideNumKey); }
        set { Record.SetData(GuideNumKey, value); }
    }

    /// <summary>The first track shows guide layouts until one guide run has been finished.</summary>
    public bool GuideObstaleOver
    {
        get { return GuideNum > 0; }
    }

    /// <summary>Out of 10 obstacles of a layout, how many are kept: 4 at the start, one more each 300 m, up to all.</summary>
    public int CurObstaleRatio
    {
        get { return Mathf.Min(10, 4 + (int)(MoveDistance / 300f)); }
    }

    public void ResetRun()
    {
        CurBloodNum = MaxBlood;
        GetCoinNum = 0;
        MoveDistance = 0;
        TrickNum = 0;
        NeedShowEquipAnim = false;
        thisTimeGuideOver = GuideObstaleOver;
        IsmagnetState = false;
        TrackOffsetX = 0;
    }

    /// <summary>
    /// The run's score: the metres, the coins' points and the style points (given back in pStyleNum).
    /// </summary>
    public int GetGLDScoreNum(ref int pStyleNum)
    {
        pStyleNum = TrickNum * TrickScore;
        return (int)MoveDistance + GetCoinNum * CoinScore + pStyleNum;
    }

    /// <summary>
    /// Adds the renderers under pRoot to pRenderers (made when null), so that UpdateOffset drifts them with the track.
    /// </summary>
    public void InitAllCurvedMatrial(Transform pRoot, ref List<Renderer> pRenderers)
    {
        if (pRenderers == null)
        {
            pRenderers = new List<Renderer>();
        }
        foreach (Renderer renderer in pRoot.GetComponentsInChildren<Renderer>(true))
        {
            if (!pRenderers.Contains(renderer))
            {
                pRenderers.Add(renderer);
            }
        }
    }

    /// <summary>
    /// Hands the current drift to each renderer's material; renderers destroyed since are dropped from the list.
    /// </summary>
    public void UpdateOffset(ref List<Renderer> pRenderers)
    {
        if (pRenderers == null)
        {
            return;
        }
        pRenderers.RemoveAll(r => r == null);
        foreach (Renderer renderer in pRenderers)
        {
            renderer.material.SetFloat(CurveOffsetKey, TrackOffsetX);
        }
    }

    /// <summary>
    /// A random track piece (type, 1-based index) for the debug console's track test.
    /// </summary>
    public TrackInfo GetRandomTrackInfo()
    {
        return new TrackInfo { type = (TrackType)Random.Range((int)TrackType.Rocky, (int)TrackType.Forest + 1), typeIndex = Random.Range(1, 6) };
    }

    public void SentScorePopupFlurry()
    {
        int style = 0;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("Distance", (int)MoveDistance);
        param.Add("Coins", GetCoinNum);
        param.Add("Score", GetGLDScoreNum(ref style));
        TallenorFlurry.LogEvent("Runner_score_popup", param);
    }

    public void SentLeaveSceneFlurry()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("Distance", (int)MoveDistance);
        param.Add("Coins", GetCoinNum);
        param.Add("Lives", CurBloodNum);
        TallenorFlurry.LogEvent("Runner_leave_scene", param);
    }
}
