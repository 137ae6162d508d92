/*
 * Sets up one track piece. On Start it collects the piece's renderers for the curved material,
 * spawns obstacles from the config for its track type and index, and places a trigger collider
 * under the parent. Each frame it updates the curve offset on every collected renderer. Spawned
 * obstacles join the same list, so they bend with the track.
 */
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;

public class RacePartControl : GameView
{
    [SerializeField]
    protected Transform obstacleParents;

    protected List<Renderer> AllRender;

    [SerializeField]
    private TrackType trackType;

    [SerializeField]
    private int index;

    [SerializeField]
    private bool needCreateObstale = true;

    [Inject]
    public FreeSkiingGameData skilData
    {
        get;
        set;
    }

    public virtual string GetTrackName()
    {
        // Names are one-based: index 0 gives the track type followed by "_1".
        return string.Format("{0}_{1}", trackType, index + 1);
    }

    protected override void Start()
    {
        base.Start();
        if (obstacleParents == null)
        {
            obstacleParents = base.transform;
        }
        AllRender = new List<Renderer>();
        skilData.InitAllCurvedMatrial(base.transform, ref AllRender);
        CreateObstacle();
        CreateTriggerCollider();
    }

    private void CreateTriggerCollider()
    {
        // The collider goes under the parent, not this piece, at local Z 100.
        BoxCollider boxCollider = TallenorLoad.InstantiateOrCreate<BoxCollider>("triggerCollider", base.transform.parent, TallenorLoad.TransStayOption.Non);
        boxCollider.transform.SetLocal_Z(100f);
    }

    protected virtual void CreateObstacle()
    {
        if (!needCreateObstale)
        {
            return;
        }
        if (EnvironmnetControl.Instance == null)
        {
            return;
        }
        if (obstacleParents == null)
        {
            return;
        }
        ObstacleConfigData obstacleConfig = EnvironmnetControl.Instance.GetObstacleConfig(trackType, skilData.IsNeedDebug, index);
        if (obstacleConfig == null)
        {
            return;
        }
        foreach (ObstacleInfo obstacleInfo in obstacleConfig.obstacles)
        {
            // Snowflakes are always kept. Other obstacles survive with chance CurObstaleRatio/10
            // unless needAllshow is set; a ratio of 7 keeps rolls 0 to 6 of Random.Range(0, 10),
            // about 70%.
            if (!obstacleInfo.obstacleName.Equals("snowflake") && !EnvironmnetControl.Instance.needAllshow)
            {
                bool keep = Random.Range(0, 10) < skilData.CurObstaleRatio;
                if (!keep)
                {
                    continue;
                }
            }
            // Snow clearers and rockets are also skipped whenever the environment disallows
            // special items.
            if ((obstacleInfo.obstacleName.Equals("moveSnowClearer") || obstacleInfo.obstacleName.Equals("rocket")) && !EnvironmnetControl.Instance.CanCreateSpecialItem())
            {
                continue;
            }
            GameObject obstacle = TallenorLoad.InstantiateOrCreate(obstacleInfo.obstacleName, obstacleParents, TallenorLoad.TransStayOption.Non);
            obstacle.transform.localPosition = obstacleInfo.pos;
            obstacle.transform.localEulerAngles = obstacleInfo.rotate;
            obstacle.AddComponent<AutoDestoryObstacle>();
            skilData.InitAllCurvedMatrial(obstacle.transform, ref AllRender);
        }
    }

    private void Update()
    {
        skilData.UpdateOffset(ref AllRender);
    }
}
