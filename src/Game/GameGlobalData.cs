/*
 * Holds game-wide state on top of TallenorGlobalData: role-to-config ID mapping, default
 * appearance records and starting outfits for four roles, the scene-to-store unlock table, scene
 * lock checks, analytics name strings, coin band strings and rating-flow counters kept in the
 * record model. Init first fetches the role and record state models from TallenorRoot, then fills
 * role mappings, basic role records and dress lists, so any member that reads those models depends
 * on Init having run. Per-role records are created lazily from the basic records and saved through
 * the role state model.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;

namespace Game
{
    /// <summary>
    /// 游戏数据，包括动态和静态数据
    ///     静态数据在一局游戏内保持不变，只有游戏进度改变才会修改
    ///     动态数据包括游戏场景，用户在场景内对场景进行改变的数据
    /// </summary>
    public class GameGlobalData : TallenorGlobalData
    {
        public const float SCREEN_STANDARD_HEIGHT = 768f;
        /// <summary>
        /// Evaluated once when the class's statics initialise, keeping the screen's aspect ratio at
        /// a fixed height of 768. For example, 1920x1080 gives 768*1920/1080 ≈ 1365.3. Later
        /// resolution changes do not update it.
        /// </summary>
        public static float SCREEN_STANDARD_WIDTH = SCREEN_STANDARD_HEIGHT * Screen.width / Screen.height;
        public static SceneEntryFrom m_CurSceneEntryFrom = SceneEntryFrom.From_Other;
        public static SceneProgressType m_CurProgressType = SceneProgressType.Progress_2;
		public static SceneEntryFrom m_SpecialSceneEntryFrom = SceneEntryFrom.None;
		private GameRoleStateModel roleStateModel;
        public GameRecordStateModel recordStateModel;

        /// <summary>
        /// Two roles use config IDs that differ from their enum names, so callers must go through
        /// GetRoleConfigID rather than the enum name.
        /// </summary>
        private Dictionary<GameRoleID, string> m_RoleIDDic; //角色ID。BoardID
        private List<Pair<GameRoleID, string>> m_MainRoleNames;       //主角色保存的姓名
        public List<GameRoleID> LoadedRole = new List<GameRoleID>();
        public Dictionary<GameRoleID, List<string>> RoleDressDic = new Dictionary<GameRoleID, List<string>>();

        public Vector3 RnakCurItemPos;
        public Vector3 CurMapPos;
        public bool showSceneComplete;
        public bool haveShowRateUs;
        public bool isSkipStory;
        public string CurRankType = string.Empty;


        /// <summary>
        /// Built on the first GetSceneStoreID call rather than in Init.
        /// </summary>
        private Dictionary<TallenorSceneID, TallenorStoreID> m_SceneStoreData;  //场景所对应的月历id
        /// <summary>
        /// Keys under which the rate-flow counters are stored in recordStateModel's key-value data.
        /// </summary>
        private string entersceneKey = "EnterSceneAfter3Stars";
        private string completesceneKey = "completeSceneAfter3Stars";

        public bool canRotate = true;
		public int curMapPopupStatus = -1;

		public int CurTimeGetFansNum;
		public int ShowRVCount;

		public bool TriggerChangeClothBouns;
		public bool TriggerChangeEquipBouns;
		public bool TriggerRvBouns;
		/// <summary>
		/// Order matters: the models must be fetched before InitRoleData, which reads
		/// roleStateModel.roleBaiscDB. SetDressData uses Dictionary.Add, so a second run on the
		/// same instance would throw on duplicate role keys.
		/// </summary>
		protected override void Init()
        {
            base.Init();
            roleStateModel = TallenorRoot.GetInstance<GameRoleStateModel>();
            recordStateModel = TallenorRoot.GetInstance<GameRecordStateModel>();
            InitPlayer();
            InitStoreData();
            InitRoleData();
			SetDressData ();

        }

        #region 角色
        /// <summary>
        /// 获取角色配置文件所需的ID，比如coco对应 tallenor
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public string GetRoleConfigID(GameRoleID roleId)
        {
            // A missing role is only logged; the method still returns whatever GetValue yields for
            // the absent key.
            if (!m_RoleIDDic.ContainsKey(roleId))
                Debug.LogErrorFormat("{0}->GetRoleConfigID: role id [{1}] NOT configured! ", this.GetType().Name, roleId);
            return m_RoleIDDic.GetValue(roleId);
        }

        public List<Pair<GameRoleID, string>> MainRoleNames { get { return m_MainRoleNames; } }

        #endregion 角色

        /// <summary>
        /// Six roles get config IDs, but only Tallenor is listed in MainRoleNames.
        /// </summary>
        private void InitPlayer()
        {
            m_RoleIDDic = new Dictionary<GameRoleID, string>();//该字段与配置文件有关
            m_RoleIDDic.Add(GameRoleID.Tallenor, "tallenor");
            m_RoleIDDic.Add(GameRoleID.Ava, "Ava");
            m_RoleIDDic.Add(GameRoleID.Bella, "Bella");
            m_RoleIDDic.Add(GameRoleID.Rose, "Rose");
            m_RoleIDDic.Add(GameRoleID.Report, "Yuri");
            m_RoleIDDic.Add(GameRoleID.Judge, "Guide");

            m_MainRoleNames = new List<Pair<GameRoleID, string>>();
            m_MainRoleNames.Add(new Pair<GameRoleID, string>(GameRoleID.Tallenor, "Tallenor"));
        }

        #region 内购数据
        [Inject]
        public TallenorStoreControl StoreControl { get; set; }

		[Inject]
		public TallenorGlobalRecordModel globalRecordModel{ get; set;}

        private void InitStoreData()
        {
        }

        private void InitSceneStoreData()
        {
            //如果为None则不需进行解锁
            m_SceneStoreData = new Dictionary<TallenorSceneID, TallenorStoreID>();
            // Four scenes need a purchase; any scene not added here falls through to
            // TallenorStoreID.None in GetSceneStoreID.
            m_SceneStoreData.Add(TallenorSceneID.Clinic, TallenorStoreID.Doctor);
            m_SceneStoreData.Add(TallenorSceneID.CoverShoot, TallenorStoreID.CoverShoot);
            m_SceneStoreData.Add(TallenorSceneID.Party, TallenorStoreID.Party);
            m_SceneStoreData.Add(TallenorSceneID.FreeStyleSkiing, TallenorStoreID.SkiRunner);
        }
        /// <summary>
        /// 获取场景对应的月历数据
        /// </summary>
        /// <param name="sceneID"></param>
        /// <returns></returns>
        public TallenorStoreID GetSceneStoreID(TallenorSceneID sceneID)
        {
            // Lazily builds the table on first use, so callers need no setup order.
            if (m_SceneStoreData == null)
                InitSceneStoreData();
            if (m_SceneStoreData.ContainsKey(sceneID))
            {
                return m_SceneStoreData[sceneID];
            }
            return TallenorStoreID.None;
        }
        /// <summary>
        /// 是否已购买
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns></returns>
        public bool IsPurchased(TallenorStoreID storeID)
        {
            // Delegates to the injected StoreControl, so it works only after injection has
            // completed.
            return StoreControl.IsPurchased(storeID);
        }
        /// <summary>
        /// 场景是否加锁
        /// </summary>
        /// <param name="pSceneID"></param>
        /// <returns></returns>
        public bool IsSceneLock(TallenorSceneID pSceneID)
        {
            bool isLock = false;
            switch (pSceneID)
            {
                case TallenorSceneID.Clinic:
                    isLock = !IsPurchased(TallenorStoreID.Doctor);
                    break;
                case TallenorSceneID.CoverShoot:
                    isLock = !IsPurchased(TallenorStoreID.CoverShoot);
                    break;
                case TallenorSceneID.Jump:
                    break;
                case TallenorSceneID.FreeStyleSkiing:
                    isLock = !IsPurchased(TallenorStoreID.SkiRunner);
					// An unpurchased ski runner stays locked only while stars are short. For
					// example, currentStar 2 and maxStar 3 gives locked, while 3 of 3 gives
					// unlocked.
					if (isLock) {
						isLock = recordStateModel.currentStar < recordStateModel.maxStar;
                    } else 
					{						
						// Side effect: once the item is bought, each lock check writes 3/3 into
						// the record model, so star-based bars read a full 100%.
						recordStateModel.currentStar = 3;
						recordStateModel.maxStar = 3;
					}
                    // At FlowStep 0 the scene is always unlocked, overriding both the purchase and
                    // the star result.
                    if (recordStateModel.FlowStep == 0)
                    {
                        isLock = false;
                    }
                    break;
                case TallenorSceneID.Party:
                    isLock = !IsPurchased(TallenorStoreID.Party);
                    break;
            }
            return isLock;
        }

        #endregion 内购数据

        #region 特效

        /// <summary>
        /// Also clears the dress model's temporary unlock flags and the shared button state after
        /// the base cleanup.
        /// </summary>
        public override void ClearRvRelease()
        {
            base.ClearRvRelease();
            TallenorRoot.GetInstance<TallenorDressStateModel>().ClearTempUnlockFlags();
            ButtonStateData.Instance.Clear();
        }
        #endregion 特效end
        #region Flurry

        /// <summary>
        /// 统一所有Flurry事件名称
        /// </summary>
        /// <param name="sceneID"></param>
        /// <returns></returns>
        public static string GetFlurrySceneName(TallenorSceneID sceneID)
        {
            // Scenes without a case, such as None, return an empty string, so GetSceneStateName
            // then yields just "_locked" or "_unlocked".
            string name = string.Empty;
            switch (sceneID)
            {
                case TallenorSceneID.CoverPage:
                    name = "Cover Page";
                    break;
                case TallenorSceneID.Map:
                    name = "Map";
                    break;
                case TallenorSceneID.Clinic:
                    name = "Doctor";
                    break;
                case TallenorSceneID.HairSalon:
                    name = "Hair Salon";
                    break;
                case TallenorSceneID.MakeUp:
                    name = "MU";
                    break;
                case TallenorSceneID.DressUp:
                    name = "DU Shop";
                    break;
                case TallenorSceneID.CoverShoot:
                    name = "Cover Shoot";
                    break;
                case TallenorSceneID.Spa:
                    name = "Spa";
                    break;
                case TallenorSceneID.Shaping:
                    name = "Customization";
                    break;
                case TallenorSceneID.SkiEquipment:
                    name = "Ski Shop";
                    break;
                case TallenorSceneID.Jump:
                    name = "Ski Jump";
                    break;
                case TallenorSceneID.FreeStyleSkiing:
                    name = "Ski Runner";
                    break;
                case TallenorSceneID.Restaurant:
                    name = "Cafeteria";
                    break;
                case TallenorSceneID.Party:
                    name = "Party";
                    break;
                case TallenorSceneID.JumpVideo:
                    name = "Video";
                    break;
            }
            return name;
        }

        public bool IsFlurrySceneLocked(TallenorSceneID sceneID)
        {
            // Same call as IsSceneLock, so for FreeStyleSkiing it can also overwrite the star
            // counts.
            return IsSceneLock(sceneID);
        }

        public string GetFromOtherValue()
        {
            // BackToSceneID and CurSceneID come from the base class.
            return GetSceneNameLock(BackToSceneID, CurSceneID, IsFlurrySceneLocked(CurSceneID));
        }


        public static string GetSceneNameLock(TallenorSceneID backSceneID, TallenorSceneID curSceneID, bool isLock)
        {
            var buttonName = GetFlurrySceneName(curSceneID) + (isLock ? "_locked" : "_unlocked");
            // Prefixes the previous scene only when it is set and differs from the current scene.
            // For example, back Map, current Party, locked gives "Map_Party_locked". Back None or
            // back Party gives "Party_locked".
            if (backSceneID != TallenorSceneID.None && backSceneID != curSceneID)
                buttonName = GetFlurrySceneName(backSceneID) + "_" + buttonName;
            return buttonName;
        }

        public static string GetSceneStateName(TallenorSceneID ID, bool isLock)
        {
            return GetFlurrySceneName(ID) + (isLock ? "_locked" : "_unlocked");
        }
        #endregion Flurry

        #region AdEXT
        public static string GetCoinsBallance(int coins)
        {
            // Groups coins into 50-wide bands up to 500 bands, which is 25000 coins.
            int bandSize = 50;
            int bandCount = 500;
            if (coins <= bandSize)
                return string.Format("0_{0}", bandSize);
            int bandLimit = bandSize * bandCount;
            if (coins > bandLimit)
                return string.Format("{0}+", bandLimit);
            // The decrement makes each band's upper bound inclusive. 100 becomes 99, bandStart 50,
            // giving "51_100". 101 becomes 100, giving "101_150". 25000 gives "24951_25000", and
            // 25001 gives "25000+".
            --coins;
            int bandStart = coins / bandSize * bandSize;
            return string.Format("{0}_{1}", bandStart + 1, bandStart + bandSize);
        }

        public string GetCurCoinBallance()
        {
            return "0";
        }
        #endregion

        #region 角色方法扩展
        public bool IsDebugMode
        {
            get
            {
                return true;
            }
        }

        public GameRoleID GetRoleId()
        {
            // Always Tallenor, so curRoleInfos always resolves the Tallenor record.
            return GameRoleID.Tallenor;
        }


        public GameRoleDB curRoleInfos
        {
            get
            {
                return roleInfos(GetRoleId());
            }
        }

        /// <summary>
        /// Returns the saved record for the role. If none exists yet, it creates one by copying the
        /// role's basic record, appends it to roleDB and saves. The role must have a basic record,
        /// because SetRoleDB reads its fields.
        /// </summary>
        public GameRoleDB roleInfos(GameRoleID pGameRoleID)
        {
            GameRoleDB info = roleStateModel.roleDB.Find(delegate (GameRoleDB role)
            {
                return role.roleID == pGameRoleID;
            });
            if (info == null)
            {
                info = new GameRoleDB();
                GameRoleDB basicInfo = roleStateModel.roleBaiscDB.Find(delegate (GameRoleDB role)
                {
                    return role.roleID == pGameRoleID;
                });
                // SetRoleDB returns the same object it filled, so the returned info is the entry
                // that was just added.
                roleStateModel.roleDB.Add(SetRoleDB(info, basicInfo));
                SaveRoleInfos();
            }
            return info;
        }

        /// <summary>
        /// Returns the basic record. With isCreate it also resets the role's saved record to the
        /// basic values: the existing object is reused, moved to the end of roleDB and overwritten.
        /// Unlike roleInfos, it does not call SaveRoleInfos.
        /// </summary>
        public GameRoleDB roleBasicInfos(GameRoleID pGameRoleID, bool isCreate = false)
        {
            GameRoleDB info = roleStateModel.roleBaiscDB.Find(delegate (GameRoleDB role)
            {
                return role.roleID == pGameRoleID;
            });
            //修改玩家信息时用，每次修改后就重新载入人物头像
            if (isCreate)
            {
                GameRoleDB oldInfo = roleStateModel.roleDB.Find(delegate (GameRoleDB role)
                {
                    return role.roleID == pGameRoleID;
                });
                if (oldInfo != null)
                {
                    roleStateModel.roleDB.Remove(oldInfo);
                }
                else
                {
                    oldInfo = new GameRoleDB();
                }
                roleStateModel.roleDB.Add(SetRoleDB(oldInfo, info));
            }
            return info;
        }

        /// <summary>
        /// Copies appearance fields from newRoleDB into oldRoleDB and returns oldRoleDB. headsize
        /// is set to 0 rather than copied.
        /// </summary>
        private GameRoleDB SetRoleDB(GameRoleDB oldRoleDB, GameRoleDB newRoleDB)
        {
            oldRoleDB.roleID = newRoleDB.roleID;
            oldRoleDB.name = newRoleDB.name;
            oldRoleDB.eyeball = newRoleDB.eyeball;
            oldRoleDB.eyebrow = newRoleDB.eyebrow;
            oldRoleDB.skincolor = newRoleDB.skincolor;
            oldRoleDB.facesize = newRoleDB.facesize;
            oldRoleDB.eyesize = newRoleDB.eyesize;
            oldRoleDB.nosesie = newRoleDB.nosesie;
            oldRoleDB.mouthsize = newRoleDB.mouthsize;
            oldRoleDB.headsize = 0;
            oldRoleDB.hairColorIndex = newRoleDB.hairColorIndex;
            return oldRoleDB;
        }

        public void SaveRoleInfos()
        {
            roleStateModel.PublicSave();
        }

        #endregion

        #region Role Creat

        #region 初始化角色

        /// <summary>
        /// 初始化角色
        /// </summary>
        private void InitRoleData()
        {
            // Seeds the basic records only when the list is empty, so basic records already held
            // by the model are left as they are.
            if (roleStateModel.roleBaiscDB.Count > 0)
            {
                return;
            }
            GameRoleDB roleBaiscDB = new GameRoleDB();
            roleBaiscDB.roleID = GameRoleID.Tallenor;
            roleBaiscDB.name = "Tallenor";
            roleBaiscDB.eyeball = 1;
            roleBaiscDB.eyebrow = 0;
            roleBaiscDB.skincolor = 1;
            roleBaiscDB.facesize = 1;
            roleBaiscDB.eyesize = 0;
            roleBaiscDB.nosesie = 2;
            roleBaiscDB.mouthsize = 4;
            roleBaiscDB.headsize = 0;
            roleBaiscDB.hairColorIndex = 1;
            roleStateModel.roleBaiscDB.Add(roleBaiscDB);

            roleBaiscDB = new GameRoleDB();
            roleBaiscDB.roleID = GameRoleID.Ava;
            roleBaiscDB.name = "Ava";
            roleBaiscDB.eyeball = 10;
            roleBaiscDB.eyebrow = 0;
            roleBaiscDB.skincolor = 5;
            roleBaiscDB.facesize = 4;
            roleBaiscDB.eyesize = 0;
            roleBaiscDB.nosesie = 2;
            roleBaiscDB.mouthsize = 4;
            roleBaiscDB.hairColorIndex = 20;
            roleStateModel.roleBaiscDB.Add(roleBaiscDB);

            roleBaiscDB = new GameRoleDB();
            roleBaiscDB.roleID = GameRoleID.Bella;
            roleBaiscDB.name = "Bella";
            roleBaiscDB.eyeball = 7;
            roleBaiscDB.eyebrow = 9;
            roleBaiscDB.skincolor = 0;
            roleBaiscDB.facesize = 2;
            roleBaiscDB.eyesize = 5;
            roleBaiscDB.nosesie = 0;
            roleBaiscDB.mouthsize = 2;
            roleBaiscDB.hairColorIndex = 21;
            roleStateModel.roleBaiscDB.Add(roleBaiscDB);

            roleBaiscDB = new GameRoleDB();
            roleBaiscDB.roleID = GameRoleID.Rose;
            roleBaiscDB.name = "Rose";
            roleBaiscDB.eyeball = 6;
            roleBaiscDB.eyebrow = 7;
            roleBaiscDB.skincolor = 3;
            roleBaiscDB.facesize = 0;
            roleBaiscDB.eyesize = 2;
            roleBaiscDB.nosesie = 5;
            roleBaiscDB.mouthsize = 5;
            roleBaiscDB.hairColorIndex = 2;
            roleStateModel.roleBaiscDB.Add(roleBaiscDB);
        }

		private void SetDressData()
		{
			// Each role's starting outfit lists one top, hair, bottom and shoes item ID, in that
			// order.
			List<string> dressList = new List<string>(){"top_002_001", "hair_002_001","bottom_004_001","shoes_003_001"};
			RoleDressDic.Add (GameRoleID.Tallenor, dressList);
			dressList = new List<string>(){"top_003_001", "hair_003_001","bottom_003_001","shoes_008_001"};
			RoleDressDic.Add (GameRoleID.Ava, dressList);
			dressList = new List<string>(){"top_005_001", "hair_005_001","bottom_002_001","shoes_002_001"};
			RoleDressDic.Add (GameRoleID.Bella, dressList);
			dressList = new List<string>(){"top_013_001", "hair_010_001","bottom_009_001","shoes_005_001"};
			RoleDressDic.Add (GameRoleID.Rose, dressList);
		}
        #endregion

        #endregion

        #region RateSystem

        public bool FirstTimeFlowFinished
        {
            get
            {
				// True only after FlowStep passes 3; steps 0 through 3 count as unfinished.
				if(recordStateModel.FlowStep>3)
				{
					return true;
				}
                return false;
            }
        }

        public int EnterSceneAfter3Stars
        {
            get
            {
                // Read and written through recordStateModel under entersceneKey, so the value
                // lives in the record model rather than in this object.
                return recordStateModel.GetInt(entersceneKey);
            }
            set
            {
                recordStateModel.SetData(entersceneKey, value);
            }
        }

        public int CompleteSceneAfter3Stars
        {
            get
            {
                return recordStateModel.GetInt(completesceneKey);
            }
            set
            {
                recordStateModel.SetData(completesceneKey, value);
            }
        }

        /// <summary>
        /// Ordinals 1 to 5 set CurTimeGetFansNum. Any other value leaves the previous amount in
        /// place, and that amount is added to CharacterFans again. For example, a call with 6 after
        /// a call with 5 adds 1500 once more.
        /// </summary>
        public void SetContestScore(int times)
        {
            //times为第几次成功举办ski contest
            switch (times)
            {
                case 1:
                    CurTimeGetFansNum = 337;
                    break;
                case 2:
                    CurTimeGetFansNum = 712;
                    break;
                case 3:
                    CurTimeGetFansNum = 970;
                    break;
                case 4:
                    CurTimeGetFansNum = 1250;
                    break;
                case 5:
                    CurTimeGetFansNum = 1500;
                    break;
                default:
                    break;
            }
            recordStateModel.CharacterFans += CurTimeGetFansNum;
        }
		#endregion


    }
}
