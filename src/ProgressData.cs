/*
 * Keeps a duplicate-free list of scenes that have earned a finish star. SceneFinishStar returns a
 * copy, so changing the returned list does not change the stored scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class ProgressData
{
    private List<Game.TallenorSceneID> mStarSceneIDs = new List<Game.TallenorSceneID>();
	public int originStar = -1;        //ver 5.3.1

    public ProgressData()
    {
        mStarSceneIDs = new List<Game.TallenorSceneID>();
    }

    public List<Game.TallenorSceneID> SceneFinishStar { get { return new List<Game.TallenorSceneID>(mStarSceneIDs); } }
    public void AddSceneFinishStar(Game.TallenorSceneID pScene)
    {
        if (!mStarSceneIDs.Contains(pScene))
            mStarSceneIDs.Add(pScene);
    }
    public void CleanSceneFinishStar()
    {
        mStarSceneIDs.Clear();
    }
}
