/*
 * Coordinates a jump round: it equips the role and places it on a chosen hill, forwards player
 * inputs to the role, commits a result when the role lands, and advances the role through hill
 * trigger areas. It also switches between live play and replay of the recorded run. Results and
 * run records go to GLDControl.JumpUnit. The mode field gates which signal handlers act and is
 * broadcast on each switch. Pausing is reference counted and applied through Time.timeScale.
 */
using UnityEngine;

namespace Game.Jump
{
    public class JumpControl : JumpControlBase
    {
		private JumpSceneManager _sceneManager;

        [SerializeField]
        private JumpRole _currRole;
		private HillTriggerAreaType _currHillAreaType;
		[SerializeField]
		private JumpWind _wind;

		[SerializeField]
		private JumpInteraction _interaction;
		[SerializeField]
		private Transform _npcGroupTrans;

		[SerializeField]
		private JumpPreloadAudio _preloadAudio;

		private GamePlayMode _gamePlayMode;
		/// <summary>
		/// Number of outstanding pause requests; Time.timeScale is set to 0 while it is positive.
		/// </summary>
		private int _gamePlayPauseCounter;
		private bool _isAleradyRestarted;

		/// <summary>
		/// Furthest hill area entered in this run; areas are only taken in increasing enum order.
		/// </summary>
		private HillTriggerAreaType _currEnteredHillAreaType;

		[SerializeField]
		[Header("Replay")]
		private JumpReplayRole _replayRole;
		[SerializeField]
		private JumpRoleRecorder _roleRecorder;

		[SerializeField]
		[Header("Play")]
		private float _takeOffAccelation = 100f;
		[SerializeField]
		private float _takeOffDuration = 0.3f;
		[SerializeField]
		private Vector3 _takeOffFallAcceleration = new Vector3(0f, -5f, -3f);
		[SerializeField]
		private Vector3 _flyFallAcceleration = new Vector3(0f, -10f, -6f);

		protected override void AddListeners()
		{
			base.AddListeners();

			PauseGamePlaySignal.AddListener(OnPauseGamePlay);

			RoleStatusChangeSignal.AddListener(OnRoleStatusChange);

			RoleEnterTriggerSignal.AddListener(OnRoleEnterTrigger);
		}

		protected override void RemoveListeners()
		{
			PauseGamePlaySignal.RemoveListener(OnPauseGamePlay);

			RoleStatusChangeSignal.RemoveListener(OnRoleStatusChange);

			RoleEnterTriggerSignal.RemoveListener(OnRoleEnterTrigger);

			base.RemoveListeners();
		}

		/// <summary>
		/// Role setup comes before recording setup, which hands the role to the recorder; all
		/// stored results are then cleared.
		/// </summary>
		public override void Init()
		{
			base.Init();

			InitRole();

			InitRecord();

			ResetAllResults();
		}

		[Inject]
		public RoleStatusChangeSignal RoleStatusChangeSignal { get; set; }

		[Inject]
		public RoleEnterTriggerSignal RoleEnterTriggerSignal { get; set; }

		[Inject]
		public GameRecordStateModel RecordStateModel { get; set; }

		public JumpRole CurrRole { get { return _currRole; } }

		private void InitRole()
		{
			// The role entity is copied only when the scene manager is a JumpSceneManager;
			// otherwise the serialized role keeps whatever entity it already has.
			_sceneManager = SceneModuleBase.SceneManager as JumpSceneManager;
			if (_sceneManager != null) {
				_currRole.RoleEntity = _sceneManager.CurRole;
			}

            var commonHolder = _currRole.RoleEntity.Dress.DressHolder.GetSceneHolder("common");
            var skiHolders = commonHolder.GetItemHolders("skis");
            int skiIndex = RecordStateModel.SkiDressIndex;
            // An out-of-range saved ski index falls back to the first ski; for example, index 3
            // with two skis uses index 0.
            if (skiIndex < 0 || skiIndex >= skiHolders.Count) { skiIndex = 0; }
            InitRoleEquipments(_currRole, skiHolders[skiIndex].id);
		}

		private void OnRoleStatusChange(RoleStatus roleStatus, bool dummy)
		{
			// Only GamePlay mode reacts, and signals flagged dummy are ignored; a landing commits
			// the jump result.
			switch (_gamePlayMode) {
			case GamePlayMode.GamePlay:
				if (dummy) {
					break;
				}

				switch (roleStatus) {
				case RoleStatus.Landing:
					PlayLand();
					break;
				}
				break;
			}
		}

		private void OnRoleEnterTrigger(Collider other, bool dummy)
		{
			HillTriggerAreaType areaType;

			switch (_gamePlayMode) {
			case GamePlayMode.GamePlay:
				if (dummy) {
					break;
				}

				// Colliders that are not one of the current hill's areas map to None and are
				// ignored.
				areaType = CurrHill.GetHillAreaType(other);
				if (areaType != HillTriggerAreaType.None) {
					PlayEnterHillArea(areaType);
				}
				break;
			}
		}

		public JumpWind Wind { get { return _wind; } }

		public void ShowPausePopup()
		{
			_interaction.ShowPausePopup();
		}

		public JumpPreloadAudio PreloadAudio { get { return _preloadAudio; } }

		[Inject]
		public GamePlayModeChangeSignal GamePlayModeChangeSignal { get; set; }
		[Inject]
		public PauseGamePlaySignal PauseGamePlaySignal { get; set; }
        [Inject]
        public Game.FTUE.FTUEControl FTUEControl { get; set; }

		public bool IsAleradyRestarted { get { return _isAleradyRestarted; } }

		private void OnPauseGamePlay(bool pause)
		{
			GamePlayPause(pause, false);
		}

		/// <summary>
		/// Example: pause, pause raises the count to 2, and the second call returns early; unpause
		/// drops it to 1 and sets timeScale 0; another unpause gives 0 and timeScale 1; an extra
		/// unpause goes to -1, is clamped to 0 and changes nothing. force sets the count straight
		/// to 1 or 0.
		/// </summary>
		public void GamePlayPause(bool pause, bool force = false)
		{
			if (force) {
				_gamePlayPauseCounter = pause ? 1 : 0;
			} else {
				_gamePlayPauseCounter += pause ? 1 : -1;
				if (_gamePlayPauseCounter > 1) {
					return;
				} else if (_gamePlayPauseCounter < 0) {
					_gamePlayPauseCounter = 0;
					return;
				}
			}

			Time.timeScale = _gamePlayPauseCounter > 0 ? 0 : 1;
		}

		private void GamePlaySwitchMode(GamePlayMode gamePlayMode)
		{
			_gamePlayMode = gamePlayMode;
			// Each mode enables its own role and cleans the other one; None only stores the mode
			// and leaves both roles as they are, and the new mode is broadcast in every case.
			switch (_gamePlayMode) {
			case GamePlayMode.GamePlay:
				EnablePlayRole(true);
				EnableReplayRole(false);
				RoleSled.Show();
				break;
			case GamePlayMode.Replay:
				EnableReplayRole(true);
				EnablePlayRole(false);
				RoleSled.Show();
				break;
			}
			GamePlayModeChangeSignal.Dispatch(_gamePlayMode);
		}

		public void GamePlaySkipCutscene()
		{
			_sceneManager.SkipCutscene();
		}

		private void GamePlayEnd()
		{
			// Marks the finish-jump tutorial step as shown and stops all sound before handing the
			// final-result flag to the scene manager.
			if (!FTUEControl.haveShowFinishJump) {
				FTUEControl.haveShowFinishJump = true;
			}

			ZenmeNia.TallenorAudio.StopSound();
			_sceneManager.GamePlayEnd(GLDControl.JumpUnit.IsFinalResultFinish);
		}

		public void GamePlayExit()
		{
			GamePlayEnd();
		}

		public void PlayInitOnHill(HillType hillType)
		{
            ZenmeNia.TallenorAudio.PlaySound("sound_effect/contest_18_intro_crowd_cheering", true);
			PlayInit(hillType);
		}

		public void PlayStart()
		{
			_interaction.ShowPauseButton(true);
			// PlayPrepare runs 0.5 s after the pause button is shown.
			StartCoroutine(ZenmeNia.TallenorWait.WaitForTime(0.5f, PlayPrepare));
		}

		public void PlayStartNext()
		{
			// Leaves play mode first, then either ends the game when a final result exists or asks
			// the scene manager for the next jump.
			GamePlaySwitchMode(GamePlayMode.None);

			if (GLDControl.JumpUnit.HasFinalResult) {
				GamePlayEnd();
				return;
			}

			_sceneManager.GamePlayStartNext();
		}

		public void PlayRestart()
		{
			// A restart clears every stored result and the current hill before the scene manager
			// restarts.
			_isAleradyRestarted = true;
			ResetAllResults();
			GamePlaySwitchMode(GamePlayMode.None);
			SwitchCurrHill(HillType.None);
			_sceneManager.GamePlayRestart();
		}

		public void ReplayStart()
		{
			GamePlaySwitchMode(GamePlayMode.Replay);

			_interaction.ShowPauseButton(false);

			_replayRole.InitOnHill(CurrHill);
			_replayRole.RunStart();
		}

		public Vector3 TakeOffFallAcceleration { get { return _takeOffFallAcceleration; } }
		public Vector3 FlyFallAcceleration { get { return _flyFallAcceleration; } }

		// Play
		private void PlayInit(HillType hillType)
		{
			// Stops when the hill cannot be switched or no hill is current; otherwise the play
			// role, wind, area progress, NPC group position and recorder are set up for that hill.
			if (!SwitchCurrHill(hillType)) {
				return;
			}

			if (CurrHill == null) {
				return;
			}

			GamePlaySwitchMode(GamePlayMode.GamePlay);

			_currEnteredHillAreaType = HillTriggerAreaType.None;

			_wind.Reset();

			ZenmeNia.TallenorLoad.SetParent(_npcGroupTrans, CurrHill.StartPoint, ZenmeNia.TallenorLoad.TransStayOption.Non);

			_roleRecorder.TargetHillType = CurrHill.HillType;
			_currRole.InitOnHill(CurrHill);
			// Intro mode stays on until the AllInPlay intro has been finished.
			_currRole.EnableIntroMode(!GLDControl.JumpUnit.IsIntroFinished(IntroId.AllInPlay));
		}

		private void EnablePlayRole(bool enable)
		{
			if (!enable) {
				_currRole.Clean();
				return;
			}

			// The play role shares the shadow and sled with the replay role; disabling it cleans
			// it instead.
			_currRole.Shadow = RoleShadow;
			_currRole.Sled = RoleSled;
		}

		private void PlayEnterHillArea(HillTriggerAreaType areaType)
		{
			// Example: after an area is entered, entering it again or entering any area with a
			// lower enum value does nothing, so each area is handled at most once per run, in
			// increasing order.
			if (areaType <= _currEnteredHillAreaType) {
				return;
			}

			_currEnteredHillAreaType = areaType;

			_currRole.EnterHillArea(areaType);
		}

		private void PlayPrepare()
		{
			_currRole.Prepare();
		}

		public void GamePlayRun()
		{
            ZenmeNia.TallenorAudio.StopSound("sound_effect/contest_18_intro_crowd_cheering");
			_currRole.RunStart();
		}

		public void PlaySpeedUp(bool active)
		{
			_currRole.SpeedUp(active);
		}

		public void PlayTakeOff()
		{
			_currRole.TakeOff(_takeOffAccelation, _takeOffDuration);
		}

		public void PlayAdjustBalance(bool continuously)
		{
			_currRole.AdjustBalance(continuously);
		}

		private void PlayLand()
		{
			CommitCurrentResult();
		}

		private void InitRecord()
		{
			_roleRecorder.TargetRole = _currRole;
			_roleRecorder.CleanRecord();
		}

		private void EnableReplayRole(bool enable)
		{
			if (!enable) {
				_replayRole.Clean();
				return;
			}

			// The replay role reuses the play role's entity and the recorder's current record, so
			// it plays back what the recorder holds.
			_replayRole.RoleEntity = _currRole.RoleEntity;
			_replayRole.RecordInfo = _roleRecorder.RecordInfo;
			_replayRole.Shadow = RoleShadow;
			_replayRole.Sled = RoleSled;
		}

		public override void ReplayEnd()
		{
			// Acts only in Replay mode; the record is committed before leaving the mode and
			// notifying the interaction layer.
			if (_gamePlayMode != GamePlayMode.Replay) {
				return;
			}

			CommitRecordInfo();

			base.ReplayEnd();

			GamePlaySwitchMode(GamePlayMode.None);

			_interaction.ReplayEnd();
		}

		private void CommitCurrentResult()
		{
			JumpSingleInfo jumpSingleInfo = _currRole.JumpSingleInfo;
			GLD.GLDJumpResultData jumpResultData = new GLD.GLDJumpResultData();
			jumpResultData.HillType = CurrHill.HillType;
			// Scores are built from absolute deviations: a TakingOffFactor of -20 gives 80, and a
			// BalanceAngle of 30 gives 60 (90 - 30).
			jumpResultData.ReleaseTimingFactor = 100 - Mathf.Abs(jumpSingleInfo.TakingOffFactor);
			jumpResultData.BalanceTimeFactor = jumpSingleInfo.BalanceFactor;
			jumpResultData.BalanceAngle = 90f - Mathf.Abs(jumpSingleInfo.BalanceAngle);
			// No failure is valid, a missed take-off is a take-off failure, and every other fail
			// type counts as poor balance.
			switch (jumpSingleInfo.FailType) {
			case FailType.None:
				jumpResultData.ResultType = GLD.JumpResultType.Valid;
				break;
			case FailType.MissTakingOff:
				jumpResultData.ResultType = GLD.JumpResultType.TakeOffFail;
				break;
			default:
				jumpResultData.ResultType = GLD.JumpResultType.PoorBalance;
				break;
			}

			GLDControl.JumpUnit.AddResultData(jumpResultData);
		}

		private void ResetCurrentResult()
		{
			GLDControl.JumpUnit.CleanResultData(CurrHill.HillType);
		}

		private void ResetAllResults()
		{
			GLDControl.JumpUnit.ResetAllResultDatas();
		}

		private void CommitRecordInfo()
		{
			// Hands the record and cover texture to JumpUnit, then clears the recorder for the
			// next run.
			GLDControl.JumpUnit.AddRunRecordInfo(_roleRecorder.RecordInfo, _roleRecorder.CoverTexture);
			_roleRecorder.CleanCoverTexture(false);
			_roleRecorder.CleanRecord();
		}
    }
}
