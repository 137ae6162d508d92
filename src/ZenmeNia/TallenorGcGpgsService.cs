using System.Reflection;
using UnityEngine;
using TabTale.Plugins.PSDK;

namespace ZenmeNia
{
	/// <summary>
	/// Game Center / Google Play Games: reports achievements and scores by their SkiLifeGPGS names
	/// and opens the platform screens. The age gate decides whether they may be used at all.
	/// </summary>
	public class TallenorGcGpgsService
	{
		private const string AgeKey = "TallenorAgeGateAge";
		private const int MinAllowedAge = 13;

		private static TallenorGcGpgsService s_Instance;

		public static TallenorGcGpgsService Instance
		{
			get { return s_Instance ?? (s_Instance = new TallenorGcGpgsService()); }
		}

		/// <summary>True once the age gate has recorded an age of 13 or more.</summary>
		public bool IsGcGpgsAllowed
		{
			get { return PlayerPrefs.GetInt(AgeKey, 0) >= MinAllowedAge; }
		}

		/// <summary>At a start with no age saved, the age gate asks for one.</summary>
		public void OpenAgeGateIfNoAge()
		{
			if (PlayerPrefs.GetInt(AgeKey, 0) == 0) {
				TallenorMainController.ShowPopup("AgeGatePopup", TabTale.IModalMaskType.Masked);
			}
		}

		public void SetAgeGateAge(int age, bool picked)
		{
			Debug.Log("AgeGate age " + age + (picked ? " picked" : " skipped"));
			PlayerPrefs.SetInt(AgeKey, age);
		}

		public void SetAchievementProgressByName(string name, float percent)
		{
			PSDKMgr.Instance.GameServices.ReportAchievement(GetId(name), percent);
		}

		public void SetLeaderboardScoreByName(string name, long score)
		{
			PSDKMgr.Instance.GameServices.ReportScore(GetId(name), score);
		}

		public void ShowLeaderboard()
		{
			PSDKMgr.Instance.GameServices.ShowLeaderboard();
		}

		public void ShowAchievements()
		{
			PSDKMgr.Instance.GameServices.ShowAchievements();
		}

		/// <summary>The platform ID that SkiLifeGPGS holds under this name; the name itself if none.</summary>
		private static string GetId(string name)
		{
			FieldInfo field = typeof(SkiLifeGPGS).GetField(name, BindingFlags.Public | BindingFlags.Static);
			return field != null ? (string)field.GetValue(null) : name;
		}
	}
}
