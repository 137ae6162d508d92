/*
 * Drives a contact popup where the player scrolls through role cards and, for an unlocked role,
 * calls it, sends a gift or opens a message panel. Init hides the buttons and panels. Unless isTwo
 * is set, it then tweens the popup into place, runs InitUI to build the role items, plays an
 * avatar dialog intro and slides the main panel up. With isTwo set, it plays only the boy-avatar
 * dialog and closes again. mCurRole indexes mRoleItemList and is the selection every action reads
 * through curRoleItem; the role scroll snap's release event updates it. Panel switches and gift or
 * message sequences turn off global touch on TallenorMainController while their tweens run, and
 * isCalling blocks overlapping calls and closing.
 */
using ZenmeNia;
using Game;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactPopupOLD : TallenorGenericPopupBase
{
	[SerializeField] private TallenorUINormalButton m_GiftBackBtn;
	[SerializeField] private TallenorUINormalButton m_CallBtn;
	[SerializeField] private TallenorUINormalButton m_GiftBtn;
	[SerializeField] private TallenorUINormalButton m_MsgBtn ;
	[SerializeField] private TallenorUINormalButton m_MsgBackBtn ;
	[SerializeField] private TallenorUINormalButton m_CloseBtn;
	[SerializeField] private TallenorUINormalButton m_UnlockAllBtn;
	[SerializeField] private TallenorUINormalButton m_AllowUnlockAllBtn;
	[SerializeField] private GameObject m_RoleRoot ;
	[SerializeField] private GameObject m_GiftRoot ;
	[SerializeField] private GameObject m_MsgRoot ;
	[SerializeField] private GameObject m_HandTip;
	[SerializeField] private GameObject m_CloseBtnObject;
	[SerializeField] public GameContactSpriteAnimCtrl m_GiftCarCtrl;
	[SerializeField] private GameContactCallCtrl m_CallCtrl;
	[SerializeField] private GameContactMagCtrl m_MsgCtr;
	[Inject] public GameGlobalData gameGlobalData { get; set; }
	[Inject] public GameRecordStateModel recordStateModel {get; set;}

	[Inject] public TabTale.SoundManager soundManager {get; set;}
	[Inject] public TallenorUIButtonClickSignal ButtonClickSignal { get; set; }
	[Inject] public UpEventSignal upSingal { get; set; }
	[Inject] public DownEventSignal downSingal { get; set; }
	[SerializeField] private ScrollSnap m_RoleScrollSnap;
	[SerializeField] private ScrollSnap m_GiftScrollSnap;
	[SerializeField] private ScrollRect m_RoleScrollRect;
	[SerializeField] private ScrollRect m_GiftScrollRect;
	[SerializeField] private Image m_CallBtnImage;
	[SerializeField] private Image m_GiftBtnImage;
	[SerializeField] private Image m_MsgBtnImage;
	[SerializeField] private GameObject m_SendGiftMsgTipObject;
	public System.Action<bool> OnChooseContactEvent;

	public bool showCall {get;set;}
	public bool useDownUpAnim {get;set;}
	public bool showFirstPairFinish {get;set;}
	private ContactPopupState mPopupState; 
	private Coroutine mDelayInitUICoroutine;

	public Image Ava;
	public GameObject DialogGameObject;
	public GameObject DialogGameObjectboy;

	/// <summary>
	/// When true, Init hides the close button and plays the boy dialog. ShowPop then never slides
	/// the main panel in, and DestroyAvator closes the popup after the intro.
	/// </summary>
	public bool isTwo = false;
	private bool mShowFirstCallTip;

	public Transform MarkPar;

	/// <summary>
	/// Static, so it is shared across instances; ShowMsgPanle sets it to the integer value of the
	/// current role's name.
	/// </summary>
	public static int curMsgRole = 0;
	/// <summary>
	/// Off-screen start point 1700 units below centre; ShowAnim tweens from here to
	/// mTargetPosition, and HideAnim tweens back.
	/// </summary>
	Vector3 mOriginPosition = new Vector3(0,-1700,0);
	Vector3 mTargetPosition = new Vector3(0, 0, 0);

	/// <summary>
	/// RemoveListeners mirrors these four subscriptions and calls the base last, the reverse of the
	/// order here.
	/// </summary>
	protected override void AddListeners ()
	{
		base.AddListeners ();
		ButtonClickSignal.AddListener(OnTallenorUIButtonClick);
		TallenorSignals.OnContactGiftItemSendSuccess.AddListener(OnGiftSendSuccess);
		TallenorSignals.OnContactCallTalkEmojiButtonClick.AddListener(OnEmojiClick);
		TallenorSignals.OnContactCallTalkTextButtonClick.AddListener(OnTextClick);
	}

	protected override void RemoveListeners ()
	{
		ButtonClickSignal.RemoveListener(OnTallenorUIButtonClick);
		TallenorSignals.OnContactGiftItemSendSuccess.RemoveListener (OnGiftSendSuccess);
		TallenorSignals.OnContactCallTalkEmojiButtonClick.RemoveListener (OnEmojiClick);
		TallenorSignals.OnContactCallTalkTextButtonClick.RemoveListener (OnTextClick);
		base.RemoveListeners ();
	}

	protected void ShowAnim() {
		m_ScaleParent.transform.localPosition = mOriginPosition;
		// setIgnoreTimeScale keeps the slide running even when Time.timeScale is zero;
		// OnShowFinished fires only after it lands.
		LeanTween.moveLocal(m_ScaleParent, mTargetPosition,mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(()=>{
			OnShowFinished();
		});
	}

	protected void HideAnim() {
		LeanTween.moveLocal(m_ScaleParent, mOriginPosition,mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(()=>{
			PopClose();
		});
	}

	/// <summary>
	/// Outside isTwo mode this needs a PartySceneManager in the scene and calls its Game before
	/// shrinking the panel to zero scale.
	/// </summary>
	public void ClosePop() {
		if(!isTwo){
			PartySceneManager partyManager=GameObject.FindObjectOfType<PartySceneManager>();
			partyManager.Game ();
		}

		LeanTween.scale(m_ScaleParent, Vector3.zero,mNormalAniTime).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(()=>{
			PopClose();
		});
	}

	/// <summary>
	/// Closes the AppModalView on this object and dispatches the closed signal with m_PopupKey. It
	/// then runs onClose, which CloseBtnClick may have assigned.
	/// </summary>
	protected void PopClose() {
		GetComponent<AppModalView>().Close();
		popupClosedSignal.Dispatch(m_PopupKey);
		if(onClose != null)
		{
			onClose();
		}
	}

	protected override void ClosePopup ()
	{
		base.ClosePopup ();
		// After the base close, returns to the map scene and turns touch back on, since many
		// sequences here disable it.
		TallenorMainController.EnterScene(TallenorSceneID.Map);
		TallenorMainController.Instance.TouchEnable = true;
	}

	protected override void OnButtonClickWithButtonId (Game.TallenorUIButtonID buttonID)
	{
		// Only Popup_Close is handled; any other ID is ignored.
		switch(buttonID) {
		case Game.TallenorUIButtonID.Popup_Close:
			ClosePop();
			break;
		}
	}

	protected override void Init ()
	{
		// The position is reset before base.Init so the panel starts off-screen below.
		m_ScaleParent.transform.localPosition = mOriginPosition;
		base.Init ();
		m_CallBtn.gameObject.SetActive (false);
		m_GiftBtn.gameObject.SetActive (false);
		m_MsgBtn.gameObject.SetActive (false);
		m_GiftRoot.SetActive(false);
		m_MsgRoot.SetActive(false);
		m_RoleRoot.SetActive (false);
		
		showFirstPairFinish = false;
		if (!isTwo) {
			// The 0.55 second tween of this object to the origin delays InitUI until the popup has
			// arrived.
			LeanTween.moveLocal (gameObject, Vector3.zero, 0.55f).setOnComplete (InitUI);
		}else
		{
			mDelayInitUICoroutine = StartCoroutine (DelayInitUI ());
			m_CloseBtnObject.gameObject.SetActive(false);
		}
		// Runs in both modes, right after the branch above starts its asynchronous path.
		generateRoundMark();

	}

	void InitUI (){
		// Init resets showFirstPairFinish to false, so the FinishFirstPairShow branch runs only if
		// it is set to true during the 0.55 second tween.
		if (!showFirstPairFinish) {
			UpdateRoleItemList ();
			mDelayInitUICoroutine = StartCoroutine (DelayInitUI ());
		} else {
			FinishFirstPairShow ();
		}
	}

	IEnumerator DelayInitUI ()
	{
		FirstDialog();
		// The intro dialog stays up for 4 seconds before ShowPop dismisses it.
		yield return new WaitForSeconds(4.0f);
		ShowPop ();
	}

	/// <summary>
	/// The girl avatar's dialog slides to x = -232 and then scales its "talk" child up to full
	/// size; the boy's dialog slides to x = 366 instead.
	/// </summary>
	protected void FirstDialog() {
		m_ScaleParent.transform.localPosition = mOriginPosition;
		if (!isTwo) {
			GetComponentInChildren<RawImageTool> ().CreateAvaterGirl ();
			LeanTween.moveLocalX (DialogGameObject, -232, 0.8f).setOnComplete (() => {
				LeanTween.scale (DialogGameObject.transform.FindChild ("talk").gameObject, Vector3.one, 0.3f);
			});
			Ava.enabled = true;
		}else
		{
			GetComponentInChildren<RawImageTool> ().CreateAvaterBoy ();
			LeanTween.moveLocalX(DialogGameObjectboy,366,0.8f).setOnComplete(()=>{
				LeanTween.scale(DialogGameObjectboy.transform.FindChild("talk").gameObject, Vector3.one, 0.3f);
			});
		}
	}


	public void ShowPop(){
		// ShowPop is public and may run before the 4 second wait ends; stopping the stored
		// coroutine keeps that wait from calling it a second time.
		if (mDelayInitUICoroutine!=null){
			StopCoroutine(mDelayInitUICoroutine);
		}

		// Reverses FirstDialog: the talk bubble shrinks in 0.3 s and the dialog slides off in 0.8
		// s. Only the girl path then brings the main panel up with ShowAnim.
		if (!isTwo){
			LeanTween.scale(DialogGameObject.transform.FindChild("talk").gameObject, Vector3.zero, 0.3f).setOnComplete (()=>{
				LeanTween.moveLocalX(DialogGameObject, -1300, 0.8f).setOnComplete (()=>{
					ShowAnim();
					Ava.enabled = false;
				});
			});
		}else
		{
			LeanTween.scale(DialogGameObjectboy.transform.FindChild("talk").gameObject, Vector3.zero, 0.3f).setOnComplete (()=>{
				LeanTween.moveLocalX(DialogGameObjectboy, 1400, 0.8f);
			});
		}
		// Runs alongside the exit tweens rather than after them.
		StartCoroutine (DestroyAvator());
	}

	IEnumerator DestroyAvator(){
		// 1.1 s equals the 0.3 s bubble shrink plus the 0.8 s slide, so the avatar is cleared once
		// the dialog is off-screen.
		yield return new WaitForSeconds(1.1f);
		GetComponentInChildren<RawImageTool> ().Clear ();
		yield return new WaitForSeconds(0.8f);
		// About 1.9 s after ShowPop, the hand tip points at the call button if the role list is
		// showing.
		if (!isTwo && m_RoleRoot.activeSelf) {
			ShowHandTip (m_CallBtn.transform);
		}

		if (isTwo) {
			ClosePopup ();
		}
	}

	private void OnTallenorUIButtonClick(TallenorUINormalButton pBtn)
	{
		HideHandTip();
		// The call button is matched by its ButtonKey, not by reference, unlike the gift and
		// message buttons. All three first notify the current role item.
		if(pBtn == m_GiftBtn || pBtn.ButtonKey == "CallButton"|| pBtn == m_MsgBtn) {
			curRoleItem.OnInteractive();
		}

		if(pBtn == m_GiftBackBtn) {
			StartCoroutine(HideGiftPanle());
		}else if(pBtn == m_MsgBackBtn){
			StartCoroutine(HideMsgPanle());
		}else if (pBtn == m_GiftBtn) {
			OnGiftButtonClick();
		} else if (pBtn.ButtonKey == "CallButton") {
			// Only the flag is set here; it is written to storage whenever
			// GameContactData.Instance.Save runs later.
			if (!GameContactData.Instance.recordModel.callButtonClicked) {
				GameContactData.Instance.recordModel.callButtonClicked = true;
			}
			OnCallBtnClick ();
		} else if (pBtn == m_MsgBtn) {
			OnMsgBtnClick ();
		} else if(m_UnlockAllBtn == pBtn){
			GameContactData.Instance.UnLockAllRole();
		}else if(m_AllowUnlockAllBtn == pBtn){
			GameContactData.Instance.AllowUnLockAllRole();
		}
	}

	public void ShowFirstCallTip()
	{
		// Once set, snapping back to role index 0 shows the hand tip again.
		mShowFirstCallTip=true;
		if(m_CallBtn!=null)
		{
			ShowHandTip (m_CallBtn.transform);
		}
	}

	void UpdateRoleItemList() {
		m_RoleRoot.gameObject.SetActive(true);
		m_CallBtn.gameObject.SetActive(true);
		m_GiftBtn.gameObject.SetActive(true);
		m_MsgBtn.gameObject.SetActive(true);
		// Builds the cards from RoleList, so the card order is the list order.
		InitRoleItems(GameContactData.Instance.recordModel.RoleList);
	}
	
	int mUnlockRoleButton;
	int mCurRole;
	List<GameContactRoleItem> mRoleItemList;

	/// <summary>
	/// One card per role data, in order, so an mRoleItemList index equals the snap index that
	/// mCurRole takes from onRelease. The content width is fixed at 4140, whatever the role count.
	/// </summary>
	void InitRoleItems(List<ContactRoleData> pData) {
		mRoleItemList = new List<GameContactRoleItem>();
		foreach (var roleData in pData) {
			var roleItem = GameContactRoleItem.Create(roleData, m_RoleScrollRect.content.transform);
			mRoleItemList.Add(roleItem);
		}
		m_RoleScrollSnap.MoveToIndex (mCurRole);
		RefreshFunctionUI ();
		// Each call adds another listener to the snap; the listener updates mCurRole and the
		// buttons and shows the call tip again at index 0.
		m_RoleScrollSnap.onRelease.AddListener (index=>{
			HideHandTip();
			mCurRole=index;
			RefreshFunctionUI();
			if(index==0 &&mShowFirstCallTip)
			{
				ShowHandTip(m_CallBtn.transform);
			}
		});
		m_RoleScrollRect.content.SetWidth (4140);
	}

	/// <summary>
	/// Needs InitRoleItems to have run and mCurRole to be inside the list; there is no bounds
	/// check.
	/// </summary>
	GameContactRoleItem curRoleItem {
		get {
			return mRoleItemList[mCurRole];
		}
	}

	/// <summary>
	/// A locked role dims the call, gift and message buttons to 40% opacity, turns off their clicks
	/// and hides the gift tip. An unlocked role restores them and shows the tip only when
	/// hadNewGiftMsg is set.
	/// </summary>
	void RefreshFunctionUI() {
		var roleLocked = GameContactData.Instance.RoleLock (curRoleItem.roleData);
		if(roleLocked) {
			CCTool.SetImageOpacity(m_CallBtnImage, 0.4f);
			CCTool.SetImageOpacity(m_GiftBtnImage, 0.4f);
			CCTool.SetImageOpacity(m_MsgBtnImage, 0.4f);
			m_CallBtn.handleClick = false;
			m_GiftBtn.handleClick = false;
			m_MsgBtn.handleClick = false;
			m_SendGiftMsgTipObject.SetActive(false);
		}else {
			CCTool.SetImageOpacity(m_CallBtnImage, 1.0f);
			CCTool.SetImageOpacity(m_GiftBtnImage, 1.0f);
			CCTool.SetImageOpacity(m_MsgBtnImage, 1.0f);
			m_CallBtn.handleClick = true;
			m_GiftBtn.handleClick = true;
			m_MsgBtn.handleClick = true;
			m_SendGiftMsgTipObject.SetActive(curRoleItem.roleData.hadNewGiftMsg);
		}
	}

	#region Close
	protected override void CloseBtnClick () {
		// Closing is ignored while a call is running.
		if (isCalling)
			return;
		
		// This runs after the popup closes. In showCall mode it restores the default role and
		// reports false through OnChooseContactEvent.
		onClose = () => 
		{
			if (showCall) {
			GameContactData.Instance.SetDefaultRole ();
			if (OnChooseContactEvent != null) {
				OnChooseContactEvent(false);
			}
		}
		};

		base.CloseBtnClick();
	}

	#endregion


	#region 礼物
	void OnGiftButtonClick() {
		m_GiftRoot.SetActive(true);
		// Gift items are built only on the first opening; later calls return early.
		InitGiftItems ();
		StartCoroutine(ShowGiftPanle());
	}

	IEnumerator ShowGiftPanle() {
		// Touch stays off for the 0.3 s slide. The role root moves to x = -100 and is deactivated,
		// and the gift root moves to x = 0.
		TallenorMainController.Instance.TouchEnable = false;
		yield return new WaitForEndOfFrame();
		LeanTween.moveLocalX(m_RoleRoot,-100,0.3f).setOnComplete(()=>{
			m_RoleRoot.SetActive(false);
		});
		LeanTween.moveLocalX(m_GiftRoot, 0, 0.3f);
		yield return new WaitForSeconds(0.3f);
		// The current role is broadcast only after the gift panel has finished sliding in.
		TallenorSignals.ContactGiftButtonClick.Dispatch(curRoleItem);
		TallenorMainController.Instance.TouchEnable = true;
	}

	/// <summary>
	/// Reverse of ShowGiftPanle: the role root is reactivated first, and the gift root slides to x
	/// = 500 before being deactivated.
	/// </summary>
	IEnumerator HideGiftPanle() {
		TallenorMainController.Instance.TouchEnable = false;
		m_RoleRoot.SetActive(true);
		LeanTween.moveLocalX(m_RoleRoot,0,0.3f);
		LeanTween.moveLocalX(m_GiftRoot,500,0.3f).setOnComplete(()=>{
			m_GiftRoot.SetActive(false);
		});
		yield return new WaitForSeconds(0.3f);
		TallenorMainController.Instance.TouchEnable = true;
}

	bool mGiftItemsInit = false;
	void InitGiftItems() {
		if (mGiftItemsInit) {
			return;
		}
		var giftList = GameContactData.Instance.recordModel.GiftList;
		var gridCount = 0;
		// Gifts are packed four to a grid. For example, 10 gifts give i = 0, 4, 8, which makes
		// three grids, the last holding two, and a content width of 3 × 400 = 1200.
		for(int i = 0; i < giftList.Count; i += 4) {
			gridCount++;
			var grid = GameContactGiftItemGrid.Create(m_GiftScrollRect.content.transform);
			for(int j = 0; j < 4; j++) {
				int index = i + j;
				if(index < giftList.Count) {
					grid.AddGiftItem(giftList[index]);
				}
			}
		}
		m_GiftScrollSnap.onRelease.AddListener (index=>{
		});
		m_GiftScrollRect.content.SetWidth(gridCount * 400); //Grid规定配置。大于4则宽度变化
		mGiftItemsInit = true;
	}

	void OnGiftSendSuccess(ContactGiftData pGiftData) {
		// Records the current role in the interaction set before the send sequence starts.
		interactRole=curRoleItem.roleData.name;
		StartCoroutine(OnGiftItemSend(pGiftData));
	}

	/// <summary>
	/// Order: the gift car animation, hiding the gift panel, the role's receive reaction, and then,
	/// 0.5 s later, the gift tip if the role now has a new gift message.
	/// </summary>
	IEnumerator OnGiftItemSend(ContactGiftData pGiftData) {
		yield return ShowGiftCar();
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(HideGiftPanle());
		yield return new WaitForEndOfFrame();
		yield return curRoleItem.OnReciveGift(pGiftData);
		yield return new WaitForSeconds(0.5f);
		if(curRoleItem.roleData.hadNewGiftMsg && !m_SendGiftMsgTipObject.activeSelf) {
			m_SendGiftMsgTipObject.SetActive(true);
		}
	}

	IEnumerator ShowGiftCar() {
		// Touch stays off for the whole car animation.
		TallenorMainController.Instance.TouchEnable = false;
		yield return m_GiftCarCtrl.PlayAnim();
		TallenorMainController.Instance.TouchEnable = true;
	}
	#endregion


	#region 通话
	bool _isCalling = false;
	/// <summary>
	/// Setting this also toggles the role root, which is hidden while a call runs and shown again
	/// when it ends.
	/// </summary>
	bool isCalling {
		get {
			return _isCalling;
		}
		set {
			_isCalling = value;
			m_RoleRoot.SetActive(!value);
		}
	}

	void OnCallBtnClick() {
		if (isCalling)
			return;
		
		isCalling = true;

		// The invite succeeds when relationship is at least minNecessaryRelationship, and this
		// picks the success or fail line for the boy.
		bool isInviteSuccess = curRoleItem.roleData.relationship >= curRoleItem.roleData.minNecessaryRelationship;
		string [] girlCallWord ;
		string [] boyCallWord ;

		if (gameGlobalData.CurSceneID == TallenorSceneID.CoverShoot) {
			girlCallWord = new[] {GameLocalization.Get("txt_covershoot_invite_girl")};
			boyCallWord = new[]{ isInviteSuccess? GameLocalization.Get("txt_covershoot_invite_boy_success"):  GameLocalization.Get("txt_covershoot_invite_boy_fail") };
		} else {
			var max = 4;
			// The integer Random.Range excludes the maximum, so index is 1 to 3. For example, 2
			// gives the keys "txt_invite_002_girl" and "txt_invite_002_boy_success".
			var index = Random.Range(1, max); 
			var girlCallWordKey = string.Format("txt_invite_{0:D3}_girl", index); 
			// The localized girl line is formatted with "tallenor" filling its {0} slot.
			var girlCallWordTallenor = string.Format(GameLocalization.Get(girlCallWordKey),"tallenor");
			girlCallWord = new[] {girlCallWordTallenor};
			
			var boySuccessKey = string.Format("txt_invite_{0:D3}_boy_success", index);
			var boyFailKey = string.Format("txt_invite_{0:D3}_boy_fail", index);
			boyCallWord = new[]{ isInviteSuccess? GameLocalization.Get(boySuccessKey):  GameLocalization.Get(boyFailKey) };
		}
			
		StartCoroutine(m_CallCtrl.Call(curRoleItem.roleData, girlCallWord, boyCallWord, true, ()=>
		{
			// When the call finishes, the called role becomes curRole and is saved. The call root
			// is hidden and hearts fly for the role with arguments 5 and 10.
			GameContactData.Instance.recordModel.curRole = curRoleItem.roleData.name;
			GameContactData.Instance.Save();

			isCalling = false;
			m_CallCtrl.m_Root.SetActive(false);
			GetComponent<HeartControl>().FlyHeart(curRoleItem.roleData, 5, 10);
		}));
	}


	void HadBoyUnLock() {
		// Returns early in showCall mode, when no role is newly unlocked, or while a call is
		// running.
		if (showCall)
			return;
		
		var unlockRole = GameContactData.Instance.NewUnLockRole();
		if (unlockRole == null)
			return;
		if (isCalling)
			return;
		isCalling = true;
		m_CallCtrl.gameObject.SetActive(true);
		// Role names map to list positions offset by one; for example, a name with value 1 selects
		// index 0.
		mCurRole = (int)unlockRole.name - 1;

		string[] girlCallWord = new[]{
			string.Empty,
			GameLocalization.Get("txt_ftue_002"),
			GameLocalization.Get("txt_ftue_004")
		};
		string[] boyCallWord = new[]{
			GameLocalization.Get("txt_ftue_001"),
			GameLocalization.Get("txt_ftue_003"),
			string.Empty
		};

		if (unlockRole.name != ContactRoleName.Boy) {
			girlCallWord = new[]{
				string.Empty,
				GameLocalization.Get( string.Format("txt_boyunlock_girl_{0:D3}", (int)unlockRole.name))
			};

			var boyLineKey = string.Format("txt_boyunlock_boy_{0:D3}", (int)unlockRole.name);

			var boyLine = string.Format(GameLocalization.Get(boyLineKey), unlockRole.name.ToString());
			boyCallWord = new[]{
				boyLine,
				string.Empty
			};
		}
		// The role is marked Unlocked and stamped with the current UTC ticks, then saved before
		// the card effect plays.
		unlockRole.isNewUnLock = ContactNewUnlockType.Unlocked;
		unlockRole.lastActivity = System.DateTime.UtcNow.Ticks;
		GameContactData.Instance.Save();
		isCalling = false;
		// The effect coroutine runs on the role item rather than on this popup.
		curRoleItem.StartCoroutine(ShowNewUnLockRoleEffect());
	}

	IEnumerator ShowNewUnLockRoleEffect() {
		// The card turns to 90° (edge-on) over 0.3 s. The card and buttons refresh while it is
		// edge-on, so the change is hidden, and then it turns back to 0°.
		yield return new WaitForSeconds(0.3f);
		LeanTween.rotateY(curRoleItem.gameObject, 90, 0.3f).setEaseInQuad();
		yield return new WaitForSeconds(0.3f);
		curRoleItem.RefreshUI();
		RefreshFunctionUI();
		curRoleItem.OnCardUnLock();
		LeanTween.rotateY(curRoleItem.gameObject, 0, 0.3f).setEaseOutQuad();
		yield return new WaitForSeconds(0.3f);
		isCalling = false;
		yield return new WaitForSeconds(1.0f);
	}

	//第一次匹配第一个对象结束后通话
	void FinishFirstPairShow() {
		// Plays a one-line call with the current role data. On completion it closes through
		// base.CloseBtnClick, which skips this class's override and its onClose assignment.
		if (isCalling)
			return;
		
		isCalling = true;
		m_CallCtrl.gameObject.SetActive(true);

		string[] girlCallWord = new[]{
			GameLocalization.Get("txt_ftue_005")
		};

		string[] boyCallWord = new[]{
			string.Empty
		};

		isCalling = true;
		StartCoroutine(m_CallCtrl.Call(GameContactData.Instance.curRoleData, girlCallWord, boyCallWord, false,()=>
		{
			isCalling = false;
			m_CallCtrl.gameObject.SetActive(false);
			base.CloseBtnClick();
		}));

	}

	#endregion


	#region 唠叨
	void OnMsgBtnClick() {
		StartCoroutine(ShowMsgPanle());
	}

	IEnumerator ShowMsgPanle() {
		// Snapshot of msgSendTimes, which HideMsgPanle compares against to tell whether messages
		// were sent while the panel was open.
		mAllMessage = GameContactData.Instance.recordModel.msgSendTimes;
		TallenorMainController.Instance.TouchEnable = false;
		m_SendGiftMsgTipObject.SetActive (false);

		curMsgRole =(int)curRoleItem.roleData.name;
		// The message controller is set up with the current role before its root is shown and slid
		// in.
		m_MsgCtr.Init (curRoleItem.roleData);
		m_MsgRoot.SetActive (true);
		yield return new WaitForEndOfFrame();
		LeanTween.moveLocalX(m_RoleRoot,-100,0.3f).setOnComplete(()=>{
			m_RoleRoot.SetActive(false);
		});
		LeanTween.moveLocalX(m_MsgRoot, 0, 0.3f);
		yield return new WaitForSeconds(0.3f);
		TallenorMainController.Instance.TouchEnable = true;
	}

	int mAllMessage;
	IEnumerator HideMsgPanle() {
		TallenorMainController.Instance.TouchEnable = false;
		m_SendGiftMsgTipObject.SetActive(curRoleItem.roleData.hadNewGiftMsg);
		m_RoleRoot.SetActive(true);
		yield return new WaitForEndOfFrame();
		LeanTween.moveLocalX(m_RoleRoot,0,0.3f);
		LeanTween.moveLocalX(m_MsgRoot,500,0.3f).setOnComplete(()=>{
			m_MsgRoot.SetActive(false);
		});
		yield return new WaitForSeconds(0.3f);
		m_MsgCtr.Clear ();
		// The role plays its receive-messages reaction only if the send count grew since the panel
		// opened, and touch returns after that.
		if (mAllMessage < GameContactData.Instance.recordModel.msgSendTimes) {
			yield return curRoleItem.OnReceiveMessages ();
		}
		TallenorMainController.Instance.TouchEnable = true;
	}
	#endregion


	public void ShowHandTip(Transform pTrans) {
		// Copies the world position, so the tip lands on the target whatever its parent.
		m_HandTip.transform.position = pTrans.transform.position;
		m_HandTip.gameObject.SetActive (true);
	}

	public void HideHandTip() {
		m_HandTip.gameObject.SetActive (false);
	}

	List<ContactRoleName> mInteractRole;
	/// <summary>
	/// Write-only: it keeps each role name once, however many times it is assigned.
	/// </summary>
	ContactRoleName interactRole { set {
			if (mInteractRole == null) {
				mInteractRole = new List<ContactRoleName> ();
			}
			if (!mInteractRole.Contains (value)) {
				mInteractRole.Add (value);
			}
		}
	}

	void OnEmojiClick(ContactMsgEmojiType pType) {
		interactRole = curRoleItem.roleData.name;
		// Every emoji or text click increments the role's message count and saves immediately.
		curRoleItem.roleData.getMsgNumber++;
		GameContactData.Instance.Save ();

	}

	void OnTextClick(ContactMsgTextType pType) {
		interactRole = curRoleItem.roleData.name;
		curRoleItem.roleData.getMsgNumber++;
		GameContactData.Instance.Save ();

	}

	protected override bool OnBackButtonPress ()
	{
		// Swallows the back press while touch is off. Otherwise it closes the message panel first,
		// then the gift panel, and finally the popup, and it always reports the press as handled.
		if (TallenorMainController.Instance != null && !TallenorMainController.Instance.TouchEnable)
			return true;
		if (m_MsgBackBtn.gameObject.activeInHierarchy) {
			StartCoroutine (HideMsgPanle ());
		} else if (m_GiftBackBtn.gameObject.activeInHierarchy) {
			StartCoroutine (HideGiftPanle ());
		} else {
			CloseBtnClick ();
		}
		return true;
	}

	/// <summary>
	/// Creates ten mark controls under MarkPar with indices 0 to 9, each tied to the role snap, and
	/// fires onRelease with 0 after each one.
	/// </summary>
	[ContextMenu ("test")]
	public void generateRoundMark(){
		for (int i = 0; i < 10; i++) {
			RoudMarkAlphaCtrl roundMarkAlphaCtrl= RoudMarkAlphaCtrl.Create (MarkPar);
			roundMarkAlphaCtrl.InitInfo (i, m_RoleScrollSnap);
			m_RoleScrollSnap.onRelease.Invoke (0);

		}
	}
	/// <summary>
	/// Same steps as the onRelease listener added in InitRoleItems.
	/// </summary>
	void OnRoleSnapRelease(int index){
		HideHandTip();
		mCurRole=index;
		RefreshFunctionUI();
		if(index==0 &&mShowFirstCallTip)
		{
			ShowHandTip(m_CallBtn.transform);
		}
	}
}
