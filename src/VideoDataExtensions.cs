/*
 * Adds likes that grow with the fourth root of hours since savetime. For example, a factor of 10
 * and 16 hours add 20 to baseLikeNum. A save time that is not in the past adds none.
 */
using UnityEngine;
public static class VideoDataExtensions{
	public static int GetFansNum(this Game.LikesBase likeBase){
		int addLikes = 0;
		System.DateTime time = CCTool.StringConverToDateTime(likeBase.savetime);
		System.DateTime curTime = System.DateTime.Now;
		float hour = 0;
		if(System.DateTime.Compare(time,curTime)<0){
			hour = (float)(curTime.Subtract(time)).TotalHours;
		}
		addLikes = (int)(likeBase.baseFactore * Mathf.Pow(hour,0.25f));
		return likeBase.baseLikeNum + addLikes;
	}
}
