/*
 * Runs the world-map scene: a horizontally draggable strip of building buttons, a star-progress
 * bar, a rank badge and rank popup, and the guided first-time flow. Start lays out the map and
 * buttons, and OnLoadingFinished then runs the story check, the intro pan and the star fly-in,
 * while the subscribed signals (rank popup closed, name change, guide request, store update) feed
 * back into the same state. Drag input goes through OnDragEvent into UpdatePos and endInertia,
 * gated by IsCanDrag and isCanClickBtn; the intro, rank and scene-switch code turns these off and
 * on again. A building click stores a zoom target with SetTranstionPosAndScale, and
 * SwitchSceneAnim then tweens to it before entering the scene. The character is also rendered by a
 * separate camera into transparent PNG avatars in persistent storage, which are loaded back into
 * UI images.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using TabTale;
using System.IO;
using UnityEngine.Events;
using System.Collections.Generic;
using Game;
using ZenmeNia;
using UnityEngine.EventSystems;

public class GameMapSceneManager : GameGenericSceneBase
{
	/// <summary>
	/// Injected members; four of the signals are subscribed in AddListeners and released in
	/// RemoveListeners, so every AddListener there needs a matching RemoveListener.
	/// </summary>
	[Inject]
	public DragGestureSignal dragGestureSignal{ get; set; }
	[Inject]
	public ShapingNameChangeSignal shapingNameChangeSignal{ get; set; }
	/// <summary>
	/// originStar here is -1 until a star count has been recorded, and SceneFinishStar lists the
	/// scenes whose newly earned stars MapStarAnimation flies to the bar.
	/// </summary>
	[Inject]
	public ProgressData progressData{ get; set; }
	[Inject]
	public GuideToEnterSceneSignal guideToEnterSceneSignal{ get; set; }
	[Inject]
	public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }
	[Inject]
	public RankPopupCloseSignal rankCloseSignal { get; set; }
	[Inject]
	public FTUE.FTUEControl ftueContorl { get; set; }
	[Inject]
	public StoreFullPurchaseSignal storeFullPurchaseSignal { get; set; }
	/// <summary>
	/// Dispatched with false from delayShowRank, and also from OnRegister when CurRankType is
	/// non-empty.
	/// </summary>
	[Inject]
	public TallenorSceneInitFinishSignal m_SceneInitFinishSignal { get; set; }

	[SerializeField]
	private RankPopupControl m_RankPop;

	/// <summary>
	/// InitMap measures the horizontal distances from m_TopLeft to these two anchors to get the
	/// soft pan limit (leftDis) and the hard pan limit (leftMaxDis).
	/// </summary>
	[SerializeField]
	private Transform m_TopLeft;
	[SerializeField]
	private Transform m_TopImgLeft;
	[SerializeField]
	private Transform m_TopImgMaxLeft;

	[SerializeField]
	private GameObject m_MapBuildingParent;

	public GameObject MapBuildingParent
	{
		get
		{
			return m_MapBuildingParent;
		}
	}

	[SerializeField]
	private Text m_NameText;
	[SerializeField]
	private Text RankText;
	[SerializeField]
	private Image RankImage;
	[SerializeField]
	private RectTransform m_Viewport;
	[SerializeField]
	private ScrollRect m_ScrollRect;
	[SerializeField]
	private RectTransform m_ContentTrans;
	[SerializeField]
	private Image m_Starbg;
	[SerializeField]
	private Text m_StarText;
	[SerializeField]
	private Transform m_StarTarget;
	[SerializeField]
	private ParticleSystem m_GymParticle;

	[SerializeField]
	private ParticleSystem m_ClinicParticle;

	[SerializeField]
	private ParticleSystem m_StoreParticle;

	[SerializeField]
	private ParticleSystem m_CoverParticle;

	private Canvas m_MapBgCanvas;
	private Vector2 screenSize;
	/// <summary>
	/// Soft pan limit: the map rests within recordPos.x ± leftDis, and endInertia tweens it back
	/// inside this range.
	/// </summary>
	private float leftDis;
	/// <summary>
	/// Hard pan limit: a drag can overshoot up to recordPos.x ± leftMaxDis, and UpdatePos slows the
	/// drag more the deeper it goes into that overshoot zone.
	/// </summary>
	private float leftMaxDis;
	/// <summary>
	/// World position of the building strip as placed in the scene, read before InitMap shifts it
	/// left; every pan limit is measured from this value.
	/// </summary>
	private Vector3 recordPos;
	private bool isCanDrag;
	/// <summary>
	/// Starts false, so buildings can't be opened until the intro pan or the rank popup close sets
	/// it; it is also false while a drag is updating, so a drag that ends over a building doesn't
	/// open it.
	/// </summary>
	private bool isCanClickBtn;
	private MapHouseButton[] buttons;
	/// <summary>
	/// Buttons whose scenes were locked at start and were greyed out; StoreUpdate turns them white
	/// again once their scene unlocks.
	/// </summary>
	private List<MapHouseButton> lockHouseBtns;

	/// <summary>
	/// The multi-touch setting saved in OnRegister and put back in OnUnRegister.
	/// </summary>
	private bool recordTouch;

	/// <summary>
	/// Setting this also enables or disables the privacy button, so that button follows the same
	/// lock as map dragging.
	/// </summary>
	private bool IsCanDrag {
		get {
			return isCanDrag;
		}
		set {
			isCanDrag = value;
			privacyBtn.enabled = isCanDrag;
		}
	}

	[SerializeField]
	private UnityEngine.UI.GraphicRaycaster mapRayCastControl;
	[SerializeField]
	private TallenorPrivacyPolicyButton privacyBtn;
	/// <summary>
	/// Last known lock state of FreeStyleSkiing; MapStarAnimation compares it with the live state
	/// so the lock/unlock analytics event is logged only when the state changes.
	/// </summary>
	private bool mainSceneIsLock;
	/// <summary>
	/// Set when CurRankType is non-empty; MapAnimation then jumps the map to the saved CurMapPos
	/// instead of panning, and clears the flag.
	/// </summary>
	private bool changePos = false;
	[SerializeField]
	private int m_lastRank;

	public UnityEngine.UI.Image m_RankUp;
	public UnityEngine.UI.Image m_RankDown;

	[SerializeField]
	private UnityEngine.UI.Text m_tempRankText;

	/// <summary>
	/// The list must exist before InitMapUIs fills it. InitMap leaves the map shifted left by
	/// leftDis, so the later intro pan to +leftDis slides it across by 2 × leftDis. OnRankChange
	/// lets the popup refresh the badge.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		lockHouseBtns = new List<MapHouseButton> ();
		InitMap ();
		InitMapUIs ();
		RankItemData.Instance.IsLevelup ();
		ChangeName (gameGlobalData.curRoleInfos.name);
		m_RankPop.OnRankChange = UpdateRank;
		StartCoroutine (delayShowRank ());
	}

	/// <summary>
	/// Waits one frame so the scene's UI exists before a popup opens. The two CurRankType values
	/// choose between the rank popup and the video popup, and any non-empty value makes the intro
	/// restore the saved map position.
	/// </summary>
	private IEnumerator delayShowRank()
	{
		yield return new WaitForEndOfFrame ();

		if (gameGlobalData.CurRankType == "videoClicic") {
			OpenRankPopup ();
		}
		if (gameGlobalData.CurRankType == "videoPOPClicic") {
            ZenmeNia.TallenorMainController.ShowPopup("jump_video/jump_video_popup", TabTale.IModalMaskType.NonMasked, Game.TallenorAudioID.None);
		}
		if (gameGlobalData.CurRankType != string.Empty) {
            changePos = true;
		}
         
        m_SceneInitFinishSignal.Dispatch(false);
	}

	/// <summary>
	/// The star bar is filled before base registration. Multi-touch is off for this scene so drags
	/// come from a single finger; the old value is restored on unregister.
	/// </summary>
	protected override void OnRegister() 
	{
		InitStarProcess ();

		base.OnRegister ();
        recordTouch = Input.multiTouchEnabled;
        Input.multiTouchEnabled = false;
		if (gameGlobalData.CurRankType != string.Empty) {
            m_SceneInitFinishSignal.Dispatch(false);

		}
	}

	protected override void OnUnRegister() 
	{
		base.OnUnRegister ();
		Input.multiTouchEnabled = recordTouch;
	}

	/// <summary>
	/// InitStoryUIs runs here, before listeners are attached, so maxStar and the hidden guide UI
	/// are set before any signal or animation reads them.
	/// </summary>
	protected override void AddListeners ()
	{
		base.AddListeners ();

		InitStoryUIs ();

		rankCloseSignal.AddListener(RankPopupClose);
		shapingNameChangeSignal.AddListener (ChangeName);
		guideToEnterSceneSignal.AddListener (OnGuideButtonClick);
		storeUpdateSignal.AddListener (StoreUpdate);
	}

	protected override void RemoveListeners ()
	{
		rankCloseSignal.RemoveListener (RankPopupClose);
		shapingNameChangeSignal.RemoveListener (ChangeName);
		guideToEnterSceneSignal.RemoveListener (OnGuideButtonClick);
		storeUpdateSignal.RemoveListener (StoreUpdate);
		base.RemoveListeners ();
	}

	/// <summary>
	/// ProcessCheckStory must run first: for FlowStep 2, StartFlowThirdStep sets FlowStep to 3
	/// before its first yield, so MapAnimation, started right after, already sees step 3 and shows
	/// the jump guide.
	/// </summary>
	protected override void OnLoadingFinished ()
	{
		base.OnLoadingFinished ();

        ProcessCheckStory();
        StartCoroutine(MapAnimation());
        StartCoroutine(MapStarAnimation());
        checkFirstFlowFinish();
	}

    /// <summary>
    /// Registers notifications once: the first time the first-time flow is seen as finished, a
    /// persistent flag in the record model is set so later visits skip it.
    /// </summary>
    private void checkFirstFlowFinish()
    {
        TallenorGlobalRecordModel recordModel = TallenorRoot.GetInstance<TallenorGlobalRecordModel>(null);
        if (gameGlobalData.FirstTimeFlowFinished && recordModel.FirstTimeFlowOver == false)
        {
            recordModel.FirstTimeFlowOver = true;
            TallenorMainController.PluginManager.RegisterNotifications();
            return;
        }
    }

    /// <summary>
    /// Switches the character to the map animator and starts the avatar capture that renders and
    /// saves the portrait images.
    /// </summary>
    protected override void initCharacter()
    {
        base.initCharacter();

        m_CurRole.Animation.SetAnimatorController("MapAnimator");

        StartCoroutine(TakeCharacterAvatarImage());
    }

    [SerializeField]
    private Image m_avatarImage;
    
    [SerializeField]
    private Camera m_avatarCamera;

    /// <summary>
    /// The avatar camera and sprite are released before base teardown; the null checks cover a
    /// camera that was already destroyed or never assigned.
    /// </summary>
    protected override void PlayEnd()
    {
        if (m_avatarCamera != null)
        {
            GameObject.Destroy(m_avatarCamera.gameObject);
        }

        if (m_avatarImage != null && m_avatarImage.sprite != null)
        {
            m_avatarImage.sprite = null;
        }

        base.PlayEnd();
    }

    /// <summary>
    /// Re-enables the map raycaster that OpenProfile and videobutton turn off, so the map can be
    /// clicked again after any popup closes.
    /// </summary>
    protected override void OnPopupClose(string key)
    {
        base.OnPopupClose(key);

        if (key == "RoleSelectPopup")
        {
            m_NameText.text = gameGlobalData.curRoleInfos.name;
        }

        mapRayCastControl.enabled = true;
    }

	/// <summary>
	/// Undoes OpenRankPopup: drag, building clicks and scrolling come back, and the four building
	/// particle effects are shown again.
	/// </summary>
	private void RankPopupClose()
	{
		IsCanDrag = true;
		isCanClickBtn = true;
		m_ScrollRect.enabled = true;
		m_GymParticle.gameObject.SetActive (true);
		m_StoreParticle.gameObject.SetActive (true);
		m_ClinicParticle.gameObject.SetActive (true);
		m_CoverParticle.gameObject.SetActive (true);
	}

	/// <summary>
	/// Shows the old star count (originStar) so MapStarAnimation can count up from it; -1 means
	/// nothing was recorded, so the current count is used. Example: originStar 1 and maxStar 3 give
	/// "1 / 3" and a fill of about 0.333.
	/// </summary>
	private void InitStarProcess()
	{
		if (progressData.originStar == -1) {
			progressData.originStar = recordStateModel.currentStar;
		}
		m_StarText.text = string.Format ("{0} / {1}", progressData.originStar.ToString (), recordStateModel.maxStar.ToString ());
		m_Starbg.fillAmount = (progressData.originStar*1.0f) / (recordStateModel.maxStar);
	}

	/// <summary>
	/// The viewport is sized to the map canvas. The strip starts at recordPos.x - leftDis and
	/// MapAnimation pans it to recordPos.x + leftDis; with leftDis 2, for example, the intro moves
	/// it 4 world units.
	/// </summary>
	private void InitMap()
	{
		UpdateRank ();

		leftDis = Mathf.Abs(m_TopImgLeft.position.x - m_TopLeft.position.x);
		leftMaxDis = Mathf.Abs (m_TopImgMaxLeft.position.x - m_TopLeft.position.x);
		recordPos = m_MapBuildingParent.transform.position;
		m_MapBgCanvas = m_ScrollRect.GetComponentInParent<Canvas>();
		screenSize = m_MapBgCanvas.GetComponent<RectTransform>().GetSize();
		m_Viewport.SetSize(screenSize);
		m_ScrollRect.onValueChanged.AddListener(OnScrollValueChange);
		m_MapBuildingParent.transform.position = new Vector3(recordPos.x - leftDis, 0, 0);
	}

	/// <summary>
	/// Ranks up to 3 use a medal sprite and higher ranks use suffixed text. In the nested choice, 1
	/// and 2 pick their own sprites and any other value of 3 or less, 0 included, picks the
	/// third-place sprite.
	/// </summary>
	private void UpdateRank()
	{
		int curRank = recordStateModel.CharacterLastIndex;

		if (curRank <= 3) {
			RankImage.gameObject.SetActive (true);
			RankText.gameObject.SetActive (false);
			string spriteName = (curRank == 1) ? "ranking_1st" : ((curRank == 2) ? "ranking_2nd" : "ranking_3rd");
			TallenorSprite.SetSprite (RankImage, spriteName, true);
		} else {
			RankImage.gameObject.SetActive (false);
			RankText.gameObject.SetActive (true);
			RankText.text = CCTool.RankSuffix (curRank);
		}
	}

	/// <summary>
	/// Every building button sends clicks to OnMapButtonClick. Buttons for locked scenes have all
	/// child images tinted grey (150/255) and are stored for StoreUpdate. Coming back from
	/// FreeStyleSkiing after the first-time flow logs that scene's current lock state.
	/// </summary>
	private void InitMapUIs()
	{
		mainSceneIsLock = gameGlobalData.IsSceneLock (TallenorSceneID.FreeStyleSkiing);
		buttons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].onButtonClick = OnMapButtonClick;

			if (gameGlobalData.IsSceneLock (buttons [i].m_SceneID)) {
				Image[] pImages = buttons [i].GetComponentsInChildren<Image> ();
				foreach (Image pImage in pImages) {
					pImage.color = new Color32 (150, 150, 150, 255);
				}
				lockHouseBtns.Add (buttons[i]);
			}
		}
		if (gameGlobalData.FirstTimeFlowFinished && gameGlobalData.FrontSceneID == TallenorSceneID.FreeStyleSkiing) {
			if (mainSceneIsLock) {
				TallenorFlurry.LogEvent ("Main_Scene_Lock");
			} else {
				TallenorFlurry.LogEvent ("Main_Scene_Unlocked");
			}
		}
	}

	/// <summary>
	/// CloseRank is handled before the IsCanDrag gate, so the rank popup can still be closed while
	/// every other button, including base handling, is ignored.
	/// </summary>
	protected override void OnButtonClickWithButtonName (TallenorUINormalButton button, string pButtonName)
	{
		if (pButtonName == "CloseRank") {
			m_RankPop.CloseBtnClick ();
			// At flow step 1 the rank popup is the map's story, so its close is the story's close.
			if (recordStateModel.FlowStep == 1 && ftueContorl.NeedShowDialog) {
				ftueContorl.HaveShowRankStory = true; // the popup has told the rank story
				ftueContorl.ProcessCheckStory (null, OnDialogClose);
			}
		}
		if (!IsCanDrag) {
			return;
		}
		// Any accepted button press dismisses the makeup tip hand.
		if (muTipHand.activeSelf) {
			muTipHand.SetActive (false);
		}
		base.OnButtonClickWithButtonName (button, pButtonName);
		switch (pButtonName) {
		// OpenProfile and videobutton turn off the map raycaster; OnPopupClose turns it back on.
		case "OpenProfile":
			TallenorMainController.ShowPopup("ProfilePopup",IModalMaskType.Masked);
			mapRayCastControl.enabled = false;
			break;
		case "rankbutton":
			OpenRankPopup ();
			break;
		case "videobutton":
			TallenorMainController.ShowPopup("jump_video/jump_video_popup",IModalMaskType.NonMasked);
			mapRayCastControl.enabled = false;
			break;
		case "MapStore":
            StoreFlurryManager.mainStoreName = "buttonStore";
            TallenorMainController.Instance.ShowMainStorePopup(button.transform.position, Game.TallenorStoreID.FullVersion);
			break;
		case "MapStore_build":
            StoreFlurryManager.mainStoreName = "buildingStore";
            TallenorMainController.Instance.ShowMainStorePopup(button.transform.position, Game.TallenorStoreID.FullVersion);

			break;
		// Accepted but does nothing.
		case "ContestGod":

			break;
		case "GoRunner":
            TallenorMainController.EnterScene(TallenorSceneID.FreeStyleSkiing);
			break;
		}
	}

	/// <summary>
	/// Keys Q, W, E, R and T set the contest score to 1 through 5 and write an error-level log line
	/// each time.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Q)) {
			gameGlobalData.SetContestScore (1);
			Debug.LogError ("赋值一级粉丝");
		}
		if (Input.GetKeyDown (KeyCode.W)) {
			gameGlobalData.SetContestScore (2);
			Debug.LogError ("赋值二级粉丝");
		}
		if (Input.GetKeyDown (KeyCode.E)) {
			gameGlobalData.SetContestScore (3);
			Debug.LogError ("赋值三级粉丝");
		}
		if (Input.GetKeyDown (KeyCode.R)) {
			gameGlobalData.SetContestScore (4);
			Debug.LogError ("赋值四级粉丝");
		}
		if (Input.GetKeyDown (KeyCode.T)) {
			gameGlobalData.SetContestScore (5);
			Debug.LogError ("赋值五级粉丝");
		}
	}

	/// <summary>
	/// Hides the building particle effects while the rank popup is open; RankPopupClose shows them
	/// again. jump is passed through to the popup unchanged.
	/// </summary>
	private void OpenRankPopup(string jump = null)
	{
		m_RankPop.gameObject.SetActive (true);
		m_RankPop.ShowRankPopup (jump);
		m_GymParticle.gameObject.SetActive (false);
		m_ClinicParticle.gameObject.SetActive (false);
		m_StoreParticle.gameObject.SetActive (false);
		m_CoverParticle.gameObject.SetActive (false);
	}

	/// <summary>
	/// Ignored until isCanClickBtn is set. FreeStyleSkiing opens only when all stars are collected,
	/// otherwise the star-state popup shows instead, and buttons with scene None do nothing. The
	/// zoom target must be set before SwitchSceneAnim reads it.
	/// </summary>
	void OnMapButtonClick(MapHouseButton button)
	{
		if (!isCanClickBtn) {
			return;
		}
		if (muTipHand.activeSelf) {
			muTipHand.SetActive (false);
		}
		if (recordMuByFirstFlow && button.m_SceneID == TallenorSceneID.MakeUp) {
			TallenorFlurry.LogEvent ("FirstTimeFlow_21_MU_Enter");
		}
		if (button.m_SceneID == TallenorSceneID.FreeStyleSkiing && recordStateModel.currentStar < recordStateModel.maxStar) {
			TallenorMainController.ShowPopup ("StarStatePopup", IModalMaskType.NonMasked);
			return;
		}


		if (button.m_SceneID == TallenorSceneID.None) {
			return;
		}
		SetTranstionPosAndScale (button.m_SceneID);
		m_ScrollRect.enabled = false;
		StartCoroutine (SwitchSceneAnim (button));
	}

	/// <summary>
	/// Same transition as a building click, but with none of the click gates; used by the guide
	/// signal and the guided coroutines. It re-reads the buttons, takes the first one with a
	/// matching scene, and does nothing if none matches.
	/// </summary>
	void OnGuideButtonClick(TallenorSceneID sceneID)
	{
		buttons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
		for (int i = 0; i < buttons.Length; i++) {
			if (buttons [i].m_SceneID == sceneID) {
				SetTranstionPosAndScale (sceneID);
				m_ScrollRect.enabled = false;
				StartCoroutine (SwitchSceneAnim (buttons [i]));
				break;
			}
		}
	}

	/// <summary>
	/// Moves the stored rank up by one. Values of 2 or less are set to 2 first, so the result is
	/// never below 1. It then shows the up arrow if the new rank is at or better than m_lastRank.
	/// Landing on 90 or 50 skips to 92 or 52; for example 91 becomes 90 and then 92.
	/// </summary>
	private void UpdateTempRank()
	{
		if (recordStateModel.CharacterLastIndex <= 2) {
			recordStateModel.CharacterLastIndex = 2;
		}
		recordStateModel.CharacterLastIndex--;
		if (recordStateModel.CharacterLastIndex <= m_lastRank) {
			m_RankUp.gameObject.SetActive (true);
			m_RankDown.gameObject.SetActive (false);
		} else {
			m_RankUp.gameObject.SetActive (false);
			m_RankDown.gameObject.SetActive (true);
		}

		if (recordStateModel.CharacterLastIndex == 90) {
			recordStateModel.CharacterLastIndex = 92;
		} else if (recordStateModel.CharacterLastIndex == 50) {
			recordStateModel.CharacterLastIndex = 52;
		}

		m_lastRank = recordStateModel.CharacterLastIndex;
	}

	/// <summary>
	/// Locks drag and scroll. The guided steps hand off to their guide coroutines and return with
	/// input still locked, leaving the unlock to those coroutines or to the rank popup's close.
	/// Otherwise it pans for 2.5 s or restores the saved position, unlocks, and decides whether to
	/// open the rank popup.
	/// </summary>
	private IEnumerator MapAnimation()
	{
		m_tempRankText.text = recordStateModel.CharacterLastIndex.ToString ();
		IsCanDrag = false;
		m_ScrollRect.enabled = false;
		if (recordStateModel.FlowStep == 2 || (recordStateModel.FlowStep == 1 && ftueContorl.HaveShowRankStory)) {
			StartCoroutine (showGuideDUScene ());
			yield break;
		} else if (recordStateModel.FlowStep == 3 && !ftueContorl.haveShowFinishJump) {
			StartCoroutine (showGuideJumpScene ());
			yield break;
		}

        if (!changePos) {
			LeanTween.moveX (m_MapBuildingParent.gameObject, recordPos.x + leftDis, 2.5f).setEase (LeanTweenType.easeOutQuad);
		} else {
			m_MapBuildingParent.transform.position = gameGlobalData.CurMapPos;
		}
		changePos = false;
		yield return new WaitForSeconds (2.5f);
		Camera.main.targetTexture = null;
		IsCanDrag = true;
		isCanClickBtn = true;
		m_ScrollRect.enabled = true;
		Debug.LogError (recordStateModel.FlowStep);
		// During the dialog flow the popup opens only at steps 1 and 4; outside it, a pending rank
		// story or a runner or slider display in the popup opens it.
		if (ftueContorl.NeedShowDialog) {
			if (recordStateModel.FlowStep == 1 || recordStateModel.FlowStep == 4) {
				OpenRankPopup ();
			}
		} else if (ftueContorl.CanShowRankStory ()) {
			OpenRankPopup ();
		} else if (m_RankPop.RunnerShow || m_RankPop.SliderShow) {
			OpenRankPopup ();
		}

		m_tempRankText.text = recordStateModel.CharacterLastIndex.ToString ();
	}

	/// <summary>
	/// Passed as the close callback to ftueContorl.ProcessCheckStory when CloseRank is pressed in
	/// step 1; it closes the popup, restores input, and moves on to the dress-up guide.
	/// </summary>
	public void OnDialogClose()
	{
		m_RankPop.CloseBtnClick ();
		RankPopupClose ();
		TallenorFlurry.LogEvent ("FirstTimeFlow_12a_ranking_closed");
		StartCoroutine (showGuideDUScene ());
	}

	/// <summary>
	/// Pans to the right limit, zooms the focus highlight (scale 2) onto the dress-up building,
	/// places the hand tip, and waits for that highlight's button to be pressed. It then hides the
	/// highlight (scale 0), enters DressUp, and records FlowStep 2.
	/// </summary>
	private IEnumerator showGuideDUScene()
	{
		LeanTween.moveX (m_MapBuildingParent.gameObject, recordPos.x + leftDis, 0.8f).setEase (LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (1.0f);
		TallenorFlurry.LogEvent ("FirstTimeFlow_14_DU_Invitation");
		focusUIParent.transform.localScale = Vector3.one * 2;
		focusUIParent.transform.position = duBuilding.transform.position;
		handTipParent.SetActive (true);
		handTipParent.transform.position = duHandPoint.transform.position;
		yield return StartCoroutine(ProcessGuideButtonEvent());
		TallenorStoryDialogManager.Instance.OnMaskClose();
		yield return new WaitForSeconds (0.5f);
		focusUIParent.transform.localScale = Vector3.zero;
		handTipParent.SetActive (false);
		OnGuideButtonClick (TallenorSceneID.DressUp);
		TallenorFlurry.LogEvent ("FirstTimeFlow_15_DU_Enter");
		recordStateModel.FlowStep = 2;
		TallenorFlurry.LogEvent ("FirstTimeFlow_13_story_completed");
	}

	/// <summary>
	/// Same guided pattern as showGuideDUScene, but it moves the strip to local x -822 and leads
	/// into the Jump scene without changing FlowStep.
	/// </summary>
	private IEnumerator showGuideJumpScene()
	{
		LeanTween.moveLocalX (m_MapBuildingParent, -822, 1.0f).setEase (LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (1.5f);
		TallenorFlurry.LogEvent ("FirstTimeFlow_18_Jump_Invitation");
		focusUIParent.transform.localScale = Vector3.one * 2;
		focusUIParent.transform.position = showBuilding.transform.position;
		handTipParent.SetActive (true);
		handTipParent.transform.position = showHandPoint.transform.position;
		yield return StartCoroutine(ProcessGuideButtonEvent());
		TallenorStoryDialogManager.Instance.OnMaskClose();
		yield return new WaitForSeconds (0.5f);
		focusUIParent.transform.localScale = Vector3.zero;
		handTipParent.SetActive (false);
		OnGuideButtonClick (TallenorSceneID.Jump);
		TallenorFlurry.LogEvent ("FirstTimeFlow_19_Jump_Enter");
	}

	/// <summary>
	/// Same guided pattern, leading into the Restaurant scene and marking the entry as coming from
	/// the invite click.
	/// </summary>
	private IEnumerator showGuideRestaurantScene()
	{
		LeanTween.moveLocalX (m_MapBuildingParent, -822, 1.0f).setEase (LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (1.5f);
		focusUIParent.transform.localScale = Vector3.one * 2;
		focusUIParent.transform.position = restaurantBuilding.transform.position;
		handTipParent.SetActive (true);
		handTipParent.transform.position = restaurantHandPoint.transform.position;
		yield return StartCoroutine(ProcessGuideButtonEvent());
		TallenorStoryDialogManager.Instance.OnMaskClose();
		yield return new WaitForSeconds (0.5f);
		focusUIParent.transform.localScale = Vector3.zero;
		handTipParent.SetActive (false);
		OnGuideButtonClick (TallenorSceneID.Restaurant);
		GameGlobalData.m_SpecialSceneEntryFrom = SceneEntryFrom.Fron_Invite_Click;
	}

    /// <summary>
    /// Waits for a click on the first Button under focusUIParent. Time.time + float.MaxValue acts
    /// as "never", and the click sets time to 0, so the loop exits on the next frame check.
    /// RemoveAllListeners afterwards also clears any other listeners on that button.
    /// </summary>
    private IEnumerator ProcessGuideButtonEvent()
    {
        Button pButton = focusUIParent.GetComponentInChildren<Button>();
        float time = Time.time + float.MaxValue;
        pButton.onClick.AddListener(()=> 
            {
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
                time = 0f;
            }
        );
        while (time > Time.time)
        {
            yield return new WaitForEndOfFrame();
        }
        pButton.onClick.RemoveAllListeners();
    }

	/// <summary>
	/// With no scenes queued, it only shows the current stars and records them as originStar.
	/// Otherwise it starts from originStar, flies one star per queued scene from its building to
	/// the star target, waits for the 1.5 s flight, and then shows the new total.
	/// </summary>
	private IEnumerator MapStarAnimation()
	{

		if (progressData.SceneFinishStar.Count == 0) {
			m_StarText.text = string.Format ("{0} / {1}", recordStateModel.currentStar.ToString (), recordStateModel.maxStar.ToString ());
			m_Starbg.fillAmount = (recordStateModel.currentStar*1.0f) / (recordStateModel.maxStar);
			progressData.originStar = recordStateModel.currentStar;
            yield return new WaitForEndOfFrame();
		} else {
			if (progressData.originStar == -1) {
				progressData.originStar = recordStateModel.currentStar;
			}
			m_StarText.text = string.Format ("{0} / {1}", progressData.originStar, recordStateModel.maxStar);
			m_Starbg.fillAmount = (progressData.originStar*1.0f) / (recordStateModel.maxStar);

			foreach (TallenorSceneID sceneID in progressData.SceneFinishStar) {
				Vector3 fromPos = GetMapUIPos (sceneID);
				// The target is converted into the strip's local space because each star is
				// parented to the strip and moved in local coordinates.
				Vector3 tarPos = m_MapBuildingParent.transform.InverseTransformPoint (m_StarTarget.position);
				var star = Instantiate (Resources.Load ("MapStar", typeof(GameObject))) as GameObject;
				star.transform.SetParent (m_MapBuildingParent.transform);
				star.transform.localRotation = Quaternion.identity;
				star.transform.localScale = Vector3.one;
				star.transform.localPosition = fromPos;
				star.layer = m_MapBuildingParent.layer;

				LeanTween.moveLocal (star, tarPos, 1.5f);
				// The scale tween runs slightly longer than the 1.5 s move and destroys the star
				// when it finishes, so the star is removed only after it arrives.
				LeanTween.scale (star, Vector3.one * 0.5f, 1.52f).setDestroyOnComplete (true);
				TallenorAudio.PlaySound(TallenorAudioID.Button_Click_06);
			}
			yield return new WaitForSeconds (1.5f);
			progressData.originStar = recordStateModel.currentStar;
			LeanTween.scale (m_StarTarget.gameObject, m_StarTarget.localScale * 1.3f, 0.2f).setLoopPingPong ().setRepeat (2);
			TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
			progressData.CleanSceneFinishStar ();
			m_StarText.text = string.Format ("{0} / {1}", recordStateModel.currentStar.ToString (), recordStateModel.maxStar.ToString ());
			m_Starbg.fillAmount = (recordStateModel.currentStar*1.0f) / (recordStateModel.maxStar);
			// A full bar means every star is collected, so the FreeStyleSkiing building loses its
			// grey lock tint.
			if (m_Starbg.fillAmount == 1) {
				buttons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
				for (int i = 0; i < buttons.Length; i++) {
					if (buttons [i].m_SceneID == TallenorSceneID.FreeStyleSkiing) {
						Image[] pImages = buttons [i].GetComponentsInChildren<Image> ();
						foreach (Image pImage in pImages) {
							pImage.color = Color.white;
						}
					}
				}
			}
			// XOR is true only when the lock state differs from the stored one, so each change is
			// logged once.
			if (gameGlobalData.FirstTimeFlowFinished && mainSceneIsLock ^ gameGlobalData.IsSceneLock (TallenorSceneID.FreeStyleSkiing)) {
				
				mainSceneIsLock = gameGlobalData.IsSceneLock (TallenorSceneID.FreeStyleSkiing);
				if (mainSceneIsLock) {
					TallenorFlurry.LogEvent ("Main_Scene_Lock");
				} else {
					TallenorFlurry.LogEvent ("Main_Scene_Unlocked");
				}
			}
			ParticleSystem ps = m_StarTarget.parent.GetComponentInChildren<ParticleSystem> ();
			ps.Play ();
		}
	}
	[Inject]
	public TallenorStoreControl StoreControl{get;set;}

	/// <summary>
	/// Buttons unlocked by a purchase lose their grey tint. Owning SkiRunner forces the star count
	/// to 3 of 3; the check doesn't depend on the loop index, so any non-empty button list gives
	/// the same result. The star animation is then rerun to show the new count.
	/// </summary>
	private void StoreUpdate()
	{
		for (int i = 0; i < lockHouseBtns.Count; i++) {
			if (!gameGlobalData.IsSceneLock (lockHouseBtns [i].m_SceneID)) {
				Image[] pImages = lockHouseBtns [i].GetComponentsInChildren<Image> ();
				foreach (Image pImage in pImages) {
					pImage.color = new Color32 (255, 255, 255, 255);
				}
			}
		}

		buttons = m_MapBuildingParent.GetComponentsInChildren<MapHouseButton>();
		for (int i = 0; i < buttons.Length; i++) {

			if (StoreControl.IsPurchased (TallenorStoreID.SkiRunner)) {
				recordStateModel.currentStar = 3;
				recordStateModel.maxStar = 3;
			}
		}

		if (StoreControl.IsPurchased (TallenorStoreID.FullVersion)) {
			storeFullPurchaseSignal.Dispatch ();
		}
		StartCoroutine (MapStarAnimation ());
	}
	/// <summary>
	/// Local position of the first button for the scene, within the building strip; it falls back
	/// to the origin when no button matches. It uses the buttons array last assigned.
	/// </summary>
	private Vector3 GetMapUIPos(TallenorSceneID sceneID)
	{
		for (int i = 0; i < buttons.Length; i++) {
			if (buttons [i].m_SceneID == sceneID) {
				return buttons [i].transform.localPosition;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The EventSystem is off during the zoom so no other click can start a second transition. If
	/// the strip is already at the target local position the tween is skipped; otherwise the 1 s
	/// wait covers the 0.8 s tweens before the scene is entered.
	/// </summary>
	private IEnumerator SwitchSceneAnim(MapHouseButton button)
	{
		if (EventSystem.current != null) {
			EventSystem.current.enabled = false;
		}
		IsCanDrag = false;
		if (!m_MapBuildingParent.transform.localPosition.Equals (targetUIPos)) {
			LeanTween.scale (m_MapBuildingParent, targetUIScale, 0.8f).setEase (LeanTweenType.easeOutQuad);
			LeanTween.moveLocal (m_MapBuildingParent, targetUIPos, 0.8f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (1f);
		}
		if (EventSystem.current != null) {
			EventSystem.current.enabled = true;
		}
        TallenorMainController.EnterScene(button.m_SceneID);
	}
				

	/// <summary>
	/// Local position and scale that the strip is tweened to for each scene's zoom; DressUp, for
	/// example, uses 1.5× at (680, 180). A scene not listed keeps whatever target was set before,
	/// which starts as the origin at unit scale.
	/// </summary>
	private void SetTranstionPosAndScale(TallenorSceneID sceneID)
	{
		switch (sceneID) {
		case TallenorSceneID.Clinic:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (-1210, 170, 0);
			break;
		case TallenorSceneID.DressUp:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (680, 180, 0);
			break;
		case TallenorSceneID.CoverShoot:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (-1600, -150, 0);
			break;
		case TallenorSceneID.Jump:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (-1445, -125, 0);
			break;
		case TallenorSceneID.HairSalon:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (1180, 80, 0);
			break;
		case TallenorSceneID.MakeUp:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (450, -170, 0);
			break;
		case TallenorSceneID.Party:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (950, -90, 0);
			break;
		case TallenorSceneID.Spa:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (-310, -180, 0);
			break;
		case TallenorSceneID.Restaurant:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (-810, 0, 0);
			break;
		case TallenorSceneID.FreeStyleSkiing:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (0, 0, 0);
			break;
		case TallenorSceneID.SkiEquipment:
			targetUIScale = Vector3.one * 1.5f;
			targetUIPos = new Vector3 (-1000, -180, 0);
			break;
		default:
			break;
		}
	}

	private Vector3 targetUIPos = Vector3.zero;
	private Vector3 targetUIScale = Vector3.one;

	/// <summary>
	/// Updated phases move the strip and block building clicks; the Ended phase unblocks clicks and
	/// continues the motion with inertia from the last delta.
	/// </summary>
	void OnDragEvent(DragGesture pDragGesture)
	{
		if (!IsCanDrag) {
			return;
		}
		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
			break;
		case ContinuousGesturePhase.Updated:
			isCanClickBtn = false;
			UpdatePos (pDragGesture.DeltaMove.x);
			break;
		case ContinuousGesturePhase.Ended:
			isCanClickBtn = true;
			StartCoroutine (endInertia (pDragGesture.DeltaMove.x));
			break;
		}
	}

	private Vector3 m_LastContentPos;

	/// <summary>
	/// Outside [-0.1, 1.1] the content snaps back to the last position accepted and inertia stops;
	/// strictly inside (0, 1) inertia is turned back on. In the small overscroll bands the inertia
	/// setting is left as it was. The position is recorded on every call, including after a snap.
	/// </summary>
	private void OnScrollValueChange(Vector2 value)
	{
		if (value.x > 1.1f || value.x < -0.1f) {
			m_ContentTrans.localPosition = m_LastContentPos;
			m_ScrollRect.inertia = false;
		} else if(value.x > 0.0f && value.x < 1.0f){
			m_ScrollRect.inertia = true;
		}
		m_LastContentPos = m_ContentTrans.localPosition;
	}

	private void ChangeName(string name)
	{
		m_NameText.text = name;
	}

	/// <summary>
	/// The base speed factor is 0.6 scaled by 960 / Screen.width, so a 1920-pixel screen gives 0.3.
	/// Past the soft limit this factor is multiplied by 1 - overshoot / (leftMaxDis - leftDis), so
	/// halfway into the overshoot zone it drops to 0.15. The step is disx × deltaTime × factor,
	/// clamped to ±leftMaxDis.
	/// </summary>
	private void UpdatePos(float disx)
	{
		float tempX = m_MapBuildingParent.transform.position.x;
		float tempDis = 0.6f;
		tempDis = 960.0f / Screen.width * (tempDis);
		if (tempX > recordPos.x + leftDis || tempX < recordPos.x - leftDis) {
			float testDis = 0.0f;
			if (tempX > recordPos.x + leftDis) {
				testDis = tempX - (recordPos.x + leftDis);
			} else {
				testDis = recordPos.x - leftDis - tempX;
			}
			float tempDisX = leftMaxDis - leftDis;
			tempDis = tempDis * (1 - testDis / tempDisX);
		}
		tempX = m_MapBuildingParent.transform.position.x + disx * (Time.deltaTime) * (tempDis);
		tempX = Mathf.Clamp (tempX, recordPos.x - leftMaxDis, recordPos.x + leftMaxDis);
		m_MapBuildingParent.transform.position = new Vector3 (tempX, m_MapBuildingParent.transform.position.y, m_MapBuildingParent.transform.position.z);
	}

	/// <summary>
	/// Replays the last drag delta over up to 20 frames, scaled by 19/20 down to 0/20. It stops
	/// early once the strip reaches a soft limit, then tweens back to that limit in 0.2 s if the
	/// strip is strictly past it.
	/// </summary>
	private IEnumerator endInertia(float disx)
	{
		int frames = 20;
		int i = frames;
		float mLerpPosX;
		while (i > 0) {
			i--;

			UpdatePos(disx*i/frames);
			mLerpPosX = m_MapBuildingParent.transform.position.x;
			if (mLerpPosX <= recordPos.x - leftDis || mLerpPosX >= recordPos.x + leftDis) {
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
		mLerpPosX = m_MapBuildingParent.transform.position.x;
		if (mLerpPosX < recordPos.x - leftDis) {
			LeanTween.moveX (m_MapBuildingParent, recordPos.x - leftDis, 0.2f).setEase (LeanTweenType.easeOutQuad);
		} else if (mLerpPosX > recordPos.x + leftDis) {
			LeanTween.moveX (m_MapBuildingParent, recordPos.x + leftDis, 0.2f).setEase (LeanTweenType.easeOutQuad);
		}
	}

	/// <summary>
	/// Example: "characterAvatarImage" maps to persistentDataPath/characterAvatarImage_gymgirl.png.
	/// </summary>
	public string GetTexturePersistentDataPath(string pTextureName)
	{
		string pPath = Application.persistentDataPath + "/" + string.Format ("{0}_{1}", pTextureName, "gymgirl") + ".png";
		return pPath;
	}

	/// <summary>
	/// Encodes the texture as PNG and overwrites any file already at that path.
	/// </summary>
	public void SaveTextureToPersistentDataPath(Texture2D pTargetTexture, string pTextureName)
	{
		byte[] pBytes = pTargetTexture.EncodeToPNG ();
		File.WriteAllBytes (GetTexturePersistentDataPath (pTextureName), pBytes);
	}

	/// <summary>
	/// File keys for the three avatar images. The big and default keys both store the same
	/// 880-pixel capture.
	/// </summary>
	private string characterAvatarImagePathForSmall = "characterAvatarImageSamll";
	private string characterAvatarImagePathForBig = "characterAvatarImageBig";
	private string characterAvatarImagePath = "characterAvatarImage";


	/// <summary>
	/// Shows the character in the face pose and waits a frame so the pose is applied. It then
	/// places the avatar camera in front of the character, facing it, and saves transparent 880 px
	/// and 440 px captures. Next it loads the default image into m_avatarImage, returns to the
	/// dress-up pose, and hides the character and camera.
	/// </summary>
	public IEnumerator TakeCharacterAvatarImage()
	{
		roleControl.CurRole.gameObject.SetActive (true);
		m_CurRole.Animation.Play ("face_standby");
		yield return new WaitForEndOfFrame ();
		m_avatarCamera.gameObject.SetActive (true);
		m_avatarCamera.transform.localPosition = new Vector3 (0, 1.09f, 0.5f);
		m_avatarCamera.transform.localEulerAngles = new Vector3 (0, 180, 0);
		Texture2D pTex = CaptureAlphaScreenBySize (m_avatarCamera, new Rect (0, 0, 880, 880));
		SaveTextureToPersistentDataPath (pTex, characterAvatarImagePathForBig);

		SaveTextureToPersistentDataPath (pTex, characterAvatarImagePath);
		Texture2D pSmallTex = CaptureAlphaScreenBySize (m_avatarCamera, new Rect (0, 0, 440, 440));
		SaveTextureToPersistentDataPath (pSmallTex, characterAvatarImagePathForSmall);
		SetAvatarImage (null);
		yield return new WaitForEndOfFrame ();
		m_CurRole.Animation.Play ("du_standby");
		yield return new WaitForEndOfFrame ();
		m_CurRole.Animation.Stop ();
		roleControl.CurRole.gameObject.SetActive (false);
		m_avatarCamera.gameObject.SetActive (false);
	}
	/// <summary>
	/// Sizes that the target image's RectTransform is set to after loading; they are separate from
	/// the capture resolutions.
	/// </summary>
	private Vector2 mAvatarImageSize = new Vector2(85, 84);
	private Vector2 mAvatarBigImageSize = new Vector2(220, 220);
	private Vector2 mAvatarSmallImageSize = new Vector2(36, 36);
	/// <summary>
	/// Skipped when this object is inactive, since Unity can't start a coroutine on an inactive
	/// GameObject. A null image means m_avatarImage is used.
	/// </summary>
	public void SetAvatarImage(Image pImage = null)
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}
		string pTargetFilePath = GetTexturePersistentDataPath(characterAvatarImagePath);
		StartCoroutine (ProcessDownloadImage (pTargetFilePath, ProcessAvatarImageDownload, pImage, mAvatarImageSize));
	}

	public void SetBigAvatarImage(Image pImage = null)
	{
		string pTargetFilePath = GetTexturePersistentDataPath (characterAvatarImagePathForBig);
		StartCoroutine (ProcessDownloadImage (pTargetFilePath, ProcessAvatarImageDownload, pImage, mAvatarBigImageSize));
	}

	public void SetSmallAvatarImage(Image pImage = null)
	{
		string pTargetFilePath = GetTexturePersistentDataPath (characterAvatarImagePathForSmall);
		StartCoroutine (ProcessDownloadImage (pTargetFilePath, ProcessAvatarImageDownload, pImage, mAvatarSmallImageSize));
	}

	/// <summary>
	/// Builds a centre-pivot sprite covering the whole texture. If neither the given image nor
	/// m_avatarImage is set, the texture is dropped.
	/// </summary>
	private void ProcessAvatarImageDownload(Texture2D pTex,Image pImage, Vector2 pSize)
	{
		if (pImage == null) {
			pImage = m_avatarImage;
		}
		if (pImage == null) {
			return;
		}
		pImage.sprite = Sprite.Create (pTex, new Rect (0, 0, pTex.width, pTex.height), Vector3.one * 0.5f);
		pImage.GetComponent<RectTransform> ().SetSize (pSize);
	}

	/// <summary>
	/// Renders twice, on black and on white. A pixel's opacity comes from how much its red channel
	/// changes between the two, and its colour is the black-background sample divided by that
	/// opacity. Example: red 0.3 on black and 0.8 on white gives alpha 0.5 and red 0.6. Pixels
	/// whose black sample equals Color.clear keep the white-background value.
	/// </summary>
	private Texture2D CaptureAlphaScreenBySize(Camera pCamera,Rect pRect)
	{
		Texture2D pTargetZeroTexture = CaptureScreenBySize (pCamera, pRect, Color.black);
		Texture2D pTargetOneTexture = CaptureScreenBySize (pCamera, pRect, Color.white);

		for (int i = 0; i < pTargetOneTexture.width; i++) {
			for (int j = 0; j < pTargetOneTexture.height; j++) {
				Color pColorZero = pTargetZeroTexture.GetPixel (i, j);
				Color pColorOne = pTargetOneTexture.GetPixel (i, j);
				if (pColorZero != Color.clear) {
					pTargetOneTexture.SetPixel (i, j, GetColor (pColorZero, pColorOne));
				}
			}
		}
		pTargetOneTexture.Apply ();
		DestroyImmediate (pTargetZeroTexture);
		return pTargetOneTexture;
	}

	/// <summary>
	/// Renders the camera once into a temporary 2× antialiased render target on a solid background
	/// colour, and reads the given rect into a new ARGB32 texture. The camera's target is reset
	/// afterwards, and its clearFlags end up as Depth.
	/// </summary>
	private Texture2D CaptureScreenBySize(Camera pCamera,Rect pRect,Color pCameraBGColor)
	{
		CameraClearFlags pTargetCameraClearFlags = pCamera.clearFlags;
		pCamera.clearFlags = CameraClearFlags.SolidColor;
		Texture2D pTargetTexture = new Texture2D ((int)pRect.width, (int)pRect.height, TextureFormat.ARGB32, false);
		RenderTexture pTargetRenderTexuture = new RenderTexture ((int)pRect.width, (int)pRect.height, 32);
		pTargetRenderTexuture.antiAliasing = 2;
		pCamera.backgroundColor = pCameraBGColor;
		pCamera.targetTexture = pTargetRenderTexuture;
		pCamera.Render ();
		RenderTexture.active = pTargetRenderTexuture;
		pTargetTexture.ReadPixels (pRect, 0, 0);
		pCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy (pTargetRenderTexuture);
		pTargetRenderTexuture.Release ();
		pTargetRenderTexuture = null;
		pTargetTexture.Apply ();
		pCamera.clearFlags = CameraClearFlags.Depth;
		return pTargetTexture;
	}

	/// <summary>
	/// Only the red channel decides opacity, and the same opacity is used to divide all three
	/// colour channels.
	/// </summary>
	private Color GetColor(Color pColorWhenBlack,Color pColorWhenWhite)
	{
		float tempAlpha = GetAlpha (pColorWhenBlack.r, pColorWhenWhite.r);
		return new Color (pColorWhenBlack.r / tempAlpha, pColorWhenBlack.g / tempAlpha, pColorWhenBlack.b / tempAlpha, tempAlpha);
	}

	/// <summary>
	/// A fully opaque pixel looks the same on both backgrounds, giving 1; a fully transparent one
	/// is 0 on black and 1 on white, giving 0.
	/// </summary>
	private static float GetAlpha(float pColorWhenZero,float pColorWhenOne)
	{
		return 1.0f + (pColorWhenZero - pColorWhenOne);
	}


	public IEnumerator ProcessDownloadImage(string pImagePath,System.Action<Texture2D,Image,Vector2> pImageCallBack,Image pImage,Vector2 pSize)
	{
		string pHeaderPath = Application.platform == RuntimePlatform.Android?"file://":"file://";
		pImagePath = pHeaderPath + pImagePath;
		Texture2D pPreViewTexture = null;
		using (WWW www = new WWW(pImagePath))
		{
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(www.error);
				pPreViewTexture = null;
			}
			else
			{
				pPreViewTexture = www.textureNonReadable;
			}
		}
		if (pPreViewTexture != null)
		{
			pImageCallBack.Invoke(pPreViewTexture, pImage, pSize);
		}
	}
		
	public GameObject shieldUI;
	/// <summary>
	/// Guide UI: focusUIParent is hidden by scale 0 and shown at scale 2, and it must contain a
	/// Button for ProcessGuideButtonEvent. The building and hand-point objects give the positions
	/// for each guide.
	/// </summary>
	public GameObject focusUIParent;
	public GameObject handTipParent;
	public GameObject duBuilding;
	public GameObject duHandPoint;
	public GameObject showBuilding;
	public GameObject showHandPoint;
	public GameObject restaurantBuilding;
	public GameObject restaurantHandPoint;
	public GameObject muTipHand;

	private bool recordMuByFirstFlow;

	/// <summary>
	/// Before any scene has been completed, the bar's maximum is 1 star; after that it is 3. The
	/// guide UI starts hidden. An unfinished first-time flow at step 1 resets the bar to 0 of 3.
	/// </summary>
	private void InitStoryUIs()
	{
		int curTimes = recordStateModel.ShowCompleteTimes;
		switch (curTimes) {
		case 0:
			recordStateModel.maxStar = 1;
			break;
		default:
			recordStateModel.maxStar = 3;
			break;
		}
		shieldUI.SetActive (false);
		focusUIParent.transform.localScale = Vector3.zero;
		handTipParent.SetActive (false);
		muTipHand.SetActive (false);

		if (!gameGlobalData.FirstTimeFlowFinished && recordStateModel.FlowStep == 1) {
			recordStateModel.currentStar = 0;
			recordStateModel.maxStar = 3;
		}
	}
		
	/// <summary>
	/// After the first-time flow, the stories for completion counts 2, 5 and 6 each run once,
	/// guarded by a persistent key in the record model; counts above 6 run whenever
	/// showSceneComplete is set, and that flag is cleared. Before the flow is finished, the current
	/// FlowStep chooses the step coroutine.
	/// </summary>
	private void ProcessCheckStory()
	{
		if (gameGlobalData.FirstTimeFlowFinished) {
			switch (recordStateModel.ShowCompleteTimes) {
			case 0:
				break;
			case 1:
				break;
			case 2:
				if (!recordStateModel.HasKey ("RecordSecondStory")) {
					recordStateModel.SetData ("RecordSecondStory", 1);
					StartCoroutine (StartSecondStory ());
				}
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				if (!recordStateModel.HasKey ("RecordFifthStory")) {
					recordStateModel.SetData ("RecordFifthStory", 1);
					StartCoroutine (StartFifthStory ());
				}
				break;
			case 6:
				if (!recordStateModel.HasKey ("RecordSixStory")) {
					recordStateModel.SetData ("RecordSixStory", 1);
					StartCoroutine (StartSixStory ());
				}
				break;
			default:
				if (gameGlobalData.showSceneComplete) {
					gameGlobalData.showSceneComplete = false;
					StartCoroutine (StartSevenAndMoreStory ());
				}
				break;
			}

		} else {
			switch (recordStateModel.FlowStep) {
			case 0:
				StartCoroutine (StartFlowFirstStep ());
				break;
			case 1:
				StartCoroutine (StartFlowSecondStep ());
				break;
			case 2:
				StartCoroutine (StartFlowThirdStep ());
				break;
			}
		}
	}

	private IEnumerator StartFlowFirstStep()
	{
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator StartFlowSecondStep()
	{
		yield return new WaitForSeconds (0.5f);
	}

	/// <summary>
	/// FlowStep changes before the first yield, so it takes effect as soon as StartCoroutine
	/// returns.
	/// </summary>
	private IEnumerator StartFlowThirdStep()
	{
		recordStateModel.FlowStep = 3;
		yield return new WaitForSeconds (0.3f);
	}

	private IEnumerator StartSecondStory()
	{
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator StartFifthStory()
	{
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator StartSixStory()
	{
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator StartSevenAndMoreStory()
	{
		yield return new WaitForEndOfFrame();
	}

	private void OnGUI()
	{
		if (TallenorDebugSettingsData.Instance.IsGodModeEnabled) {
		}
	}
}
