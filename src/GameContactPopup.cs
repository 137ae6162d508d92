/*
 * A contact pop-up that first slides a character avatar and its talk bubble into view, then, after
 * four seconds or an early ShowPop call, removes the bubble and either slides the pop-up panel up
 * or closes itself. When isTwo is false, Init tweens the object and calls InitUI, which builds the
 * role items from GameContactData before the dialog starts. When isTwo is true, the boy dialog
 * plays and DestroyAvator later calls ClosePopup, which picks the next scene from gameGlobalData.
 * Button clicks and scroll-snap releases share the delayed hand-tip coroutine and mCurRole,
 * through which curRoleItem selects the role that calls and messages act on.
 */
using Stopwatch = System.Diagnostics.Stopwatch;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Game;
using TabTale;
using ZenmeNia;

public class GameContactPopup : TallenorGenericPopupBase
{
	[SerializeField]
	private 	TallenorUINormalButton 			m_CloseBtn;
	[SerializeField]
	private 	TallenorUINormalButton 			m_UnlockAllBtn;
	[SerializeField]
	private 	TallenorUINormalButton 			m_AllowUnlockAllBtn;
	[SerializeField]
	private 	GameObject					m_RoleRoot;
	[SerializeField]
	private 	GameObject					m_HandTip;
	/// <summary>
	/// Backing field for isCalling; assign through the property so the role root's visibility stays
	/// the inverse of this flag.
	/// </summary>
	private 	bool						_isCalling;
	[SerializeField]
	private 	GameObject					m_CloseBtnObject;
	[SerializeField]
	private 	GameContactCallCtrl			m_CallCtrl;
	[SerializeField]
	private		ScrollSnap					m_RoleScrollSnap;
	[SerializeField]
	private		ScrollRect					m_RoleScrollRect;
	/// <summary>
	/// Invoked with false only from the onClose handler that CloseBtnClick installs while showCall
	/// is true.
	/// </summary>
	public		Action<bool>				OnChooseContactEvent;

	private 	ContactPopupState 			mPopupState; 
	
	/// <summary>
	/// Held so ShowPop can stop a pending DelayInitUI and keep ShowPop from running a second time
	/// after the wait.
	/// </summary>
	private Coroutine 						mDelayInitUICoroutine;
	
    public Image							Ava;
	
    public GameObject						DialogGameObject;
	
    public GameObject						DialogGameObjectboy;
	
    /// <summary>
    /// Selects the flow: false shows the girl dialog and role list, true shows the boy dialog,
    /// which closes itself and changes scene.
    /// </summary>
    public bool 							isTwo;
    
    public GameObject						handPosition;

	[Inject]
	public GameGlobalData					gameGlobalData { 				get; set; }
	[Inject]
	public Game.GameRecordStateModel 		recordStateModel 		{ 		get; set; }  
	[Inject]
	public SoundManager 					soundManager 			{ 		get; set; }
	[Inject]
	public TallenorUIButtonClickSignal 			ButtonClickSignal		{ 		get; set; }       
	[Inject]
	public UpEventSignal					upSingal				{		get;set;}
	[Inject]
	public DownEventSignal					downSingal				{		get;set;}
	public bool 							showCall				{ get; set; }
	private 	int								mUnlockRoleButton;
	private 	int 							mCurRole;
	private 	List<GameContactRoleItem>		mRoleItemList;
	public static int						curMsgRole = 0;
		
		//在这更改升降动画
	private Vector3 						mOriginPosition = new Vector3(0f,-1700f,0f);
	
	private Vector3 						mTargetPosition = new Vector3(0f,0f,0f);
		
	public 		bool    					useDownUpAnim   {         get; set; }
		
	/// <summary>
	/// The two subscriptions added here are removed in RemoveListeners, before base.RemoveListeners
	/// runs.
	/// </summary>
	protected override void AddListeners()
	{
		base.AddListeners ();
		ButtonClickSignal.AddListener(OnTallenorUIButtonClick);
		TallenorSignals.OnContactCallTalkTextButtonClick.AddListener(OnTextClick);
	}
	protected override void RemoveListeners()
	{
		ButtonClickSignal.RemoveListener(OnTallenorUIButtonClick);
		TallenorSignals.OnContactCallTalkTextButtonClick.RemoveListener(OnTextClick);
		base.RemoveListeners ();
	}

	protected 	void			ShowAnim       ()
	{
		// The panel is snapped to the origin first, so the slide always starts from below whatever
		// an earlier tween left; unscaled time keeps it moving while Time.timeScale is zero.
		m_ScaleParent.transform.localPosition = mOriginPosition;
		LeanTween.moveLocal (m_ScaleParent,mTargetPosition,mNormalAniTime).setEase (LeanTweenType.easeInOutSine).setIgnoreTimeScale (true).setOnComplete(() => {OnShowFinished();});
	}
	
	protected 	void			HideAnim      ()
	{
		LeanTween.moveLocal (m_ScaleParent,mOriginPosition,mNormalAniTime).setEase (LeanTweenType.easeInOutSine).setIgnoreTimeScale (true).setOnComplete(() => {PopClose();});
	}

	//自己调用的弹窗关闭
	public     void			ClosePop      ()
	{
		if (!isTwo) {
			PartySceneManager scene = GameObject.FindObjectOfType<PartySceneManager>();
			scene.Game ();
		} 
		LeanTween.scale(m_ScaleParent,Vector3.zero,mNormalAniTime).setEase (LeanTweenType.easeInOutSine).setIgnoreTimeScale (true).setOnComplete(() => {PopClose();});
	}

	/// <summary>
	/// Closes the modal view, dispatches popupClosedSignal with this pop-up's key, then runs
	/// onClose if one is set, such as the handler from CloseBtnClick.
	/// </summary>
	protected 	void			PopClose()
	{
		this.GetComponent<TabTale.AppModalView> ().Close ();	
		popupClosedSignal.Dispatch (m_PopupKey);
		if (onClose != null) {
			onClose ();
		}
	}

	protected override void 	ClosePopup()
	{
		base.ClosePopup ();
		// Example: with isTwo set, the first-time flow finished, SkiRunner not purchased and
		// FreeStyleSkiing unlocked, the game enters FreeStyleSkiing; any other purchase or lock
		// state enters SkiEquipment. Every other case enters Map, and touch is re-enabled
		// afterwards.
		if (isTwo) {
			if (gameGlobalData.FirstTimeFlowFinished) {
				if (!gameGlobalData.IsPurchased (TallenorStoreID.SkiRunner) && !gameGlobalData.IsSceneLock (TallenorSceneID.FreeStyleSkiing)) {
					TallenorMainController.EnterScene (TallenorSceneID.FreeStyleSkiing);	
				}else{
					TallenorMainController.EnterScene (TallenorSceneID.SkiEquipment);
				}
			}else{
				TallenorMainController.EnterScene (TallenorSceneID.Map);
			}
		}else{
			TallenorMainController.EnterScene (TallenorSceneID.Map);
		}	
		TallenorMainController.Instance.TouchEnable = true;
	}

	protected override void OnButtonClickWithButtonId (Game.TallenorUIButtonID buttonID)
	{
		// Only Popup_Close is handled; every other button ID is ignored here.
		switch (buttonID) {
		case TallenorUIButtonID.Popup_Close:
			ClosePop ();
			break;
		default:
			break;
		}
	}

	protected override void  Init ()
	{
		
		// The position is set before base.Init, and the role root stays hidden until InitUI
		// activates it.
		m_ScaleParent.transform.localPosition = mOriginPosition;
		base.Init();
		m_RoleRoot.SetActive (false);
		if (!isTwo) {
			// After a 0.55 second tween of this object to zero, InitUI builds the role list and
			// starts the dialog. The isTwo path starts the dialog at once and hides the close
			// button.
			LeanTween.moveLocal (this.gameObject, Vector3.zero, 0.55f).setOnComplete (InitUI);
		} else {
			mDelayInitUICoroutine = StartCoroutine (DelayInitUI ());
			m_CloseBtnObject.gameObject.SetActive (false);
		}
		generateRoundMark ();
	}
		
	private void 	 InitUI()
	{
		UpdateRoleItemList();
		mDelayInitUICoroutine = StartCoroutine (DelayInitUI ()); 
	}

	private IEnumerator DelayInitUI()
	{
		FirstDialog ();
		// WaitForSeconds uses scaled time, so this four-second wait pauses while Time.timeScale is
		// zero.
		yield return new WaitForSeconds (4f);
		ShowPop ();
	}

	protected void FirstDialog()
	{
		m_ScaleParent.transform.localPosition = mOriginPosition;
		if (!isTwo) {
			GetComponentInChildren<RawImageTool>().CreateAvaterGirl();
			// The dialog slides in over 0.8 seconds, then its child named "talk" scales up to full
			// size; the boy dialog below does the same at x 366.
			LeanTween.moveLocalX(DialogGameObject, -232, 0.8f).setOnComplete(()=>{
				TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01);
				LeanTween.scale(DialogGameObject.transform.FindChild("talk").gameObject,Vector3.one,0.3f);
			});			
			Ava.enabled = true;	
		} else {
			GetComponentInChildren<RawImageTool>().CreateAvaterBoy();
			LeanTween.moveLocalX(DialogGameObjectboy, 366, 0.8f).setOnComplete(()=>{
				TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01);
				LeanTween.scale(DialogGameObjectboy.transform.FindChild("talk").gameObject,Vector3.one,0.3f);
			});			
		}
	}
		
		
	public void ShowPop()
	{		
		// Stopping the wait here lets ShowPop be called early without DelayInitUI calling it
		// again.
		if (mDelayInitUICoroutine != null) {
			StopCoroutine (mDelayInitUICoroutine);
		}
		if (!isTwo) {
			TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01);
			// The bubble shrinks in 0.3 seconds and the dialog leaves in 0.8; only the girl path
			// then slides the panel up with ShowAnim.
			LeanTween.scale(DialogGameObject.transform.FindChild("talk").gameObject,Vector3.zero,0.3f).setOnComplete(()=>{
				LeanTween.moveLocalX (DialogGameObject, -1300, 0.8f).setOnComplete (() => {
					ShowAnim ();
					Ava.enabled=false;	
				});
			});
		} else {
			TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01);
			LeanTween.scale(DialogGameObjectboy.transform.FindChild("talk").gameObject,Vector3.zero,0.3f).setOnComplete(()=>{
				LeanTween.moveLocalX(DialogGameObjectboy,1400,0.8f);
			});
		}
		StartCoroutine(DestroyAvator());
	}
	
	private IEnumerator DestroyAvator()
	{
		// The 1.1 second wait matches the 0.3 + 0.8 second exit tweens before the avatar is
		// cleared. After another 0.8 seconds the hand tip shows only if no call is running.
		yield return new WaitForSeconds(1.1f);
		GetComponentInChildren<RawImageTool>().Clear();
		yield return new WaitForSeconds(0.8f);
		if (!isTwo && m_RoleRoot.activeSelf) {
			ShowHandTip (handPosition.transform);
		}
		if (isTwo) {
			ClosePopup();
		}
	}


	private 	void 		OnTallenorUIButtonClick (TallenorUINormalButton pBtn)
	{
		// Any button click cancels a pending hand tip and hides a visible one before the click is
		// handled.
		if(ShowHandTipC != null) StopCoroutine(ShowHandTipC);
		HideHandTip();
		// The call button is matched by its key string; the unlock buttons are matched by
		// reference.
		if (pBtn.ButtonKey == "CallButton") {
			if(!GameContactData.Instance.recordModel.callButtonClicked)
				GameContactData.Instance.recordModel.callButtonClicked = true;
			OnCallBtnClick ();
		} else if (m_UnlockAllBtn == pBtn) {
			GameContactData.Instance.UnLockAllRole ();
		} else if(m_AllowUnlockAllBtn == pBtn){
			GameContactData.Instance.AllowUnLockAllRole();
		}
	}

	private 	void		UpdateRoleItemList()
	{
		m_RoleRoot.gameObject.SetActive (true);
		InitRoleItems (GameContactData.Instance.recordModel.RoleList);

	}
	
	private 	void 		InitRoleItems(List<ContactRoleData> pData)
	{
		// Creates one item per role under the scroll content, snaps to mCurRole, and on each
		// release restarts the three-second hand-tip delay and stores the released index.
		mRoleItemList = new List<GameContactRoleItem>();
		GameContactRoleItem item;
		foreach (ContactRoleData data in pData) {
			item = GameContactRoleItem.Create (data, m_RoleScrollRect.content.transform);
			mRoleItemList.Add (item);
		}
		m_RoleScrollSnap.MoveToIndex (mCurRole);
		m_RoleScrollSnap.onRelease.AddListener ((int index) => 
        {
			HideHandTip();
			if(ShowHandTipC != null) StopCoroutine(ShowHandTipC);
			ShowHandTipC = StartCoroutine (DelayShowHandTip(handPosition.transform));
			mCurRole = index;
		});
		m_RoleScrollRect.content.SetWidth (4140);
	}

	private 	GameContactRoleItem 	curRoleItem 
	{
		// Needs InitRoleItems to have run and mCurRole to be inside the list, or the indexer
		// throws.
		get{ return mRoleItemList[mCurRole];}
	}
			
	protected override void CloseBtnClick ()
	{	
		// Closing is ignored during a call; otherwise the onClose handler resets to the default
		// role and reports false when showCall is set.
		if (isCalling) {
			return;
		} 
		
		onClose = delegate {
			if (showCall) {
				GameContactData.Instance.SetDefaultRole ();
				if(OnChooseContactEvent != null)OnChooseContactEvent(false);
			}
		};		
	    base.CloseBtnClick ();
	}
	
	private 	bool    isCalling
	{
		set{
			_isCalling = value;
			// Hiding the role root during a call stops role switching and keeps DestroyAvator from
			// showing the hand tip.
			m_RoleRoot.SetActive (!value);
		}
		get{ return _isCalling;}
	}
		
	private 	void		OnCallBtnClick()
	{
		if (isCalling) {
			return;
		}		
		 
		// Set before the coroutine starts, so a second click during the call returns at once.
		isCalling = true;
		string[] roleDialogs;
		string[] playerDialogs;
		playerDialogs = new string[]{GameLocalization.Get("txt_party_dailogue_player_02")};
		roleDialogs = new string[]{GameLocalization.Get("txt_party_dailogue_boy_01")};
		StartCoroutine (m_CallCtrl.Call(curRoleItem.roleData, playerDialogs,roleDialogs, true, 
		delegate {
			// When the call ends, the chosen role's name is saved as the current role, the flag is
			// cleared, the call root is hidden and hearts are flown.
			GameContactData.Instance.recordModel.curRole = this.curRoleItem.roleData.name;
			GameContactData.Instance.Save();
			isCalling = false;
			m_CallCtrl.m_Root.SetActive (false);
			GetComponent<HeartControl>().FlyHeart(curRoleItem.roleData,5,10);
		}));
	}

	public void   ShowHandTip(Transform pTrans)
	{
		m_HandTip.transform.position = pTrans.transform.position;
		m_HandTip.gameObject.SetActive (true); 
	}
	
	private Coroutine ShowHandTipC;
	private IEnumerator    DelayShowHandTip(Transform pTrans)
	{
		// The position is set at once, but the tip becomes visible only after three seconds;
		// ShowHandTipC holds this routine so clicks and releases can stop it.
		m_HandTip.transform.position = pTrans.transform.position;
		yield return new WaitForSeconds (3);
		m_HandTip.gameObject.SetActive (true); 
	}
	
	public void   HideHandTip()
	{  
		m_HandTip.gameObject.SetActive (false);
		// Besides being deactivated, the tip is parked at local x -2000.
		m_HandTip.transform.SetLocal_X(-2000);
	}
	private 	List<ContactRoleName>	mInteractRole;
	/// <summary>
	/// Write-only: creates the list when first needed and skips names already in it.
	/// </summary>
	private		ContactRoleName			interactRole{
		set
		{
			if (mInteractRole == null) {
				mInteractRole = new List<ContactRoleName>();
			}
			if(!mInteractRole.Contains(value))
			{
				mInteractRole.Add(value);
			}
		}
	}
	
	private 	void			OnEmojiClick(ContactMsgEmojiType pType)
	{
		// Records the interaction, adds one to the role's getMsgNumber and saves after every
		// click.
		interactRole = curRoleItem.roleData.name;
		curRoleItem.roleData.getMsgNumber ++;
		GameContactData.Instance.Save ();
	}
	
	private 	void			OnTextClick(ContactMsgTextType pType)
	{
		interactRole = curRoleItem.roleData.name;
		curRoleItem.roleData.getMsgNumber ++;
		GameContactData.Instance.Save ();
	}

	protected override bool	OnBackButtonPress ()
	{
		// The back press is always consumed; while touch is disabled nothing else happens.
		if (TallenorMainController.Instance != null && !TallenorMainController.Instance.TouchEnable) {
			return true;
		}
		DialogGameObject.SetActive (false);
		// In the second variant the avatar is animated out first and the pop-up closes after the
		// animation.
		if (isTwo) {
			TallenorAudio.PlaySound (Game.TallenorAudioID.Button_Click_01);
			LeanTween.scale (DialogGameObjectboy.transform.FindChild ("talk").gameObject, Vector3.zero, 0.3f).setOnComplete (() => {
				LeanTween.moveLocalX (DialogGameObjectboy, 1400, 0.8f).setOnComplete (() => {					
					CloseBtnClick ();
					StartCoroutine (DestroyAvator ());
				});
			});
		} else {
			CloseBtnClick ();
		}
		return true;
	}


		/// <summary>
		/// The ContextMenu attribute also lets this run from the Inspector. It creates ten markers
		/// under MarkPar, each given its index and the scroll snap, and invokes onRelease with
		/// index 0 after each one.
		/// </summary>
		[ContextMenu("test")]
	public void generateRoundMark()
	{
		for (int i = 0; i < 10; i++) 
		{
			RoudMarkAlphaCtrl marker = RoudMarkAlphaCtrl.Create(MarkPar);
			marker.InitInfo(i, m_RoleScrollSnap);
			m_RoleScrollSnap.onRelease.Invoke(0);
		}

	}
	
	/// <summary>
	/// Does the same steps as the release listener registered in InitRoleItems.
	/// </summary>
	private void OnRoleSnapRelease(int index)
	{
		HideHandTip();
		if(ShowHandTipC != null) StopCoroutine(ShowHandTipC);
		ShowHandTipC = StartCoroutine (DelayShowHandTip(handPosition.transform));
		mCurRole = index;
	}
	
	// Mark gameobj
	public Transform MarkPar;
	
}
