/*
 * Specializes a race part so that, until the guide sequence is over, it lays out a guide obstacle
 * set chosen by the current guide number instead of the normal obstacles.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;


public class FirstTrackControl : RacePartControl {

	[SerializeField]
	private TextAsset[] guideConfig;

    protected override void CreateObstacle()
    {
        
        if (!skilData.GuideObstaleOver)
        {
	        // Marks this run's guide as not yet done before building it.
	        skilData.thisTimeGuideOver = false;
            CreateGuide(skilData.GuideNum);
        }else
        {
            base.CreateObstacle();
        }

    }

	public override string GetTrackName(){
		return "FristTrack";
	}

    void CreateGuide(int index)
    {
        // A guide number past the configured guides builds nothing.
        if (index >= guideConfig.Length)
        {
            return;
        }

		ObstacleConfigData tempData = ObstacleConfigData.JsonToData(guideConfig[index].text);
		ObstacleInfo[] _tempList = tempData.obstacles;

		foreach (var item in _tempList) {
			GameObject temp = TallenorLoad.InstantiateOrCreate (item.obstacleName, obstacleParents);
			temp.transform.localPosition = item.pos;
			temp.transform.localEulerAngles = item.rotate;
			skilData.InitAllCurvedMatrial (temp.transform, ref AllRender);
		}  
    }
}
