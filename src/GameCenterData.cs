/*
 * Turns game progress into platform achievement unlocks and leaderboard scores, and uses
 * GameCenterRecordModel to remember what was already counted. Access goes through a lazily created
 * singleton whose constructor fetches the model from TallenorRoot. Three patterns occur. In the
 * first, a list of unique ids unlocks a tier when its size hits an exact count. In the second, a
 * counter is incremented by one and its exact value unlocks a tier. In the third, a single value
 * is checked against thresholds, guarded by persisted flags. Each unlock is sent by name to
 * TallenorGcGpgsService as 100 progress.
 */
using ZenmeNia;

public class GameCenterData
{
	//Achievements_ids
	public const string ACHIEVEMENT_TOPJUMPER_1 = "achievement_topjumper_1";
	public const string ACHIEVEMENT_TOPJUMPER_2 = "achievement_topjumper_2";
	public const string ACHIEVEMENT_TOPJUMPER_3 = "achievement_topjumper_3";

	public const string ACHIEVEMENT_HAIR_MASTER_I = "achievement_hair_master_i";
	public const string ACHIEVEMENT_HAIR_MASTER_II = "achievement_hair_master_ii";
	public const string ACHIEVEMENT_HAIR_MASTER_III = "achievement_hair_master_iii";

	public const string ACHIEVEMENT_FASHIONISTA_I = "achievement_fashionista_i";
	public const string ACHIEVEMENT_FASHIONISTA_II = "achievement_fashionista_ii";
	public const string ACHIEVEMENT_FASHIONISTA_III = "achievement_fashionista_iii";

	public const string ACHIEVEMENT_MAKEOVERMAGICIAN_I = "achievement_makeovermagician_i";
	public const string ACHIEVEMENT_MAKEOVERMAGICIAN_II = "achievement_makeovermagician_ii";
	public const string ACHIEVEMENT_MAKEOVERMAGICIAN_III = "achievement_makeovermagician_iii";

	public const string ACHIEVEMENT_HOTCHOCOLATE1 = "achievement_hotchocolate1";
	public const string ACHIEVEMENT_HOTCHOCOLATE2 = "achievement_hotchocolate2";
	public const string ACHIEVEMENT_HOTCHOCOLATE3 = "achievement_hotchocolate3";

	public const string ACHIEVEMENT_DATE1 = "achievement_date1";
	public const string ACHIEVEMENT_DATE2 = "achievement_date2";
	public const string ACHIEVEMENT_DATE3 = "achievement_date3";

	public const string ACHIEVEMENT_TOPGLIDER1 = "achievement_topglider1";
	public const string ACHIEVEMENT_TOPGLIDER2 = "achievement_topglider2";
	public const string ACHIEVEMENT_TOPGLIDER3 = "achievement_topglider3";

	public const string ACHIEVEMENT_PERSISTENTGLIDER1 = "achievement_persistentglider1";
	public const string ACHIEVEMENT_PERSISTENTGLIDER2 = "achievement_persistentglider2";
	public const string ACHIEVEMENT_PERSISTENTGLIDER3 = "achievement_persistentglider3";


	//LeaderBoard ID
	public const string LEADERBOARD_TOP_SKIERS = "leaderboard_top_skiers";

	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static GameCenterData _instance;

	/// <summary>
	/// Persisted progress whose property setters save.
	/// </summary>
	private GameCenterRecordModel centerRecordModel;

	private Game.GameRecordStateModel recordStateModel;
		
	/// <summary>
	/// The model is fetched once here and reused by every method.
	/// </summary>
	private GameCenterData()
	{
		centerRecordModel = TallenorRoot.GetInstance<GameCenterRecordModel>(null);
		recordStateModel = TallenorRoot.GetInstance<Game.GameRecordStateModel>(null);
	}
		
	public static GameCenterData Instance
	{
		get
		{
			if(_instance == null)
				_instance = new GameCenterData();
			return _instance;
		}
	}
	/// <summary>
	/// Tiers fire at exactly 10, 50 and 150 distinct ids. Duplicates return before anything
	/// changes, so each threshold is crossed once: the tenth new id unlocks tier I, and the
	/// eleventh unlocks nothing.
	/// </summary>
	public void SetFashionDesignerAchievements(string itemId)
	{
		if (this.centerRecordModel.FashionDesignerAchievementsList.Contains(itemId)) 
		{
			return;
		}
		this.centerRecordModel.FashionDesignerAchievementsList.Add (itemId);
		// Assigning the list to itself goes through the model's setter, which calls Save. The Add
		// on the returned list does not save by itself.
		this.centerRecordModel.FashionDesignerAchievementsList = this.centerRecordModel.FashionDesignerAchievementsList;
		string achievementsString = string.Empty;
		switch (this.centerRecordModel.FashionDesignerAchievementsList.Count) 
		{
		case 10:
			achievementsString = GameCenterData.ACHIEVEMENT_FASHIONISTA_I;
			break;
		case 50:
			achievementsString = GameCenterData.ACHIEVEMENT_FASHIONISTA_II;
			break;
		case 150:
			achievementsString = GameCenterData.ACHIEVEMENT_FASHIONISTA_III;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Same scheme as SetFashionDesignerAchievements, with thresholds 10, 30 and 80.
	/// </summary>
	public void SetMakeUpAchievements(string itemId)
	{
		if (this.centerRecordModel.MakeUpAchievementsList.Contains(itemId)) 
		{
			return;
		}
		this.centerRecordModel.MakeUpAchievementsList.Add (itemId);
		// Self-assignment persists the Add through the setter.
		this.centerRecordModel.MakeUpAchievementsList = this.centerRecordModel.MakeUpAchievementsList;
		string achievementsString = string.Empty;
		switch (this.centerRecordModel.MakeUpAchievementsList.Count) 
		{
		case 10:
			achievementsString = GameCenterData.ACHIEVEMENT_MAKEOVERMAGICIAN_I;
			break;
		case 30:
			achievementsString = GameCenterData.ACHIEVEMENT_MAKEOVERMAGICIAN_II;
			break;
		case 80:
			achievementsString = GameCenterData.ACHIEVEMENT_MAKEOVERMAGICIAN_III;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Only the highest tier the distance reaches is checked. A first jump of 230 unlocks tier 3
	/// but not tiers 1 or 2, which need later jumps in 75 to 149 or 150 to 224. Distances under 75
	/// do nothing.
	/// </summary>
	public void SetTopJumpAhievements(int jumpDistance)
	{		
		if(jumpDistance<0)
		{
			return;
		}
		string achievementsString = string.Empty;
		if(jumpDistance>=225)
		{
			if (!this.centerRecordModel.HaveRecordJump3) 
			{
				// The flag is stored before reporting, so this method never sends the same tier
				// twice.
				this.centerRecordModel.HaveRecordJump3 = true;
				achievementsString = GameCenterData.ACHIEVEMENT_TOPJUMPER_3;
			}
		}
		else if(jumpDistance>=150)
		{
			if (!this.centerRecordModel.HaveRecordJump2) 
			{
				this.centerRecordModel.HaveRecordJump2 = true;
				achievementsString = GameCenterData.ACHIEVEMENT_TOPJUMPER_2;
			}
		}
		else if(jumpDistance>=75)
		{
			if (!this.centerRecordModel.HaveRecordJump1) 
			{
				this.centerRecordModel.HaveRecordJump1 = true;
				achievementsString = GameCenterData.ACHIEVEMENT_TOPJUMPER_1;
			}
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);			
		}
	}

	/// <summary>
	/// The ++ reads, adds and writes through the property, so the new count is saved. Tiers fire at
	/// exactly 2, 8 and 16 completions.
	/// </summary>
	public void AddHairSalonCompleteTimes()
	{
		this.centerRecordModel.CompleteHairSalonTime++;
		string achievementsString = string.Empty;
		switch (this.centerRecordModel.CompleteHairSalonTime) 
		{
		case 2:
			achievementsString = GameCenterData.ACHIEVEMENT_HAIR_MASTER_I;
			break;
		case 8:
			achievementsString = GameCenterData.ACHIEVEMENT_HAIR_MASTER_II;
			break;
		case 16:
			achievementsString = GameCenterData.ACHIEVEMENT_HAIR_MASTER_III;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Same counter scheme, with tiers at 2, 5 and 25.
	/// </summary>
	public void AddDrinkChocolateTimes()
	{
		this.centerRecordModel.DrinkChocolateNum ++;
		string achievementsString = string.Empty;
		switch (this.centerRecordModel.DrinkChocolateNum) 
		{
		case 2:
			achievementsString = GameCenterData.ACHIEVEMENT_HOTCHOCOLATE1;
			break;
		case 5:
			achievementsString = GameCenterData.ACHIEVEMENT_HOTCHOCOLATE2;
			break;
		case 25:
			achievementsString = GameCenterData.ACHIEVEMENT_HOTCHOCOLATE3;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Same tier scheme as SetTopJumpAhievements, with 10, 25 and 100 diamonds in a single call. A
	/// value of 30 unlocks only the middle tier.
	/// </summary>
	public void SetCollectDiamondsAhievements(int diamondsNum)
	{
		if(diamondsNum<0)
		{
			return;
		}
		string achievementsString = string.Empty;
		if(diamondsNum>=100)
		{
			if (!this.centerRecordModel.TriggerDiamods3) 
			{
				this.centerRecordModel.TriggerDiamods3 = true;
				achievementsString = GameCenterData.ACHIEVEMENT_TOPGLIDER3;
			}
		}
		else if(diamondsNum>=25)
		{
			if (!this.centerRecordModel.TriggerDiamods2) 
			{
				this.centerRecordModel.TriggerDiamods2 = true;
				achievementsString = GameCenterData.ACHIEVEMENT_TOPGLIDER2;
			}
		}
		else if(diamondsNum>=10)
		{
			if (!this.centerRecordModel.TriggerDiamods1) {
				this.centerRecordModel.TriggerDiamods1 = true;
				achievementsString = GameCenterData.ACHIEVEMENT_TOPGLIDER1;
			}
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Counts distinct names, with tiers at 2, 5 and 10. Repeated names return early.
	/// </summary>
	public void SetDataBoysAchievements(string boyName)
	{
		if (this.centerRecordModel.DataBoysList.Contains(boyName)) 
		{
			return;
		}
		this.centerRecordModel.DataBoysList.Add (boyName);
		// Self-assignment persists the Add through the setter.
		this.centerRecordModel.DataBoysList = this.centerRecordModel.DataBoysList;
		string achievementsString = string.Empty;
		switch (this.centerRecordModel.DataBoysList.Count) 
		{
		case 2:
			achievementsString = GameCenterData.ACHIEVEMENT_DATE1;
			break;
		case 5:
			achievementsString = GameCenterData.ACHIEVEMENT_DATE2;
			break;
		case 10:
			achievementsString = GameCenterData.ACHIEVEMENT_DATE3;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Running total that grows by one per call, with tiers at exactly 100, 250 and 1000.
	/// </summary>
	public void AddCollectDiamondsNum()
	{
		this.centerRecordModel.CollectDiamonsNum++;
		string achievementsString = string.Empty;
		switch (this.centerRecordModel.CollectDiamonsNum) 
		{
		case 100:
			achievementsString = GameCenterData.ACHIEVEMENT_PERSISTENTGLIDER1;
			break;
		case 250:
			achievementsString = GameCenterData.ACHIEVEMENT_PERSISTENTGLIDER2;
			break;
		case 1000:
			achievementsString = GameCenterData.ACHIEVEMENT_PERSISTENTGLIDER3;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (achievementsString)) 
		{
			UnityEngine.Debug.LogError ("Achievement " + achievementsString);
			TallenorGcGpgsService.Instance.SetAchievementProgressByName (achievementsString, 100);
		}
	}

	/// <summary>
	/// Submits the raw value on every call; no best score is kept here.
	/// </summary>
	public void SendLeaderBoard(int value)
	{
		TallenorGcGpgsService.Instance.SetLeaderboardScoreByName (GameCenterData.LEADERBOARD_TOP_SKIERS, value);
	}
}
