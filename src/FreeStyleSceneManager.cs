/*
 * Runs the free-skiing scene from its intro through game over. Once the scene lock and any story
 * dialog clear, StartGame sets up the role and adds a CharacterMoveControl. It then plays an
 * entrance camera animation, which a tap can skip, and starts the run after a three-second wait.
 * Events from CharacterMoveControl drive the run: camera and distance updates, pickups, tutorial
 * triggers that freeze time, item and fly states, and falls that refresh the hearts. Losing all
 * hearts leads to either a one-time revive popup or a queue of end popups, which OnPopupClose
 * opens in turn before returning to the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Common;
using System;
using ZenmeNia;
using UnityEngine.UI;
using TabTale;
using Application = UnityEngine.Application;

public class FreeStyleSceneManager : GameGenericSceneBase
{
    /// <summary>
    /// Also the zero point for the distance readout: CharacterUpdate subtracts it from the role's
    /// z, so a role at z = 30 shows "50.0M".
    /// </summary>
    float startPosZ = -20;     //角色开始位置
    [SerializeField]
    FollowControl cameraFlollow;
    [SerializeField]
    CountDownControl countDown;

    string ShadowAssetPath = "projector_shadow";
    /// <summary>
    /// Targets of the two-second camera tweens that run once the entrance animation ends or is
    /// skipped.
    /// </summary>
    Vector3 cameraStartPos = new Vector3(0, 0, 1.31f);
    Vector3 cameraStartRotate = new Vector3(9.7821f, 0, 0);
    [SerializeField]
    List<ParticleSystem> snowEffect;
    [SerializeField]
    List<ParticleSystem> specialEffect;
    [SerializeField]
    ControlType controlType;
    [SerializeField]
    Text snowNum;
    [SerializeField]
    Text moveDistance;
    [SerializeField]
    GameObject snowMobileProgress;
    [SerializeField]
    Image progressBar;
    [SerializeField]
    Transform bloodParent;
    [SerializeField]
    Image progressTypeIcon;
    [SerializeField]
    GameObject _backButoon;
    [SerializeField]
    GameObject[] _uiGameObjects;

    EnvironmnetControl environmentControl;
    CharacterMoveControl skiRole;
    RoleProjectorShadow projectShadow;
    EquipmentControl equipmentControl;
    [SerializeField]
    Sprite MobileIcon;
    [SerializeField]
    Sprite RocketIcon;

    #region guide
    [SerializeField]
    GuideUIControl guideControl;
    /// <summary>
    /// Tutorial steps still to complete in this run. OnDoGuideControl removes each finished one,
    /// and an empty list marks the tutorial as over.
    /// </summary>
    List<GuideType> needGuideType;
    /// <summary>
    /// Set by any scene tap and polled by StartGameIenumerator to cut the entrance animation short.
    /// Nothing here resets it, so once set it stays set for the scene.
    /// </summary>
    bool _skipCameraAnim;

    [Inject]
    public FreeSkiingGameData skilData { get; set; }

    [Inject]
    public TallenorTouchPriorityControl TouchPriorityControl { get; set; }

    [Inject]
    public FTUE.FTUEControl FtueControl { get; set; }

    #region Console
    bool consoleIsShow;
    [SerializeField]
    ConsoleControl console;
    #endregion

    [Inject]
    public GameRoleStateModel roleStateModel { get; set; }

    [Inject]
    public ReviveSignal ReviveSignal { get; set; }

    [Inject]
    public IRateUsService rateUsService { get; set; }
    /// <summary>
    /// Filled in OnRegister by a direct cast, which throws InvalidCastException if the injected
    /// service is not a RateUsService.
    /// </summary>
    RateUsService m_RateUsService;

    [Inject]
    public ProgressData progressData { get; set; }

    [Inject]
    public TallenorRemovePopupSignal TallenorRemovePopupSignal { get; set; }

    #endregion

    /// <summary>
    /// True only while the run is live. ShowPausePopup checks it, so backgrounding the app during
    /// the intro or after death does not open the pause popup.
    /// </summary>
    bool isGameing;
    /// <summary>
    /// 是否继续记录本场景星星
    /// </summary>
    bool CanClearStar;
    [SerializeField]
    GameObject debugButton;
    /// <summary>
    /// The countdown stays hidden until StartGameIenumerator reaches the end of the entrance camera
    /// animation.
    /// </summary>
    protected override void OnRegister()
    {
        base.OnRegister();
        countDown.gameObject.SetActive(false);
        m_RateUsService = (RateUsService)rateUsService;
    }

    /// <summary>
    /// Every subscription here is undone in RemoveListeners. The pause events are reached through
    /// the PausePopup type rather than an instance, so a missed removal would keep calling into
    /// this scene after it is gone.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        PausePopup.OnPopupOpen += OnPausePopupOpen;
        PausePopup.OnPopupClose += OnPausePopupClose;
        TouchPriorityControl.EnableGesture<TapGesture>(TallenorGestureType.Tap, OnSceneTap);
        ReviveSignal.AddListener(OnReviveClose);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        PausePopup.OnPopupOpen -= OnPausePopupOpen;
        PausePopup.OnPopupClose -= OnPausePopupClose;
        TouchPriorityControl.DisableGesture<TapGesture>(TallenorGestureType.Tap, OnSceneTap);
        ReviveSignal.RemoveListener(OnReviveClose);
    }

    /// <summary>
    /// Star progress and bonus flags are cleared only if the run actually began. FlowStep moves
    /// from 0 to 1 once a scene completion has been shown. Any life-duration timer still running is
    /// ended before base cleanup.
    /// </summary>
    protected override void OnUnRegister()
    {
        PausePopup.CanSwitchScene = true;
        if (CanClearStar)
        {
            if (recordStateModel.currentStar > 0)
            {
                recordStateModel.currentStar = 0;
                progressData.CleanSceneFinishStar();
            }
            GlobalData.TriggerChangeClothBouns = false;
            GlobalData.TriggerRvBouns = false;
            GlobalData.TriggerChangeEquipBouns = false;
        }

        GlobalData.CompleteSceneAfter3Stars = 0;
        GlobalData.EnterSceneAfter3Stars = 0;
        if (gameGlobalData.showSceneComplete && recordStateModel.FlowStep == 0)
        {
            recordStateModel.FlowStep = 1;
        }

        if (!_recordEventKey.IsNullOrEmpty())
        {
            TallenorFlurry.TimeEnd(_recordEventKey);
        }

        TallenorRemovePopupSignal.Dispatch();
        skilData.SentLeaveSceneFlurry();
        base.OnUnRegister();
    }

    /// <summary>
    /// A true result restores one heart, restarts the run with two seconds of invincibility, and
    /// re-shows the back button only outside the first flow (FlowStep 0). A false result goes to
    /// game over with no delay, because UpdateBlood already waited 2.5 s before showing the revive
    /// popup.
    /// </summary>
    void OnReviveClose(bool needRevive)
    {
        if (needRevive)
        {
            skilData.CurBloodNum = 1;
            // This call clears cameraControl until OnBeginRun sets it again. With
            // _haveShowRevivePopup already true and one heart left, it also switches the duration
            // timer to the revive key.
            UpdateBlood();
            isGameing = true;
            skiRole.BeginRun(0.5f);
            skiRole.SetInvincible(2);
            if (recordStateModel.FlowStep != 0)
            {
                ControlBackButton(true);
            }
        }
        else
        {
            OnGameOver(0);
        }
    }

    /// <summary>
    /// Captured when the pause popup opens so that closing it restores the earlier speed, for
    /// example 0 while a guide has time frozen. Switching scene forces a speed of 1 instead, so the
    /// next scene does not start frozen.
    /// </summary>
    float recordTimescale;
    void OnPausePopupOpen()
    {
        recordTimescale = Time.timeScale;
        TallenorAudio.PauseBgMusic(true);
    }
    void OnPausePopupClose(bool switchScene)
    {
        if (!switchScene)
            Time.timeScale = recordTimescale;
        else
            Time.timeScale = 1;
        TallenorAudio.PauseBgMusic(false);
    }

    void OnSceneTap(TapGesture gesture)
    {
        if (!_skipCameraAnim)
            _skipCameraAnim = true;
    }

    /// <summary>
    /// Resets the per-scene flags and hides the back button and run UI until the countdown ends. In
    /// the first flow (FlowStep 0), the pause popup is not allowed to switch scenes.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        FreeSkiingGameData.IsmagnetState = false;
        environmentControl = this.gameObject.GetComponentInChildren<EnvironmnetControl>();
        needGuideType = new List<GuideType>() { GuideType.Jump, GuideType.Left, GuideType.Right, GuideType.Slide };
        consoleIsShow = false;
        isGameing = false;
        ControlBackButton(false);
        if (recordStateModel.FlowStep == 0)
        {
            PausePopup.CanSwitchScene = false;
        }
        ControlUI(false);
    }

    /// <summary>
    /// The lock state comes from IsFlurrySceneLocked, while IsSceneLock decides whether to show the
    /// star popup. A pending story dialog takes precedence and is handed StartGame to continue
    /// with. A locked scene waits for OnUnLock, which is reached from the starState branch of
    /// OnPopupClose.
    /// </summary>
    protected override void AddSceneLock()
    {
        m_SceneLock = GlobalData.IsFlurrySceneLocked(GlobalData.CurSceneID);
        if (GlobalData.IsSceneLock(GlobalData.CurSceneID))
            TallenorMainController.ShowPopup("Popup/StarStatePopup", IModalMaskType.NonMasked, TallenorAudioID.None);
        if (FtueControl.NeedShowDialog)
            FtueControl.ProcessCheckStory(null, StartGame);
        else if (!m_SceneLock)
            StartGame();
    }

    protected override void OnUnLock()
    {
        base.OnUnLock();
        StartGame();
    }

    /// <summary>
    /// InitMoveComponment must run first, because the follow target and the coroutine both rely on
    /// the role and skiRole it sets up.
    /// </summary>
    void StartGame()
    {
        ControlEffect(false, false);
        InitMoveComponment();
        cameraFlollow.SetFollowTarget(m_CurRole.transform);
        StartCoroutine(StartGameIenumerator());
    }
    bool cameraControl;
    /// <summary>
    /// Sequence: standby pose, entrance animation (skippable by a tap), camera tween back,
    /// countdown with the prepare-run pose, a fixed three-second wait, then the live run.
    /// </summary>
    IEnumerator StartGameIenumerator()
    {
        cameraControl = true;
        m_CurRole.Animation.Play(FreeSkiingGameData.StandBy);
        yield return new WaitForEndOfFrame();
        GameCameraAniControl.mainCamera = Camera.main;
        GameCameraAniControl cameraAnim = GameCameraAniControl.CreateCameraAnim("entranceAnim", m_CurRole.transform);
        // The loop ends either when the animation finishes or on the first frame after a tap.
        while (cameraAnim.IsPlaying && !_skipCameraAnim)
        {
            yield return new WaitForEndOfFrame();
        }
        // A skip leaves the camera mid-animation, so it is snapped to a fixed local pose before
        // the tweens below move it to cameraStartPos and cameraStartRotate.
        if (_skipCameraAnim)
        {
            Camera.main.transform.localPosition = new Vector3(0, 1.6f, -1.9f);
            Camera.main.transform.localEulerAngles = new Vector3(18.5f, 0, 0);
        }

        // The animation object is destroyed on both paths, whether it was skipped or finished.
        GameObject.Destroy(cameraAnim.gameObject);
        LeanTween.moveLocal(Camera.main.gameObject, cameraStartPos, 2f);
        LeanTween.rotateLocal(Camera.main.gameObject, cameraStartRotate, 2f);
        countDown.gameObject.SetActive(true);
        m_CurRole.Animation.SetAutoSwithEnable(false);
        m_CurRole.Animation.Play(FreeSkiingGameData.PrepareRun);
        // The run starts after this fixed wait, not on a callback from the countdown.
        yield return new WaitForSeconds(3.0f);
        isGameing = true;
        CanClearStar = true;
        ControlUI(true);
        // The role's current y is passed to BeginRun, whereas a revive passes a constant 0.5.
        skiRole.BeginRun(m_CurRole.transform.localPosition.y);
        // Starts the life-duration timer for the current heart count. UpdateBlood switches it on
        // every later change.
        RecorBloodDurationEvent();
        if (recordStateModel.FlowStep == 0)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_4_running_start");
        }
        ControlBackButton(true);
    }

    /// <summary>
    /// Each call adds a new CharacterMoveControl and subscribes all of these handlers, so it is
    /// meant to run once per StartGame.
    /// </summary>
    void InitMoveComponment()
    {
        m_CurRole.Animation.SetAnimatorController("FreeSkiingAnim_animator");
        m_CurRole.Animation.SetAnimationData(new FreeStyleAnimData());
        m_CurRole.Animation.SetAutoSwithEnable(true);
        m_CurRole.Animation.SetCrossEnable(false);
        m_CurRole.Animation.SetSoundEnable(true);
        m_CurRole.gameObject.SetActive(true);
        m_CurRole.transform.localPosition = new Vector3(0, 0.14f, startPosZ);
        m_CurRole.transform.localEulerAngles = Vector3.zero;
        equipmentControl = GetComponent<EquipmentControl>();
        equipmentControl.InitEquip(m_CurRole.gameObject);
        // Overrides any value set in the inspector, so the swipe scheme is always the one passed
        // to skiRole.
        controlType = ControlType.Swip;
        skiRole = m_CurRole.gameObject.AddComponent<CharacterMoveControl>();
        skiRole.InitCharacter(m_CurRole);
        skiRole.SetControlType(controlType);
        skiRole.effectShow += ControlEffect;
        skiRole.OnUpdate += CharacterUpdate;
        skiRole.OnColliderEnter += OnColliderTrigger;
        skiRole.OnUpdateItem += UpdateItemProgress;
        skiRole.OnTriggerFly += OnTriggerFly;
        skiRole.OnPlayFall += UpdateBlood;
        skiRole.OnDoGuideControl += OnDoGuideControl;
        skiRole.OnBeginRun += OnBeginRun;
        // The skis may not exist right after InitEquip, so attaching the effects is deferred to a
        // coroutine.
        StartCoroutine(AddSKiEffect());
        HideSomeDress();
    }
    /// <summary>
    /// Polls every frame until the equipment reports skis, then waits one more frame before
    /// attaching effects to them.
    /// </summary>
    IEnumerator AddSKiEffect()
    {
        while (equipmentControl.CurEquipmentSkis == null)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        AddSnowEffect(equipmentControl.CurEquipmentSkis.transform);
    }
    /// <summary>
    /// For each child of the skis transform, adds one large and one small effect. The first child
    /// gets x = -0.068 and every later child +0.068, so two children map to left and right.
    /// Everything is stopped at the end, so nothing plays until ControlEffect asks.
    /// </summary>
    void AddSnowEffect(Transform t)
    {
        if (snowEffect == null)
            snowEffect = new List<ParticleSystem>();
        if (specialEffect == null)
            specialEffect = new List<ParticleSystem>();
        int i = 0;
        foreach (Transform tran in t)
        {
            ParticleSystem effect = TallenorLoad.InstantiateOrCreate<ParticleSystem>("FX/skis_effect", tran, TallenorLoad.TransStayOption.Non);
            effect.transform.localPosition = new Vector3((i == 0 ? -0.068f : 0.068f), 0.511f, 0);
            effect.playOnAwake = false;
            snowEffect.Add(effect);

            effect = TallenorLoad.InstantiateOrCreate<ParticleSystem>("FX/skis_effect_small", tran, TallenorLoad.TransStayOption.Non);
            effect.transform.localPosition = new Vector3((i == 0 ? -0.068f : 0.068f), 0.511f, 0);
            effect.playOnAwake = false;
            specialEffect.Add(effect);

            i++;
        }
        ControlEffect(false, false);
    }

    /// <summary>
    /// TrackOffsetX drifts back and forth. Each controllable frame adds changeDir * dt * 0.0001,
    /// and the direction flips once the absolute value passes maxOffsetX. At 60 fps a step is about
    /// 1.67e-6, so drifting from 0 to 0.005 takes about 3000 frames, or 50 s.
    /// </summary>
    int changeDir = -1;
    float maxOffsetX = 0.005f;
    void CharacterUpdate(bool canControl)
    {
        // The camera follows only while cameraControl is true. A real fall clears it in
        // UpdateBlood, and OnBeginRun restores it.
        if (cameraControl)
            cameraFlollow.UpdatePos();

        if (canControl)
        {
            FreeSkiingGameData.TrackOffsetX += changeDir * Time.smoothDeltaTime * 0.0001f;
            if (Mathf.Abs(FreeSkiingGameData.TrackOffsetX) > maxOffsetX)
            {
                changeDir = -changeDir;
            }
        }

        skilData.MoveDistance = m_CurRole.transform.localPosition.z - startPosZ;
        moveDistance.text = string.Format("{0:F1}M", skilData.MoveDistance);
    }

    /// <summary>
    /// Undoes what InitMoveComponment and PlayEquipmentAnim added: hidden dress items, shadow, auto
    /// switching, the fall-animation copies and the equipment. The null checks cover cleanup that
    /// runs before StartGame ever created these.
    /// </summary>
    protected override void cleanCharacter()
    {
        base.cleanCharacter();

        ResumeSomeDress();
        m_CurRole.Shadow.gameObject.SetActive(true);
        m_CurRole.Animation.SetAutoSwithEnable(true);
        if (skiRole != null)
        {
            skiRole.CleanCharacter();
        }
        if (skiItem)
        {
            GameObject.Destroy(skiItem.gameObject);
            skiItem = null;
        }
        if (ski_poleItem)
        {
            GameObject.Destroy(ski_poleItem.gameObject);
            ski_poleItem = null;
        }
        if (ski_poleItem2)
        {
            GameObject.Destroy(ski_poleItem2.gameObject);
            ski_poleItem2 = null;
        }
        if (equipmentControl != null)
        {
            equipmentControl.RemoveSki();
            equipmentControl.RemoveSkipoles();
        }
    }

    /// <summary>
    /// Routes a collision by tag or name. "Pointer" objects count as collected coins,
    /// "triggerCollider" objects report the track segment, and anything else is checked as a
    /// tutorial trigger.
    /// </summary>
    void OnColliderTrigger(Collider collider, ColliderTrigger ct)
    {
        if (collider.tag.Equals("Pointer"))
        {
            GameObject.Destroy(collider.gameObject);
            skilData.GetCoinNum++;
            UpdateSnowGetNum();
            skiRole.PlayGoldEffect();
            // Achievement progress is reported on every pickup, using the running total for this
            // run.
            GameCenterData.Instance.SetCollectDiamondsAhievements(skilData.GetCoinNum);
            GameCenterData.Instance.AddCollectDiamondsNum();

        }
        else if (collider.name.Contains("triggerCollider"))
        {
            // The track name comes from a RacePartControl under the trigger's parent. The trigger
            // is destroyed either way so it reports only once.
            var par = collider.transform.parent.GetComponentInChildren<RacePartControl>();
            if (par)
            {
                UpdateTrack(par.GetTrackName());
            }
            GameObject.Destroy(collider.gameObject);
        }
        else
        {
            OnColliderGuideTrigger(collider);
        }
    }

    void UpdateSnowGetNum()
    {
        // Cancelling first keeps rapid pickups from stacking tweens and leaving the counter stuck
        // at an odd scale. Each pickup pops to 1.3x for 0.1 s, then shrinks back over 0.1 s.
        LeanTween.cancel(snowNum.gameObject);
        LeanTween.scale(snowNum.gameObject, Vector3.one * 1.3f, 0.1f).setOnComplete(() =>
         {
             LeanTween.scale(snowNum.gameObject, Vector3.one, 0.1f);
         });
        snowNum.text = skilData.GetCoinNum.ToString();
    }

    #region guide
    /// <summary>
    /// Triggers are matched by name substring and deactivated so each fires once. Unmatched names
    /// leave GuideType.None, which BeginGuide ignores. Once the tutorial is over, every trigger is
    /// skipped.
    /// </summary>
    void OnColliderGuideTrigger(Collider collider)
    {
        if (skilData.thisTimeGuideOver)
            return;
        GuideType type = GuideType.None;
        if (collider.name.Contains("GuideTrigger_Jump"))
        {
            type = GuideType.Jump;
            collider.gameObject.SetActive(false);
        }
        else if (collider.name.Contains("GuideTrigger_Left"))
        {
            type = GuideType.Left;
            collider.gameObject.SetActive(false);
        }
        else if (collider.name.Contains("GuideTrigger_Right"))
        {
            type = GuideType.Right;
            collider.gameObject.SetActive(false);
        }
        else if (collider.name.Contains("GuideTrigger_Slide"))
        {
            type = GuideType.Slide;
            collider.gameObject.SetActive(false);
        }
        BeginGuide(type);
    }

    /// <summary>
    /// Freezes the game with timeScale 0 and shows the prompt. Time stays frozen until
    /// OnDoGuideControl sets it back to 1 after the player performs the action.
    /// </summary>
    void BeginGuide(GuideType type)
    {
        if (type == GuideType.None)
            return;
        skiRole.SetGuideType(type);
        Time.timeScale = 0;
        guideControl.ShowGuide(type);
    }

    /// <summary>
    /// Each tutorial type is logged only the first time it completes, because it is then removed
    /// from needGuideType. When the list empties, the tutorial is marked over and GuideNum goes up.
    /// </summary>
    void OnDoGuideControl(GuideType type)
    {
        Time.timeScale = 1;
        guideControl.ControlAllGuide(false);
        skiRole.SetGuideType(GuideType.None);
        if (needGuideType.Contains(type))
        {
            needGuideType.Remove(type);
            switch (type)
            {
                case GuideType.Jump:
                    TallenorFlurry.LogEvent("FirstTimeFlow_5_jump_tutorial_completed");
                    break;
                case GuideType.Left:
                    TallenorFlurry.LogEvent("FirstTimeFlow_7_left_tutorial_completed");
                    break;
                case GuideType.Right:
                    TallenorFlurry.LogEvent("FirstTimeFlow_8_right_tutorial_completed");
                    break;
                case GuideType.Slide:
                    TallenorFlurry.LogEvent("FirstTimeFlow_6_duck_tutorial_completed");
                    break;
            }
        }
        if (needGuideType.Count <= 0)
        {
            skilData.thisTimeGuideOver = true;
            TallenorFlurry.LogEvent("FirstTimeFlow_9_all_tutorials_completed");
            skilData.GuideNum++;
        }
    }
    #endregion

    /// <summary>
    /// 控制速度特效
    /// </summary>
    void ControlEffect(bool show, bool special)
    {
        if (snowEffect == null)
        {
            return;
        }

        foreach (ParticleSystem effect in snowEffect)
        {
            if (show && !special)
            {
                effect.Play();
            }
            else
            {
                effect.Stop();
            }
        }

        foreach (ParticleSystem effect in specialEffect)
        {
            if (show && special)
            {
                effect.Play();
            }
            else
            {
                effect.Stop();
            }
        }
    }

    #region button click
    /// <summary>
    /// The console button flips consoleIsShow on each press. Names not handled here fall through to
    /// the base class.
    /// </summary>
    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        if (pButtonName.Equals("PauseButton"))
        {
            PausePopup.CreatePausePopup();
        }
        else if (pButtonName.Equals("Console"))
        {
            consoleIsShow = !consoleIsShow;
            console.ControlConsole(consoleIsShow);
        }
        else
        {
            base.OnButtonClickWithButtonName(button, pButtonName);
        }
    }
    #endregion

    #region pause
    /// <summary>
    /// Opens the pause popup only when the app goes to the background and only while a run is live,
    /// through ShowPausePopup.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ShowPausePopup();
        }
    }

    /// <summary>
    /// Unlike ShowPausePopup, the back button opens pause without checking isGameing.
    /// </summary>
    protected override void OnBackButtonClick()
    {
        PausePopup.CreatePausePopup();
    }
    void ShowPausePopup()
    {
        if (isGameing)
        {
            PausePopup.CreatePausePopup();
        }
    }
    #endregion

    /// <summary>
    /// The item progress bar is parked at y = -60, the same position UpdateItemProgress returns it
    /// to when an item runs out. The debug button and console are enabled only in debug store mode.
    /// </summary>
    protected override void initUI()
    {
        base.initUI();
        snowMobileProgress.transform.SetLocal_Y(-60);
        snowNum.text = "0";
        moveDistance.text = "0.0M";
        if (!TallenorDebugSettingsData.Instance.IsDebugStoreMode)
        {
            debugButton.SetActive(false);
            console.enabled = false;
        }
        else
        {
            debugButton.SetActive(true);
            console.enabled = true;
        }
    }

    #region 磁铁移动动能道具
    void UpdateProgress(float percentage)
    {
        progressBar.fillAmount = percentage;
    }
    /// <summary>
    /// itemType 1 shows the mobile icon and 2 the rocket icon; other values keep the previous
    /// sprite. A trigger slides the bar up to y = 60 and hides skis and poles. Every call sets the
    /// fill. For example, (true, 1.0, 1) shows the bar, (false, 0.4, 1) only updates the fill, and
    /// (false, 0, 1) hides the bar and brings the equipment back.
    /// </summary>
    void UpdateItemProgress(bool trigger, float progress, int itemType)
    {
        if (trigger)
        {
            if (itemType == 1)
            {
                progressTypeIcon.sprite = MobileIcon;
            }
            else if (itemType == 2)
            {
                progressTypeIcon.sprite = RocketIcon;
            }
            progressTypeIcon.SetNativeSize();
            LeanTween.moveLocalY(snowMobileProgress, 60, 0.2f);
            ControlSkidsandpoles(false);
        }
        UpdateProgress(progress);
        if (!trigger && progress <= 0)
        {
            LeanTween.moveLocalY(snowMobileProgress, -60, 0.2f);
            ControlSkidsandpoles(true);
        }
    }

    /// <summary>
    /// Flying hides skis, poles and the role's shadow and spawns coins ahead. Landing clears those
    /// coins and restores both.
    /// </summary>
    void OnTriggerFly(bool flyState)
    {
        ControlSkidsandpoles(!flyState);
        if (flyState)
        {
            //出许多雪碧在地面上
            CreateCoinGround();
            m_CurRole.Shadow.gameObject.SetActive(false);
        }
        else
        {
            environmentControl.ClearCoins();
            m_CurRole.Shadow.gameObject.SetActive(true);
        }
    }

    void ControlSkidsandpoles(bool show)
    {
        foreach (GameObject ski in equipmentControl.Skis)
        {
            if (ski != null)
            {
                ski.SetActive(show);
            }
        }
        foreach (GameObject skipole in equipmentControl.skipoles)
        {
            if (skipole != null)
            {
                skipole.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Spawns five coin rows, 100 apart, starting 50 ahead of the role. With the role at z = 100,
    /// they land at 150, 250, 350, 450 and 550.
    /// </summary>
    void CreateCoinGround()
    {
        for (int i = 0; i < 5; i++)
        {
            environmentControl.CreateFlyCoins(m_CurRole.transform.position.z + 50 + i * 100);
        }
    }
    #endregion
    #region collider AddOrdel
    /// <summary>
    /// Called with the default false on each fall and from a revive. isdebugAction = true keeps the
    /// camera following.
    /// </summary>
    public void UpdateBlood(bool isdebugAction = false)
    {
        if (!isdebugAction)
        {
            cameraControl = false;
        }
        if (skilData.NeedShowEquipAnim)
        {
            PlayEquipmentAnim();
            skilData.NeedShowEquipAnim = false;
        }

        // Child i shows its Full image when i <= CurBloodNum - 1. With three hearts and
        // CurBloodNum 2, children 0 and 1 are full and child 2 is empty; at 0, all are empty.
        int heartCount = bloodParent.childCount;
        for (int i = 0; i < heartCount; i++)
        {
            Transform tran = bloodParent.GetChild(i);
            if (i <= skilData.CurBloodNum - 1)
            {
                tran.FindChild("Full").gameObject.SetActive(true);
            }
            else
            {
                tran.FindChild("Full").gameObject.SetActive(false);
            }
        }

        // In the first flow every loss is logged. Later, losses are logged only until the revive
        // popup has been shown, so deaths after a revive are not counted as first-life losses.
        if (recordStateModel.FlowStep == 0)
        {
            if (skilData.CurBloodNum == 2)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_11_running_1st_life_lost");
            }
            else if (skilData.CurBloodNum == 1)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_11a_running_2nd_life_lost");
            }
            else if (skilData.CurBloodNum == 0)
            {
                TallenorFlurry.LogEvent("FirstTimeFlow_11b_running_3rd_life_lost");
            }
        }
        else
        {
            if (!_haveShowRevivePopup)
            {
                if (skilData.CurBloodNum == 2)
                {
                    TallenorFlurry.LogEvent("Runner_1st_life_lost");
                }
                else if (skilData.CurBloodNum == 1)
                {
                    TallenorFlurry.LogEvent("Runner_2nd_life_lost");
                }
                else if (skilData.CurBloodNum == 0)
                {
                    TallenorFlurry.LogEvent("Runner_3rd_life_lost");
                }
            }
        }

        // At zero hearts the run stops and the back button hides. The revive popup appears at most
        // once per scene, and only outside the first flow when a rewarded video is ready.
        // Otherwise game over follows after 2.5 s.
        if (skilData.CurBloodNum <= 0)
        {
            isGameing = false;
            ControlBackButton(false);

            if (!_haveShowRevivePopup && !DonotShowRevivePopup())
            {
                _haveShowRevivePopup = true;
                StartCoroutine(TallenorWait.WaitForTime(2.5f, () =>
                 {
                     TallenorMainController.ShowPopup("Popup/RevivePopup", IModalMaskType.NonMasked, TallenorAudioID.None);
                 }));
            }
            else
            {
                OnGameOver(2.5f);
            }
        }
        // Also runs at zero hearts. GetBloodEventKey then returns an empty key, so the previous
        // timer ends and no new one starts.
        RecorBloodDurationEvent();
    }

    bool _haveShowRevivePopup;
    bool DonotShowRevivePopup()
    {
        return !TallenorMainController.AdsControl.RVReady || recordStateModel.FlowStep == 0;
    }

    void ControlBackButton(bool enable)
    {
        _backButoon.SetActive(enable);
    }

    /// <summary>
    /// The track label's parent is scaled to zero outside debug mode, which hides it while leaving
    /// it active.
    /// </summary>
    void ControlUI(bool enable)
    {
        for (int i = 0; i < _uiGameObjects.Length; i++)
        {
            _uiGameObjects[i].SetActive(enable);
        }
        if (TallenorDebugSettingsData.Instance.IsDebugStoreMode)
        {
            trackInfo.transform.parent.localScale = Vector3.one;
        }
        else
        {
            trackInfo.transform.parent.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Counts the completion and flags the scene as completed right away, then shows the end popups
    /// after waittime seconds.
    /// </summary>
    void OnGameOver(float waittime)
    {
        recordStateModel.ShowCompleteTimes++;
        gameGlobalData.showSceneComplete = true;
        StartCoroutine(TallenorWait.WaitForTime(waittime, ShowGameOverPopup));
    }

    bool GameIsOver;
    /// <summary>
    /// GameIsOver is set first so that OnPopupClose drains the queue and then leaves for the map.
    /// The score view always comes first. The first branch shows rate-us and sets haveShowRateUs,
    /// so the next game takes the else branch and clears it again. There, the special offer is
    /// shown if the full version is not owned, otherwise rate-us unless NeverShow is set.
    /// </summary>
    void ShowGameOverPopup()
    {
        GameIsOver = true;
        AddPopup(() => { TallenorMainController.ShowPopup("FreeskiScoreView", IModalMaskType.NonMasked, TallenorAudioID.None); });
        if (!gameGlobalData.haveShowRateUs && !m_RateUsService.NeverShow && recordStateModel.FlowStep != 0)
        {
            AddPopup(() => { TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.NonMasked, TallenorAudioID.None); });
            gameGlobalData.haveShowRateUs = true;
        }
        else
        {
            gameGlobalData.haveShowRateUs = false;
            if (!gameGlobalData.IsPurchased(TallenorStoreID.FullVersion))
            {
                AddPopup(() =>
                {
                    if (recordStateModel.FlowStep == 0)
                    {
                        TallenorFlurry.LogEvent("FirstTimeFlow_11c_Special_offer_pop_up_open");
                    }
                    TallenorMainController.ShowPopup("SpecialOffer", IModalMaskType.NonMasked, TallenorAudioID.None);
                });
            }
            else if (!m_RateUsService.NeverShow)
            {
                AddPopup(() => { TallenorMainController.ShowPopup("Panel_RateUSPop", IModalMaskType.NonMasked, TallenorAudioID.None); });
            }
        }
    }

    Queue<Action> OpenPopupQueue;
    /// <summary>
    /// Runs the popup at once when none is showing; otherwise it waits in FIFO order for
    /// OnPopupClose.
    /// </summary>
    void AddPopup(Action popupevent)
    {
        if (OpenPopupQueue == null)
        {
            OpenPopupQueue = new Queue<Action>();
        }
        if (!TallenorMainController.isPopupShowing)
        {
            popupevent();
        }
        else
        {
            OpenPopupQueue.Enqueue(popupevent);
        }
    }

    /// <summary>
    /// After game over, each close opens the next queued popup if none is showing, and an empty
    /// queue sends the player to the map. This block does not return, so the key checks below still
    /// run.
    /// </summary>
    protected override void OnPopupClose(string key)
    {
        if (GameIsOver)
        {
            if (OpenPopupQueue != null && OpenPopupQueue.Count > 0)
            {
                if (!TallenorMainController.isPopupShowing)
                {
                    OpenPopupQueue.Dequeue()();
                }
            }
            else
            {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }
        // After a role change, the old role is hidden and a new one is built and dressed.
        if (key == "RoleSelectPopup")
        {
            m_CurRole.gameObject.SetActive(false);
            StartCoroutine(Refresh());
        }
        else if (key.Equals("starState"))
        {
            // If the scene has become unlocked, the scene-duration analytics restart and the game
            // starts through OnUnLock. Otherwise the player returns to the map.
            if (m_SceneLock && !GlobalData.IsFlurrySceneLocked(GlobalData.CurSceneID))
            {
                m_SceneLock = false;
                Flurry_EndSceneDuration(true);
                Flurry_StartSceneDuration(false);
                Flurry_SendSceneEntryState();
                OnUnLock();
                OnPurchased();
            }
            else
            {
                TallenorMainController.EnterScene(TallenorSceneID.Map);
            }
        }
        else
        {
            base.OnPopupClose(key);
        }
    }

    /// <summary>
    /// 刷新角色
    /// </summary>
    /// <returns></returns>
    IEnumerator Refresh()
    {
        yield return new WaitForEndOfFrame();
        initCharacter();
        yield return new WaitForEndOfFrame();

        shapingRoleData.ForDress(m_CurRole, roleStateModel.curGameRoleId);
        shapingRoleData.SetRoleData(m_CurRole, roleStateModel.curGameRoleId, true);
    }
    #endregion
    #region skil show change
    List<TallenorDressItemModelSet> needHideDress;
    /// <summary>
    /// Hides the "arm" dress items during the run and keeps them so ResumeSomeDress can show them
    /// again. Items the role lacks are skipped.
    /// </summary>
    void HideSomeDress()
    {
        needHideDress = new List<TallenorDressItemModelSet>();
        string[] needHideItems = new string[] { "arm" };
        foreach (string item in needHideItems)
        {
            TallenorDressItemModelSet modelset = m_CurRole.Dress.GetDressItem(item);
            if (modelset != null)
            {
                needHideDress.Add(modelset);
            }
        }
        foreach (TallenorDressItemModelSet item in needHideDress)
        {
            item.IsActive = false;
        }
    }
    void ResumeSomeDress()
    {
        // needHideDress is null when hiding never ran or was already undone, so repeated cleanup
        // does nothing.
        if (needHideDress == null)
            return;
        foreach (TallenorDressItemModelSet item in needHideDress)
        {
            item.IsActive = true;
        }
        needHideDress = null;
    }

    #endregion
    string _recordEventKey;
    /// <summary>
    /// Ends the previous timer only when the key changes, then starts the timer for the current
    /// key. An unchanged key gets TimeStart again without a TimeEnd.
    /// </summary>
    void RecorBloodDurationEvent()
    {
        if (!_recordEventKey.IsNullOrEmpty() && !_recordEventKey.Equals(GetBloodEventKey()))
        {
            TallenorFlurry.TimeEnd(_recordEventKey);
        }

        _recordEventKey = GetBloodEventKey();
        if (!_recordEventKey.IsNullOrEmpty())
        {
            TallenorFlurry.TimeStart(_recordEventKey);
        }
    }

    /// <summary>
    /// Maps hearts to a timer key: 3 to the first key, 2 to the second, 1 to the third, and
    /// anything else to empty. After the revive popup has been shown, one heart maps to the RV key
    /// instead.
    /// </summary>
    string GetBloodEventKey()
    {
        string _key = string.Empty;
        switch (skilData.CurBloodNum)
        {
            case 3:
                _key = "Runner_1st_life_duration_unlocked";
                break;
            case 2:
                _key = "Runner_2nd_life_duration_unlocked";
                break;
            case 1:
                _key = "Runner_3rd_life_duration_unlocked";
                break;
        }

        if (_haveShowRevivePopup && skilData.CurBloodNum == 1)
        {
            _key = "Runner_RV_life_duration_unlocked";
        }
        return _key;
    }
    /// <summary>
    /// Animated copies of the equipment for the fall animation. They are created on first use,
    /// reused on later falls, and destroyed in cleanCharacter.
    /// </summary>
    Animator skiItem;
    Animator ski_poleItem;
    Animator ski_poleItem2;
    /// <summary>
    /// Type 0 hides the real skis and poles and plays the fall clip on loaded copies placed at the
    /// role. Type 1 hides only the poles and animates a separate pole copy. Any other value only
    /// sets haveHideEquipment. The dress index is zero-padded, so index 7 loads "skis/skis_007".
    /// </summary>
    void PlayEquipmentAnim()
    {
        if (skilData.equipAnimType == 0)
        {
            ControlSkidsandpoles(false);
            if (skiItem == null)
            {
                GameObject temp = TallenorLoad.InstantiateOrCreate(string.Format("skis/skis_{0:D3}", recordStateModel.SkiDressIndex), null, TallenorLoad.TransStayOption.Non);
                skiItem = temp.AddComponent<Animator>();
                skiItem.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("SkiAnimControl");
            }
            skiItem.transform.position = m_CurRole.transform.position;
            skiItem.gameObject.SetActive(true);
            skiItem.Play("free_fail02", 0, 0);
            if (ski_poleItem == null)
            {
                GameObject temp = TallenorLoad.InstantiateOrCreate(string.Format("skipoles/ski_poles_{0:D3}", recordStateModel.SkiPolesDressIndex), null, TallenorLoad.TransStayOption.Non);
                ski_poleItem = temp.AddComponent<Animator>();
                ski_poleItem.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("SkipoleAnimControl");
            }
            ski_poleItem.transform.position = m_CurRole.transform.position;
            ski_poleItem.gameObject.SetActive(true);
            ski_poleItem.Play("free_fail02", 0, 0);
        }
        else if (skilData.equipAnimType == 1)
        {
            foreach (GameObject skipole in equipmentControl.skipoles)
            {
                if (skipole != null)
                {
                    skipole.SetActive(false);
                }
            }
            if (ski_poleItem2 == null)
            {
                GameObject temp = TallenorLoad.InstantiateOrCreate(string.Format("skipoles/ski_poles_{0:D3}", recordStateModel.SkiPolesDressIndex), null, TallenorLoad.TransStayOption.Non);
                ski_poleItem2 = temp.AddComponent<Animator>();
                ski_poleItem2.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("SkipoleAnimControl");
            }
            ski_poleItem2.transform.position = m_CurRole.transform.position;
            ski_poleItem2.gameObject.SetActive(true);
            ski_poleItem2.Play("free_fail02", 0, 0);
        }
        haveHideEquipment = true;
    }

    bool haveHideEquipment;
    /// <summary>
    /// Hides the animated copies and restores the real equipment only if a fall animation ran.
    /// Camera follow is re-enabled on every run start.
    /// </summary>
    void OnBeginRun()
    {
        if (haveHideEquipment)
        {
            haveHideEquipment = false;
            if (skiItem)
            {
                skiItem.gameObject.SetActive(false);
            }
            if (ski_poleItem)
            {
                ski_poleItem.gameObject.SetActive(false);
            }
            if (ski_poleItem2)
            {
                ski_poleItem2.gameObject.SetActive(false);
            }
            ControlSkidsandpoles(true);
        }
        cameraControl = true;
    }
    #region debug track info;
    [SerializeField]
    [Header("TrackInfo")]
    Text trackInfo;
    /// <summary>
    /// Written for each track trigger, but visible only in debug store mode because ControlUI
    /// scales its parent to zero otherwise.
    /// </summary>
    void UpdateTrack(string name)
    {
        trackInfo.text = "Track:" + name;
    }
    #endregion
}
