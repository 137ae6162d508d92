using System.Collections;
using UnityEngine;
using TabTale;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Base of the script at the root of each scene. The hooks run in a fixed order:
	///   wake:   the scene module is bound, the scene is injected, OnRegister, AddListeners;
	///   Start:  initScene, initUI, initCharacter;
	///   the next frame (loading done): OnLoadingFinished, PlayStart.
	/// When the scene is left (EnterScene, or the scene object going away): PlayEnd, cleanCharacter,
	/// cleanUI, cleanScene; then, when the object is destroyed, RemoveListeners, OnUnRegister, and
	/// the scene module is unbound.
	/// Button clicks (TallenorUIButtonClickSignal) go to OnButtonClickWithButtonId when the button
	/// uses its ID, else to OnButtonClickWithButtonName; the device back key and a Common_Back button
	/// go to OnBackButtonClick.
	/// </summary>
	public class TallenorGenericSceneBase : GameView, IBackButtonListener
	{
		/// <summary>
		/// Taken from the global data (the scene being entered) when the scene does not set it.
		/// </summary>
		public TallenorSceneID m_SceneID;

		[Inject]
		public GameGlobalData GlobalData { get; set; }

		[Inject]
		public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

		[Inject]
		public IBackButtonService backButtonService { get; set; }

		private static TallenorGenericSceneBase s_Current;
		private TallenorSceneModuleBase m_SceneModule;
		private bool m_Started;
		private bool m_Playing;
		private bool m_Left;

		/// <summary>
		/// The scene being played, or null.
		/// </summary>
		internal static TallenorGenericSceneBase Current
		{
			get { return s_Current; }
		}

		protected override void Awake()
		{
			if (m_SceneID == TallenorSceneID.None) {
				m_SceneID = TallenorRoot.GetInstance<GameGlobalData>().CurSceneID;
			}
			s_Current = this;
			m_SceneModule = TallenorRoot.EnterSceneModule(m_SceneID, this);
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			if (m_Left) {
				return;
			}
			m_Started = true;
			StartCoroutine(FinishLoading());
			initScene();
			initUI();
			initCharacter();
		}

		private IEnumerator FinishLoading()
		{
			yield return null;
			if (m_Left) {
				yield break;
			}
			OnLoadingFinished();
			m_Playing = true;
			PlayStart();
		}

		/// <summary>
		/// Ends the play of this scene; TallenorMainController.EnterScene calls it before the
		/// current scene ID changes. Later calls do nothing.
		/// </summary>
		internal void LeaveScene()
		{
			if (m_Left) {
				return;
			}
			m_Left = true;
			if (!m_Started) {
				return;
			}
			if (m_Playing) {
				m_Playing = false;
				PlayEnd();
			}
			cleanCharacter();
			cleanUI();
			cleanScene();
		}

		/// <summary>
		/// The listeners and the module are removed even when a leave hook throws.
		/// </summary>
		protected override void OnDestroy()
		{
			try {
				LeaveScene();
			} finally {
				base.OnDestroy();
				if (m_SceneModule != null) {
					m_SceneModule.Exit();
					m_SceneModule = null;
				}
				if (s_Current == this) {
					s_Current = null;
				}
			}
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

		protected virtual void initScene() { }
		protected virtual void initUI() { }
		protected virtual void initCharacter() { }
		protected virtual void cleanScene() { }
		protected virtual void cleanUI() { }
		protected virtual void cleanCharacter() { }

		/// <summary>
		/// The scene has loaded and set itself up.
		/// </summary>
		protected virtual void OnLoadingFinished() { }

		protected virtual void PlayStart() { }

		protected virtual void PlayEnd() { }

		/// <summary>
		/// The back key or a Common_Back button: leaves for the Map; on the Map, the default back
		/// action (leaving the app).
		/// </summary>
		protected virtual void OnBackButtonClick()
		{
			if (m_SceneID == TallenorSceneID.Map) {
				backButtonService.DefaultBackButtonAction();
			} else {
				TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
		}

		public bool HandleBackButtonPress()
		{
			if (!m_Left) {
				OnBackButtonClick();
			}
			return true;
		}

		private void OnUIButtonClick(TallenorUINormalButton pButton)
		{
			if (m_Left || pButton == null) {
				return;
			}
			if (pButton.UseButtonID) {
				OnButtonClickWithButtonId(pButton, pButton.ButtonID);
			} else {
				OnButtonClickWithButtonName(pButton, pButton.ButtonKey);
			}
		}

		protected virtual void OnButtonClickWithButtonId(TallenorUINormalButton pButton, TallenorUIButtonID pButtonID)
		{
			if (pButtonID == TallenorUIButtonID.Common_Back) {
				OnBackButtonClick();
			}
		}

		protected virtual void OnButtonClickWithButtonName(TallenorUINormalButton pButton, string pButtonName)
		{
		}
	}
}
