/*
 * Holds the persisted achievement progress as public fields, which GameCenterRecordModel reads and
 * writes under the state name "GameCenterRecord".
 */
using System.Collections.Generic;
using TabTale;

public class GameCenterRecordData : IStateData
{
	public List<string> fashionDesignerAchievementsList = new List<string>();
	public List<string> makeUpAchievementsList = new List<string>();

	//SnowBoard data.
	public bool haveRecordJump1;
	public bool haveRecordJump2;
	public bool haveRecordJump3;
	public int completeHairSalonTime;
	public int drinkChocolateNum;
	public bool triggerDiamods1;
	public bool triggerDiamods2;
	public bool triggerDiamods3;
	public List<string> dataBoysList = new List<string>();
	public int collectDiamonsNum;

	public GameCenterRecordData()
	{

	}

	public string GetStateName()
	{
		return "GameCenterRecord";
	}

	public string ToLogString()
	{
		// Only the size of the first list goes into the log text.
		return "nailFreakAchievementsListCount:" + fashionDesignerAchievementsList.Count;
	}

	/// <summary>
	/// Value fields are copied, but the three lists are assigned by reference. The clone and the
	/// original therefore share them, and an Add on one shows in the other.
	/// </summary>
	public IStateData Clone()
	{
		return new GameCenterRecordData()
		{
			fashionDesignerAchievementsList = this.fashionDesignerAchievementsList,
			makeUpAchievementsList = this.makeUpAchievementsList,

			//SnowBoard data.
			haveRecordJump1 = this.haveRecordJump1,
			haveRecordJump2 = this.haveRecordJump2,
			haveRecordJump3 = this.haveRecordJump3,
			completeHairSalonTime = this.completeHairSalonTime,
			drinkChocolateNum = this.drinkChocolateNum,
			dataBoysList = this.dataBoysList,
			triggerDiamods1 = this.triggerDiamods1,
			triggerDiamods2 = this.triggerDiamods2,
			triggerDiamods3 = this.triggerDiamods3,
			collectDiamonsNum = this.collectDiamonsNum
		};
	}
}
