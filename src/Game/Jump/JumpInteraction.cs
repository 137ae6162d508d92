/*
 * Drives the jump scene's on-screen interaction: it turns taps and finger down/up events into
 * calls on SceneModule.Control according to the current play mode and role status, swaps the
 * per-status interaction UI, and runs a single-slot popup flow over a shared dim mask. Role status
 * changes during gameplay pick a UI prefab path from ConfigData and, after a failed landing or a
 * completed jump, open the result popup. Closing that popup starts a replay, and ending the replay
 * either opens the total score popup or starts the next play. Touch input is accepted only while
 * an interaction UI is fully shown, no popup is open and the current intro allows skipping. Hill
 * titles, intro hints and analytics events share the same UI parent and state fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using ZenmeNia;
using Game.GLD;

namespace Game.Jump
{
	public class JumpInteraction : GameView
	{
	// ==============================================================
	// class methods
	// ==============================================================

        [SerializeField]
        [Header("UI")]
        private RectTransform _uiParent;

        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        [Inject]
        public JumpConfigData ConfigData { get; set; }

        [Inject]
        public Game.GLD.GLDControl GLDControl { get; set; }

        //=====================================================================

        protected override void AddListeners()
        {
            base.AddListeners();

            // The same four signals and three touch events are detached in RemoveListeners, so
            // every handler below is registered and removed together with the view.
            GamePlayModeChangeSignal.AddListener(OnPlayModeChange);
            RoleStatusChangeSignal.AddListener(OnRoleStatusChange);
            ButtonClickSignal.AddListener(OnButtonClick);
            ShowHillTitleSignal.AddListener(OnShowHillTitle);

            TouchPriorityControl.EnableGesture<TapGesture>(TallenorGestureType.Tap, OnSceneTap);
            TouchPriorityControl.EnabledFingerEvent<FingerDownEvent>(TallenorGestureType.FingerDown, OnSceneFingerDown);
            TouchPriorityControl.EnabledFingerEvent<FingerUpEvent>(TallenorGestureType.FingerUp, OnSceneFingerUp);
        }

        protected override void RemoveListeners()
        {
            GamePlayModeChangeSignal.RemoveListener(OnPlayModeChange);
            RoleStatusChangeSignal.RemoveListener(OnRoleStatusChange);
            ButtonClickSignal.RemoveListener(OnButtonClick);
            ShowHillTitleSignal.RemoveListener(OnShowHillTitle);

            TouchPriorityControl.DisableGesture<TapGesture>(TallenorGestureType.Tap, OnSceneTap);
            TouchPriorityControl.DisableFingerEvent<FingerDownEvent>(TallenorGestureType.FingerDown, OnSceneFingerDown);
            TouchPriorityControl.DisableFingerEvent<FingerUpEvent>(TallenorGestureType.FingerUp, OnSceneFingerUp);

            base.RemoveListeners();
        }

        //=====================================================================

        [Inject]
        public TallenorTouchPriorityControl TouchPriorityControl { get; set; }

        /// <summary>
        /// Tap skips the cutscene in mode None, or in GamePlay only while the role is Ready. In
        /// Replay it ends the replay, and only there is AllowUIInteraction checked.
        /// </summary>
        private void OnSceneTap(TapGesture gesture)
        {
            switch (_currGamePlayMode)
            {
                case GamePlayMode.None:
                    SceneModule.Control.GamePlaySkipCutscene();
                    break;
                case GamePlayMode.GamePlay:
                    if (_currRoleStatus == RoleStatus.Ready)
                    {
                        SceneModule.Control.GamePlaySkipCutscene();
                    }
                    break;
                case GamePlayMode.Replay:
                {
                    if (!AllowUIInteraction)
                    {
                        return;
                    }
                    SceneModule.Control.ReplayEnd();
                }
                    break;
            }
        }

        /// <summary>
        /// Finger down drives the jump phases by role status: Preparing starts the run, Running
        /// holds speed-up, PreparingTakingOff triggers take-off and Flying starts balancing. Any
        /// other status is ignored.
        /// </summary>
        private void OnSceneFingerDown(FingerDownEvent fingerEvent)
        {
            // AllowUIInteraction is false whenever _currUI is null, so the Flying branch below can
            // read _currUI.IntroId.
            if (!AllowUIInteraction)
            {
                return;
            }

            switch (_currRoleStatus)
            {
                case RoleStatus.Preparing:
                {
                    GamePlayRunStart();
                    // Hiding the UI also clears _isCurrInteractionUIShowing, so further touches
                    // are ignored until the next status change shows a new UI.
                    HideInteractionUI();
                }
                    break;
                case RoleStatus.Running:
                {
                    SceneModule.Control.PlaySpeedUp(true);
                }
                    break;
                case RoleStatus.PreparingTakingOff:
                {
                    SceneModule.Control.PlayTakeOff();
                    HideInteractionUI();
                }
                    break;
                case RoleStatus.Flying:
                {
                    SceneModule.Control.PlayAdjustBalance(true);

                    // The hint for the current UI is switched off while the player is pressing.
                    EnableIntro(_currUI.IntroId, false);
                }
                    break;
            }
        }

        /// <summary>
        /// Releasing the finger ends the actions held since finger down: speed-up while running and
        /// balancing while flying.
        /// </summary>
        private void OnSceneFingerUp(FingerUpEvent fingerEvent)
        {
            if (!AllowUIInteraction)
            {
                return;
            }

            switch (_currRoleStatus)
            {
                case RoleStatus.Running:
                {
                    SceneModule.Control.PlaySpeedUp(false);
                }
                    break;
                case RoleStatus.Flying:
                {
                    SceneModule.Control.PlayAdjustBalance(false);

                    // When the role asks for it, releasing re-arms the current intro so its hint
                    // shows again.
                    if (SceneModule.Control.CurrRole.ShouldShowBalanceIntro)
                    {
                        _currIntro.NeedShow = true;
                    }
                }
                    break;
            }
        }

        //=====================================================================

        [Inject]
        public GamePlayModeChangeSignal GamePlayModeChangeSignal { get; set; }

        /// <summary>
        /// Updated on every play mode change; OnRoleStatusChange ignores statuses unless this is
        /// GamePlay.
        /// </summary>
        private GamePlayMode _currGamePlayMode = GamePlayMode.None;

        [Inject]
        public RoleStatusChangeSignal RoleStatusChangeSignal { get; set; }
        /// <summary>
        /// Only updated in GamePlay mode, so during a replay it keeps the last gameplay status.
        /// </summary>
        private RoleStatus _currRoleStatus = RoleStatus.Ready;

        /// <summary>
        /// True only from the end of a UI's show animation until HideInteractionUI is called; read
        /// by AllowUIInteraction.
        /// </summary>
        private bool _isCurrInteractionUIShowing = false;
        private JumpUI _currUI;

        private void OnPlayModeChange(GamePlayMode gamePlayMode)
        {
            _currGamePlayMode = gamePlayMode;
        }

        private void OnRoleStatusChange(RoleStatus roleStatus, bool dummy)
        {
            // Statuses outside GamePlay or with the dummy flag set change nothing, so replays
            // neither swap the UI nor open popups.
            if (_currGamePlayMode != GamePlayMode.GamePlay
                || dummy)
            {
                return;
            }

            _currRoleStatus = roleStatus;

            // Each status maps to a UI prefab path. SwitchInteractionUI does nothing when the path
            // matches the current UI and only hides when the path is empty.
            string uiAssetPath = ConfigData.GetRoleStatusUIAssetPath(_currRoleStatus);
            SwitchInteractionUI(uiAssetPath);

            switch (roleStatus)
            {
                case RoleStatus.Landing:
                {
                    // A failed jump opens the result popup 2 seconds after landing instead of
                    // waiting for End.
                    if (IsRoleJumpFailed)
                    {
                        StartCoroutine(TallenorWait.WaitForTime(2.0f, delegate
                        {
                            ShowResultPopup(false);
                        }));
                    }
                }
                    break;
                case RoleStatus.End:
                {
                    // A successful jump opens it at End. firstValidResult is true only on the
                    // first such call, since this class never resets _isFirstValidResultShowing;
                    // that first popup fills the star bar from empty and marks all intros
                    // finished.
                    if (!IsRoleJumpFailed)
                    {
                        var firstValidResult = !_isFirstValidResultShowing;
                        _isFirstValidResultShowing = true;
                        ShowResultPopup(firstValidResult);
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// A jump counts as failed when the current role's FailType is anything other than None.
        /// </summary>
        private bool IsRoleJumpFailed
        {
            get { return SceneModule.Control.CurrRole.JumpSingleInfo.FailType != FailType.None; }
        }

        private bool _isFirstValidResultShowing = false;

        //=====================================================================

        private void SwitchInteractionUI(string uiAssetPath)
        {
            // A matching Id means the requested UI is already current, so nothing is hidden or
            // re-created. Otherwise the old UI finishes hiding before the new one is created, so
            // two never overlap; e.g. a change from Running to PreparingTakingOff with different
            // paths hides the running UI first.
            if (_currUI != null
                && uiAssetPath == _currUI.Id)
            {
                return;
            }

            HideInteractionUI(delegate
            {
                ShowInteractionUI(uiAssetPath);
            });
        }

        private void ShowInteractionUI(string uiAssetPath)
        {
            // An empty or null path means the status has no UI; the old one has already been
            // hidden by SwitchInteractionUI.
            if (string.IsNullOrEmpty(uiAssetPath))
            {
                return;
            }

            _currUI = TallenorLoad.Instantiate<JumpUI>(uiAssetPath, _uiParent);
            // Id keeps the asset path so SwitchInteractionUI can detect a repeated request.
            _currUI.Id = uiAssetPath;
            _currUI.ShowOnStart = false;

            // Interaction and the intro hint are enabled only after the show animation completes.
            _currUI.Show(delegate
            {
                _isCurrInteractionUIShowing = true;

                EnableIntro(_currUI.IntroId, true);
            });
        }

        /// <summary>
        /// The UI is marked as not showing at once, so input stops during the hide animation. With
        /// no current UI, endAction runs immediately, which lets SwitchInteractionUI show the first
        /// UI without waiting.
        /// </summary>
        private void HideInteractionUI(Action endAction = null)
        {
            _isCurrInteractionUIShowing = false;

            if (_currUI == null)
            {
                if (endAction != null)
                {
                    endAction();
                }
                return;
            }

            EnableIntro(_currUI.IntroId, false);

            _currUI.Hide(delegate
            {
                // A UI whose DestroyOnHided is false is destroyed here. Either way the reference
                // is dropped before endAction runs.
                if (!_currUI.DestroyOnHided)
                {
                    GameObject.Destroy(_currUI.gameObject);
                }

                _currUI = null;

                if (endAction != null)
                {
                    endAction();
                }
            });
        }

        //=====================================================================

        private bool AllowUIInteraction
        {
            get
            {
                // Input needs a current UI, no open popup, a finished show animation and an intro
                // that is absent or skippable.
                if (_currUI == null
                    || _currPopup != null)
                {
                    return false;
                }

                return _isCurrInteractionUIShowing && CurrIntroCanSkipped;
            }
        }

        //=====================================================================

        private void ShowReplay()
        {
            // Starts the scene replay and shows the replay UI; a tap in Replay mode then calls
            // SceneModule.Control.ReplayEnd.
            SceneModule.Control.ReplayStart();

            SwitchInteractionUI("jump/jump_ui_replaying");
        }

        /// <summary>
        /// Entry point after a replay. With a final result stored in GLDControl.JumpUnit it shows
        /// the total score popup; otherwise the next play starts.
        /// </summary>
        public void ReplayEnd()
        {
            if (GLDControl.JumpUnit.HasFinalResult)
            {
                ShowFinalScorePopup();
            }
            else
            {
                ShowGamePlay();
            }
        }

        private void ShowGamePlay()
        {
            HideInteractionUI();

            SceneModule.Control.PlayStartNext();
        }

        private void GamePlayRunStart()
        {
            // Logs the ramp start and removes any hill title before the run. One second after
            // GamePlayRun, speed-up is switched on without any touch.
            FlurryLogRampStartEvent();

            HideHillTitle();

            SceneModule.Control.GamePlayRun();

            StartCoroutine(TallenorWait.WaitForTime(1f, delegate
            {
                SceneModule.Control.PlaySpeedUp(true);
            }));
        }

        //=====================================================================

        [Inject]
        public TallenorUIButtonClickSignal ButtonClickSignal { get; set; }

        [SerializeField]
        private float _resultPopupShowTime = 2f;

        private void ShowResultPopup(bool firstValid)
        {
            // Only the first valid result marks all intros finished. Every other call tells the
            // popup to start with a full star bar.
            if (firstValid)
            {
                SetAllIntroFinish();
            }

            string popupId = "jump/jump_popup_result";

            // The init callback runs before the popup's Show, so FullStarOnStart is set before
            // JumpPopupResult reads it. The end callback runs after the full show sequence and
            // schedules the automatic close.
            var result = ShowPopup(popupId, delegate(JumpPopup popup)
            {
                var resultPopup = popup as JumpPopupResult;
                if (resultPopup != null)
                {
                    resultPopup.FullStarOnStart = !firstValid;
                }
            },
            delegate
            {
                DelayClosePopup(_resultPopupShowTime, popupId);
            });

            // ShowPopup returns false when this popup is already open, so the ramp end event is
            // logged once for each popup actually shown.
            if (result)
            {
                FlurryLogRampEndEvent();
            }
        }

        public void ShowPausePopup()
        {
            ShowPopup("jump/jump_popup_pause");
        }

        private void ShowFinalScorePopup()
        {
            var result = ShowPopup("jump/jump_popup_total_score");
            // As with the result popup, the event is logged only when a new total score popup
            // opened.
            if (result)
            {
                FlurryLogRVReplayOpenEvent();
            }
        }

        private void DelayClosePopup(float delayTime, string popupId)
        {
            // The close is skipped if by then the popup was closed or replaced, e.g. when a button
            // closed it first.
            StartCoroutine(TallenorWait.WaitForTime(delayTime, delegate
            {
                if (_currPopup != null
                    && _currPopup.PopupId == popupId)
                {
                    HidePopup();
                }
            }));
        }

        //===========================================

        [SerializeField]
        [Header("Popup")]
        private RectTransform _popupParent;

        [SerializeField]
        private RectTransform _popupMaskTrans;

        /// <summary>
        /// The one popup counted as open. It is cleared as soon as closing starts, so a popup that
        /// is animating out no longer counts.
        /// </summary>
        private JumpPopup _currPopup = null;

        /// <summary>
        /// Returns false and does nothing when a popup with the same path is already open; a
        /// different open popup is closed first. ShowOnStart is cleared so JumpPopup.Start, which
        /// runs after this returns, does not show it a second time. initAction runs before Show, so
        /// its settings are in place when Show reads them.
        /// </summary>
        private bool ShowPopup(string popupAssetPath, Action<JumpPopup> initAction = null, Action endAction = null)
        {
            if (_currPopup != null)
            {
                if (_currPopup.PopupId == popupAssetPath)
                {
                    return false;
                }

                HidePopup();
            }

            _currPopup = TallenorLoad.Instantiate<JumpPopup>(popupAssetPath, _popupParent);
            _currPopup.ShowOnStart = false;
            _currPopup.PopupId = popupAssetPath;

            if (initAction != null)
            {
                initAction(_currPopup);
            }

            if (_currPopup.UseMask)
            {
                ShowMask();
            }

            _currPopup.Show(endAction);

            return true;
        }

        /// <summary>
        /// buttonId records which button caused the close and is passed on to ProcessPopupResult;
        /// it is None for automatic closes.
        /// </summary>
        private void HidePopup(TallenorUIButtonID buttonId = TallenorUIButtonID.None)
        {
            if (_currPopup == null)
            {
                return;
            }

            // The field is cleared before the close animation so a new popup can open and input
            // checks see no popup while this one animates out.
            JumpPopup popup = _currPopup;
            _currPopup = null;

            popup.Close(delegate
            {
                OnPopupClosed(popup, buttonId);
            });
        }

        private void OnPopupClosed(JumpPopup popup, TallenorUIButtonID buttonId)
        {
            ProcessPopupResult(popup, buttonId);

            // The mask is hidden only when no other popup is open now. A popup opened while this
            // one was closing keeps the shared mask.
            if (popup == _currPopup
                || _currPopup == null)
            {
                if (popup.UseMask)
                {
                    HideMask();
                }
            }

            GameObject.Destroy(popup.gameObject);
        }

        /// <summary>
        /// Picks what follows a closed popup by its type. A result popup resets the intros and
        /// starts the replay. The total score popup either restarts after an interstitial ad
        /// (Restart button) or commits the final result and starts the next play (any other
        /// button). The pause popup exits gameplay only for its Home button.
        /// </summary>
        private void ProcessPopupResult(JumpPopup popup, TallenorUIButtonID buttonId)
        {
            if (popup is JumpPopupResult)
            {
                InitAllIntros();

                ShowReplay();
            }
            else if (popup is JumpPopupTotalScore)
            {
                if (buttonId == TallenorUIButtonID.Jump_Restart)
                {
                    FlurryLogRVReplayClickEvent();

                    // PlayRestart runs in the ad callback whatever its two flags report.
                    StartCoroutine(TallenorMainController.AdsControl.showInterstitial(delegate(bool b, bool b1)
                    {
                        SceneModule.Control.PlayRestart();
                    }));
                }
                else
                {
                    GLDControl.JumpUnit.CommitFinalResult();

                    ShowGamePlay();
                }
            }
            else if (popup is JumpPopupPause)
            {
                if (buttonId == TallenorUIButtonID.Jump_Pause_Home)
                {
                    SceneModule.Control.GamePlayExit();
                }
            }
        }

        private void FadeMask(float alpha, Action endAction)
        {
            // Cancelling first stops a show fade and a hide fade from running at once. Ignoring
            // time scale lets the 0.3 s fade play while the game is paused.
            LeanTween.cancel(_popupMaskTrans.gameObject);
            LeanTween.alpha(_popupMaskTrans, alpha, 0.3f).setIgnoreTimeScale(true).setOnComplete(endAction);
        }

        private void ShowMask()
        {
            _popupMaskTrans.gameObject.SetActive(true);

            // The mask is activated before it fades in to 0.64 alpha. HideMask deactivates it only
            // after the fade out completes.
            FadeMask(0.64f, null);
        }

        private void HideMask()
        {
            FadeMask(0f, delegate { _popupMaskTrans.gameObject.SetActive(false); });
        }

        //=====================================================================

        [Inject]
        public ShowHillTitleSignal ShowHillTitleSignal { get; set; }

        [Header("Hill Title")]
        [SerializeField]
        private JumpHillTitle _hillTitlePrefab;
        private JumpHillTitle _hillTitle;

        private void OnShowHillTitle(HillType hillType)
        {
            ShowHillTitle(hillType);
        }

        private void ShowHillTitle(HillType hillType)
        {
            // Only one title exists at a time; a new one replaces the old.
            HideHillTitle();

            _hillTitle = TallenorLoad.Instantiate<JumpHillTitle>(_hillTitlePrefab.gameObject, _uiParent);
            _hillTitle.HillType = hillType;
            // OnEnd destroys the title object when the title reports its end.
            _hillTitle.OnEnd += OnHillEnd;
        }

        private void HideHillTitle()
        {
            // Dropping the reference here means this title's later OnEnd no longer matches
            // _hillTitle.
            if (_hillTitle != null)
            {
                _hillTitle.Hide();
                _hillTitle = null;
            }
        }

        private void OnHillEnd(JumpHillTitle hillTitle)
        {
            if (hillTitle == null)
            {
                return;
            }

            // The reference is cleared only when it is still this title, so a newer title shown
            // meanwhile is kept.
            if (hillTitle == _hillTitle)
            {
                _hillTitle = null;
            }

            GameObject.Destroy(hillTitle.gameObject);
        }

        //=====================================================================

        private void OnButtonClick(TallenorUINormalButton button)
        {
            // Every popup-closing button goes to HidePopup with its ID, which closes whichever
            // popup is current and lets ProcessPopupResult act on that ID.
            switch (button.ButtonID)
            {
                case TallenorUIButtonID.Jump_NextPlay:
                case TallenorUIButtonID.Jump_Restart:

                case TallenorUIButtonID.Jump_Pause_Home:
                case TallenorUIButtonID.Jump_Pause_Resume:

                case TallenorUIButtonID.Jump_Info_Close:
                {
                    HidePopup(button.ButtonID);
                }
                    break;
                case TallenorUIButtonID.Jump_Pause:
                {
                    ShowPausePopup();
                }
                    break;
            }
        }

        [Header("Button")]
        [SerializeField]
        private TallenorUINormalButton _pauseButton;

        public void ShowPauseButton(bool show)
        {
            _pauseButton.gameObject.SetActive(show);
        }

        //=====================================================================

        [Header("Intro")]
        [SerializeField]
        private JumpIntro[] _intros;
        private Dictionary<IntroId, JumpIntro> _introDic;
        private JumpIntro _currIntro;

        /// <summary>
        /// Built lazily from _intros and keyed by IntroId, keeping the first entry when IDs repeat.
        /// It is rebuilt whenever its count differs from _intros.Length.
        /// </summary>
        private Dictionary<IntroId, JumpIntro> IntroDic
        {
            get
            {
                if (_introDic == null
                    || _introDic.Count != _intros.Length)
                {
                    _introDic = new Dictionary<IntroId, JumpIntro>();
                    foreach (var intro in _intros)
                    {
                        if (_introDic.ContainsKey(intro.IntroId))
                        {
                            continue;
                        }
                        _introDic.Add(intro.IntroId, intro);
                    }
                }

                return _introDic;
            }
        }

        private void EnableIntro(IntroId introId, bool enable)
        {
            // The looked-up intro is cached in _currIntro and reused while the ID matches. When
            // the lookup gives null, _currIntro stays null and nothing is toggled, so
            // CurrIntroCanSkipped reports true.
            if (_currIntro == null
                || _currIntro.IntroId != introId)
            {
                _currIntro = IntroDic.GetValue(introId);
                if (_currIntro == null)
                {
                    return;
                }
            }

            _currIntro.NeedShow = enable;
        }

        private void SetAllIntroFinish()
        {
            GLDControl.JumpUnit.SetIntroFinishFlag(IntroId.AllInPlay);
        }

        private void InitAllIntros()
        {
            // Runs after a result popup closes, just before the replay starts.
            foreach (var intro in IntroDic.Values)
            {
                intro.Init();
            }
        }

        private bool CurrIntroCanSkipped
        {
            get
            {
                // With no current intro, nothing holds back input.
                if (_currIntro == null)
                {
                    return true;
                }

                return _currIntro.CanSkipped;
            }
        }

        //=====================================================================

        private void FlurryLogRampStartEvent()
        {
            var eventName = string.Format("Jump_{0}_ramp_started", FlurryRampName);
            TallenorFlurry.LogEvent(eventName);
        }

        private void FlurryLogRampEndEvent()
        {
            // FailType None logs completion and MissTakingOff logs a take-off failure; every other
            // fail type counts as a balance failure. E.g. a missed take-off on a Large hill logs
            // Jump_large_ramp_failed with Failed_part TakeOff.
            switch (SceneModule.Control.CurrRole.JumpSingleInfo.FailType)
            {
                case FailType.None:
                    FlurryLogRampCompleteEvent();
                    break;
                case FailType.MissTakingOff:
                    FlurryLogRampFailEvent("TakeOff");
                    break;
                default:
                    FlurryLogRampFailEvent("Balance");
                    break;
            }
        }

        private void FlurryLogRampCompleteEvent()
        {
            var eventName = string.Format("Jump_{0}_ramp_completed", FlurryRampName);
            TallenorFlurry.LogEvent(eventName);
        }

        private void FlurryLogRampFailEvent(string failPart)
        {
            var eventName = string.Format("Jump_{0}_ramp_failed", FlurryRampName);
            TallenorFlurry.LogEvent(eventName, "Failed_part", failPart);
        }

        private void FlurryLogRVReplayOpenEvent()
        {
            TallenorFlurry.LogEvent("Jump_RV_replay_open");
        }

        private void FlurryLogRVReplayClickEvent()
        {
            TallenorFlurry.LogEvent("Jump_RV_replay_clicked");
        }

        private string FlurryRampName
        {
            get
            {
                // Middle maps to medium and Large to large; any other hill type is reported as
                // small.
                switch (SceneModule.Control.CurrHill.HillType)
                {
                    case HillType.Middle:
                        return "medium";
                    case HillType.Large:
                        return "large";
                    default:
                        return "small";
                }
            }
        }
	}

}
