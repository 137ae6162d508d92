using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TabTale;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Scene changes and popups. It lives on the root object with the UI camera and the UI root that
	/// holds the popups. A scene is loaded by the name of its TallenorSceneID
	/// ("Map", "Restaurant" ...). Popups still open from the scene that was left go away when the
	/// next scene has loaded.
	/// </summary>
	public class TallenorMainController : MonoBehaviour
	{
		public static TallenorMainController Instance { get; private set; }

		private static readonly TallenorAdsControl s_AdsControl = new TallenorAdsControl();
		private static readonly TallenorPluginManager s_PluginManager = new TallenorPluginManager();
		private static bool s_SceneLoading;

		private Camera m_UICamera;
		private Transform m_UIRoot;
		private bool m_TouchEnable = true;
		private readonly List<TallenorGenericPopupBase> m_Popups = new List<TallenorGenericPopupBase>();
		private readonly List<TallenorGenericPopupBase> m_LeftPopups = new List<TallenorGenericPopupBase>();

		public static TallenorAdsControl AdsControl
		{
			get { return s_AdsControl; }
		}

		public static TallenorPluginManager PluginManager
		{
			get { return s_PluginManager; }
		}

		public static Camera UICamera
		{
			get { return Instance == null ? null : Instance.m_UICamera; }
		}

		/// <summary>
		/// True while a popup is open (from ShowPopup until it closes).
		/// </summary>
		public static bool isPopupShowing
		{
			get
			{
				if (Instance == null) {
					return false;
				}
				Instance.m_Popups.RemoveAll(p => p == null || p.IsClosed);
				return Instance.m_Popups.Count > 0;
			}
		}

		/// <summary>
		/// False blocks every touch (the event system is switched off) until it is set back.
		/// </summary>
		public bool TouchEnable
		{
			get { return m_TouchEnable; }
			set
			{
				m_TouchEnable = value;
				if (EventSystem.current != null) {
					EventSystem.current.enabled = value;
				}
			}
		}

		void Awake()
		{
			Instance = this;
			s_SceneLoading = false;

			GameObject tCamera = new GameObject("UICamera");
			tCamera.transform.SetParent(transform, false);
			m_UICamera = tCamera.AddComponent<Camera>();
			m_UICamera.orthographic = true;
			m_UICamera.depth = 10;
			m_UICamera.clearFlags = CameraClearFlags.Depth;

			GameObject tUIRoot = new GameObject("UIRoot");
			tUIRoot.transform.SetParent(transform, false);
			Canvas tCanvas = tUIRoot.AddComponent<Canvas>();
			tCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			tCanvas.worldCamera = m_UICamera;
			m_UIRoot = tUIRoot.transform;

			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		void OnDestroy()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			if (Instance == this) {
				Instance = null;
			}
		}

		#region Scenes
		/// <summary>
		/// Leaves the current scene (its PlayEnd and clean hooks run now), records the scene IDs in
		/// the global data and loads the scene named after the ID; the load happens at the end of
		/// the frame. Asking again for the scene being loaded does nothing.
		/// </summary>
		public static void EnterScene(TallenorSceneID pSceneID)
		{
			GameGlobalData tData = TallenorRoot.GetInstance<GameGlobalData>();
			if (s_SceneLoading && tData.CurSceneID == pSceneID) {
				return;
			}
			if (!s_SceneLoading) {
				TallenorGenericSceneBase tScene = TallenorGenericSceneBase.Current;
				if (tScene != null) {
					try {
						tScene.LeaveScene();
					} catch (Exception e) {
						Debug.LogException(e);
					}
				}
				if (tData.CurSceneID != TallenorSceneID.None) {
					tData.ClearRvRelease();
				}
				tData.FrontSceneID = tData.CurSceneID;
				if (Instance != null) {
					Instance.m_LeftPopups.AddRange(Instance.m_Popups);
				}
			}
			tData.CurSceneID = pSceneID;
			TallenorRoot.GetInstance<TallenorGlobalRecordModel>().CountDuration(false);
			Debug.LogFormat("TallenorMainController: enter scene {0} (from {1})", pSceneID, tData.FrontSceneID);
			s_SceneLoading = true;
			SceneManager.LoadScene(pSceneID.ToString());
		}

		private void OnSceneLoaded(Scene pScene, LoadSceneMode pMode)
		{
			s_SceneLoading = false;
			foreach (TallenorGenericPopupBase tPopup in m_LeftPopups) {
				if (tPopup != null && !tPopup.IsClosed) {
					Debug.Log("TallenorMainController: remove popup " + tPopup.name + " of the scene that was left");
					m_Popups.Remove(tPopup);
					Destroy(tPopup.gameObject);
				}
			}
			m_LeftPopups.Clear();
		}
		#endregion

		#region Popups
		/// <summary>
		/// Opens the popup prefab at pPath (Resources) under the UI root; a prefab without a popup
		/// script gets the generic one. pAudioID plays as it opens.
		/// </summary>
		public static TallenorGenericPopupBase ShowPopup(string pPath, IModalMaskType pMaskType, TallenorAudioID pAudioID = TallenorAudioID.None)
		{
			return ShowPopup<TallenorGenericPopupBase>(pPath, pMaskType, pAudioID);
		}

		public static T ShowPopup<T>(string pPath, IModalMaskType pMaskType, TallenorAudioID pAudioID = TallenorAudioID.None) where T : TallenorGenericPopupBase
		{
			if (Instance == null) {
				Debug.LogError("TallenorMainController.ShowPopup: no controller for [" + pPath + "]");
				return null;
			}
			return Instance.OpenPopup<T>(pPath, pMaskType, pAudioID);
		}

		private T OpenPopup<T>(string pPath, IModalMaskType pMaskType, TallenorAudioID pAudioID) where T : TallenorGenericPopupBase
		{
			T tPrefab = Resources.Load<T>(pPath);
			GameObject tSource = tPrefab != null ? tPrefab.gameObject : Resources.Load<GameObject>(pPath);
			if (tSource == null) {
				Debug.LogError("TallenorMainController.ShowPopup: no prefab at [" + pPath + "]");
				return null;
			}
			GameObject tObj = Instantiate(tSource, m_UIRoot, false);
			tObj.name = tSource.name;
			AppModalView tModal = TallenorLoad.GetOrAddComponent<AppModalView>(tObj);
			T tPopup = TallenorLoad.GetOrAddComponent<T>(tObj);
			tModal.Closed += delegate { m_Popups.Remove(tPopup); };
			if (string.IsNullOrEmpty(tPopup.PopupKey)) {
				tPopup.PopupKey = Path.GetFileName(pPath);
			}
			m_Popups.Add(tPopup);
			Debug.LogFormat("TallenorMainController: show popup {0} ({1}, key {2})", pPath, pMaskType, tPopup.PopupKey);
			if (pAudioID != TallenorAudioID.None) {
				TallenorAudio.PlaySound(pAudioID);
			}
			return tPopup;
		}

		/// <summary>
		/// The lock popup of a scene that needs pStoreID; it closes with the key "SceneLock", and
		/// pOnClose is told whether the product is bought then. Without pOnClose, a close while the
		/// product is not bought leaves the locked scene for the Map.
		/// </summary>
		public static void ShowSceneLockPopup(TallenorStoreID pStoreID, Action<bool> pOnClose)
		{
			TallenorStorePopup tPopup = ShowPopup<TallenorStorePopup>("Popup/SceneLockPopup", IModalMaskType.Masked);
			if (tPopup != null) {
				tPopup.PopupKey = "SceneLock";
				tPopup.Setup(pStoreID, pOnClose ?? LeaveLockedScene);
			}
		}

		private static void LeaveLockedScene(bool pBought)
		{
			if (!pBought) {
				EnterScene(TallenorSceneID.Map);
			}
		}

		/// <summary>
		/// The main store, opening from the world position pFrom; it closes with the key "MainStore".
		/// </summary>
		public void ShowMainStorePopup(Vector3 pFrom, TallenorStoreID pStoreID)
		{
			TallenorStorePopup tPopup = OpenPopup<TallenorStorePopup>("Popup/MainStorePopup", IModalMaskType.Masked, TallenorAudioID.None);
			if (tPopup != null) {
				tPopup.PopupKey = "MainStore";
				tPopup.Setup(pStoreID, null);
				tPopup.SetFrom(pFrom);
			}
		}
		#endregion
	}
}
