/*
 * Exposes GameCenterRecordData through properties whose setters write the field and then call
 * Save. Every assignment, including ++ on the counters, is therefore persisted at once. Getters
 * return the stored value, which for the lists is the live list object.
 */
using System.Collections.Generic;
using TabTale;

public class GameCenterRecordModel : StateModel<GameCenterRecordData>
{
	public int CompleteHairSalonTime
	{
		set
		{
			this._data.completeHairSalonTime = value;
			Save();
		}
		get
		{
			return this._data.completeHairSalonTime;
		}
	}

	public int DrinkChocolateNum
	{
		set
		{
			this._data.drinkChocolateNum = value;
			Save();
		}
		get
		{
			return this._data.drinkChocolateNum;
		}
	}

	/// <summary>
	/// Changing the returned list in place does not call Save. Assigning a list, even the same one,
	/// does, and GameCenterData relies on this to persist its Add.
	/// </summary>
	public List<string> FashionDesignerAchievementsList 
	{ 
		get
		{
			return _data.fashionDesignerAchievementsList;
		}
		set
		{
			_data.fashionDesignerAchievementsList = value;
			Save ();
		}
	}
    
	public List<string> MakeUpAchievementsList 
	{ 
		get
		{
			return _data.makeUpAchievementsList;
		}
		set
		{
			_data.makeUpAchievementsList = value;
			Save ();
		}
	}
	public List<string> DataBoysList 
	{ 
		get
		{
			return _data.dataBoysList;
		}
		set
		{
			_data.dataBoysList = value;
			Save ();
		}
	}
	/// <summary>
	/// GameCenterData only ever sets this flag to true, so each jump tier is reported at most once.
	/// </summary>
	public bool HaveRecordJump1
	{
		set
		{
			this._data.haveRecordJump1 = value;
			Save();
		}
		get
		{
			return this._data.haveRecordJump1;
		}
	}
	public bool HaveRecordJump2
	{
		set
		{
			this._data.haveRecordJump2 = value;
			Save();
		}
		get
		{
			return this._data.haveRecordJump2;
		}
	}
	public bool HaveRecordJump3
	{
		set
		{
			this._data.haveRecordJump3 = value;
			Save();
		}
		get
		{
			return this._data.haveRecordJump3;
		}
	}
	public bool TriggerDiamods1
	{
		set
		{
			this._data.triggerDiamods1 = value;
			Save();
		}
		get
		{
			return this._data.triggerDiamods1;
		}
	}
	public bool TriggerDiamods2
	{
		set
		{
			this._data.triggerDiamods2 = value;
			Save();
		}
		get
		{
			return this._data.triggerDiamods2;
		}
	}
	public bool TriggerDiamods3
	{
		set
		{
			this._data.triggerDiamods3 = value;
			Save();
		}
		get
		{
			return this._data.triggerDiamods3;
		}
	}
	public int CollectDiamonsNum
	{
		set
		{
			this._data.collectDiamonsNum = value;
			Save();
		}
		get
		{
			return this._data.collectDiamonsNum;
		}
	}
}
