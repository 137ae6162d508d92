using System;
using UnityEngine;
using TabTale;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Base of the popups that TallenorMainController.ShowPopup opens. When it wakes it is injected,
	/// registers (back button) and adds its listeners; on Start it runs Init and ShowPopup, which
	/// grows m_ScaleParent in and then calls OnShowFinished. CloseBtnClick shrinks it out and then
	/// calls ClosePopup, which cleans up, closes the modal view (the popup object goes away) and sends
	/// TallenorPopupClosedSignal with the popup's key. Only the buttons inside the popup reach its
	/// OnButtonClickWithButtonId / OnButtonClickWithButtonName; a Popup_Close id or a "Close" key
	/// closes it. The animations run on real time, so a paused game still shows its popups.
	/// </summary>
	public class TallenorGenericPopupBase : GameView, IBackButtonListener
	{
		[SerializeField]
		protected GameObject m_ScaleParent;
		[SerializeField]
		protected string m_PopupKey;

		protected float mNormalAniTime = 0.3f;
		protected TallenorMainController m_MainController;

		/// <summary>
		/// Run once the popup has closed, after the closed signal.
		/// </summary>
		public Action onClose;

		[Inject]
		public TallenorPopupClosedSignal popupClosedSignal { get; set; }

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		[Inject]
		public IBackButtonService backButtonService { get; set; }

		private bool m_Closing;
		private bool m_Closed;

		/// <summary>
		/// The key sent when the popup closes; TallenorMainController gives the prefab's name when
		/// the prefab sets none.
		/// </summary>
		public string PopupKey
		{
			get { return m_PopupKey; }
			set { m_PopupKey = value; }
		}

		public bool IsClosed
		{
			get { return m_Closed; }
		}

		protected override void Awake()
		{
			if (m_ScaleParent == null) {
				m_ScaleParent = gameObject;
			}
			m_MainController = TallenorMainController.Instance;
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			Init();
			ShowPopup();
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			backButtonService.AddListener(this);
		}

		protected override void OnUnRegister()
		{
			backButtonService.RemoveListener(this);
			base.OnUnRegister();
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			uiButtonClickSignal.AddListener(OnUIButtonClick);
		}

		protected override void RemoveListeners()
		{
			uiButtonClickSignal.RemoveListener(OnUIButtonClick);
			base.RemoveListeners();
		}

		protected virtual void Init()
		{
		}

		protected virtual void Clean()
		{
		}

		protected virtual void ShowPopup()
		{
			m_ScaleParent.transform.localScale = Vector3.zero;
			LeanTween.scale(m_ScaleParent, Vector3.one, mNormalAniTime).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true).setOnComplete(OnShowFinished);
		}

		protected virtual void OnShowFinished()
		{
		}

		/// <summary>
		/// The close button: shrinks the popup, then closes it. Later calls are ignored.
		/// </summary>
		protected virtual void CloseBtnClick()
		{
			if (m_Closing || m_Closed) {
				return;
			}
			m_Closing = true;
			LeanTween.cancel(m_ScaleParent);
			LeanTween.scale(m_ScaleParent, Vector3.zero, mNormalAniTime).setEase(LeanTweenType.easeInBack).setIgnoreTimeScale(true).setOnComplete(ClosePopup);
		}

		protected virtual void ClosePopup()
		{
			if (m_Closed) {
				return;
			}
			m_Closed = true;
			Clean();
			AppModalView tModal = GetComponent<AppModalView>();
			if (tModal != null) {
				tModal.Close();
			} else {
				Destroy(gameObject);
			}
			popupClosedSignal.Dispatch(m_PopupKey);
			if (onClose != null) {
				onClose();
			}
		}

		/// <summary>
		/// The device back key while this popup is the top listener: closes it. Returns whether the
		/// press was handled.
		/// </summary>
		protected virtual bool OnBackButtonPress()
		{
			CloseBtnClick();
			return true;
		}

		public bool HandleBackButtonPress()
		{
			return OnBackButtonPress();
		}

		private void OnUIButtonClick(TallenorUINormalButton pButton)
		{
			if (m_Closed || pButton == null || !pButton.transform.IsChildOf(transform)) {
				return;
			}
			if (pButton.UseButtonID) {
				OnButtonClickWithButtonId(pButton.ButtonID);
			} else {
				OnButtonClickWithButtonName(pButton.ButtonKey);
			}
		}

		protected virtual void OnButtonClickWithButtonId(TallenorUIButtonID pButtonID)
		{
			if (pButtonID == TallenorUIButtonID.Popup_Close) {
				CloseBtnClick();
			}
		}

		protected virtual void OnButtonClickWithButtonName(string pButtonName)
		{
			if (pButtonName == "Close") {
				CloseBtnClick();
			}
		}
	}
}
