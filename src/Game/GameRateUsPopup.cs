/*
 * Runs the rate-us popup and reports its outcomes to the rating service, cast in Start to the
 * concrete RateUsService. Closing, including through "Later", reports Close with the current ask
 * flag. "RateNow" reports Rate without closing. "AskMe" toggles the flag, whose setter also shows
 * the check mark. The classes below are plain data holders for a recorded video: characters,
 * scene, likes and ranks.
 */
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;


namespace Game 
{
	public class GameRateUsPopup : TallenorGenericPopupBase 
	{
		[Inject]
		public IRateUsService rateUsService { get;set;}
		[Inject]
		public GameGlobalData gameGlobalData{ get; set;}
		[Inject]
		public TallenorGlobalRecordModel GlobalRecordModel { get; set;}

		[SerializeField]
		private GameObject m_AskTrue;

		private string closeClickName = "Close";

		private bool mAskStatus = false;
		private RateUsService mRateUsService;


		protected override void Start()
		{
			// Goes through the property so the check mark matches the initial false state before
			// base.Start.
			askStatus = mAskStatus;
			// A direct cast, so an injected service of another type throws InvalidCastException
			// here.
			mRateUsService = (RateUsService)rateUsService;

			base.Start ();
		}

		protected override void CloseBtnClick() 
		{
			mRateUsService.DialogResultEvent(RateUsDialogResult.Close, mAskStatus);
			base.CloseBtnClick();
		}

		protected override void OnButtonClickWithButtonName(string buttonName)
		{
			base.OnButtonClickWithButtonName (buttonName);

			switch(buttonName)
			{
				case "Later":
					closeClickName = "Later";
					CloseBtnClick();
					break;

				case "RateNow":
					mRateUsService.DialogResultEvent(RateUsDialogResult.Rate, true);
					break;

				case "AskMe":
					// Flips the flag and the check mark together through the setter.
					askStatus = !mAskStatus;
					break;
			}
		}

		bool askStatus
		{
			get
			{
				return mAskStatus;
			}
			set
			{
				mAskStatus = value;
				m_AskTrue.SetActive(value);
			}
		}
	}

	public class GameVideoData {

		public GameCharacterVideoData m_CurCharacterData;

		public GameCharacterVideoData m_BattlerCharacterData;

		public GameSceneVideoData m_CurSceneData;

		public LikesBase likeBase;

		public string m_BattlerName;

		public int m_BattlerRankIndex;

		public int m_PlayerRankIndex;

		public string m_BattlerAvatarPath;

		public string m_PlayerAvatarPath;

		public bool m_NewVideo = true;

		public string m_VideoImagePath = string.Empty;

		/// <summary>
		/// Crew indexes start at -1 until assigned.
		/// </summary>
		public int m_PlayerCrewIndex = -1;

		public int m_BattlerCrewIndex = -1;

	}

	public class GameCharacterVideoData {

		public List<string> m_CurPlayerDressData;

		public List <GameCharacterMakeupData> m_CurPlayerMakeupData;

		public GameRoleDB m_CurRoleData;

	}

	public class GameSceneVideoData {

		public string [] m_CurDanceStageData;

		public List <GameSceneEffectData> m_CurPlayerEffectData;

		public string m_BattlerMusicName;

		public bool m_havePickedSong;
	}

	public class GameSceneEffectData {

		public int m_Time;

		public int m_Index;
	}

	public class GameCharacterMakeupData
	{
		public TallenorMakeupCategory m_CurMakeupCategory;
		
		public int m_Index;

		public GameCharacterMakeupData(){
		}

		public GameCharacterMakeupData(TallenorMakeupCategory pCategory, int pIndex){
			m_CurMakeupCategory = pCategory;
			m_Index = pIndex;
		}
		
	}
	
	/// <summary>
	/// GetFansNum in VideoDataExtensions reads all three fields. savetime must be in the format
	/// CCTool.StringConverToDateTime parses.
	/// </summary>
	public class LikesBase{
		public int baseLikeNum;
		public int baseFactore;
		public string savetime;
		public LikesBase(){
		}
		public LikesBase(int likenum , int factore, string time){
			this.baseLikeNum = likenum;
			this.baseFactore = factore;
			this.savetime = time;
		}
	}
}
