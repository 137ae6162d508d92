using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using strange.extensions.injector.impl;
using TabTale;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// The first object of the app. When it wakes it owns the injection binder, binds the global
	/// models, services and signals, starts the global modules, sets up audio and the main
	/// controller, and enters the first scene, the Map, with the age gate over it at a start with no age
	/// saved. It stays for the life of the app.
	/// </summary>
	public class TallenorRoot : MonoBehaviour
	{
		private static TallenorRoot s_Instance;

		/// <summary>
		/// The scene modules, by scene: bound when the scene starts, unbound when it ends. Found by
		/// class name, so a scene whose module is not in the build runs without one.
		/// </summary>
		private static readonly Dictionary<TallenorSceneID, string> SceneModuleNames = new Dictionary<TallenorSceneID, string>
		{
			{ TallenorSceneID.Restaurant, "RestaurantSceneModule" },
			{ TallenorSceneID.Party, "DanceSceneModule" },
			{ TallenorSceneID.Jump, "JumpSceneModule" },
		};

		private InjectionBinder m_Binder;
		private TallenorGlobalRecordModel m_GlobalRecordModel;

		internal static InjectionBinder Binder
		{
			get { return InjectionBinder.Current; }
		}

		public static T GetInstance<T>(object key = null)
		{
			return InjectionBinder.Current.GetInstance<T>(key);
		}

		void Awake()
		{
			if (s_Instance != null && s_Instance != this) {
				Debug.LogWarning("TallenorRoot: a root already exists, this one is removed");
				Destroy(gameObject);
				return;
			}
			s_Instance = this;
			DontDestroyOnLoad(gameObject);

			m_Binder = new InjectionBinder();
			InjectionBinder.Current = m_Binder;
			BindSignals();
			BindServices();
			BindModels();
			BindGlobalData();
			StartModules();
			BindInjectedTypes();
			// The gestures are read from the first frame on.
			GetInstance<TallenorTouchPriorityControl>();

			m_GlobalRecordModel = GetInstance<TallenorGlobalRecordModel>();
			m_GlobalRecordModel.StartSession();
			TallenorAudio.Init(GetInstance<ITallenorAudioData>(), transform);
			gameObject.AddComponent<TallenorMainController>();
			Debug.Log("TallenorRoot: ready, session " + m_GlobalRecordModel.SessionNumber);

			TallenorMainController.EnterScene(TallenorSceneID.Map);
			TallenorGcGpgsService.Instance.OpenAgeGateIfNoAge();
		}

		void OnDestroy()
		{
			if (s_Instance == this) {
				s_Instance = null;
				if (InjectionBinder.Current == m_Binder) {
					InjectionBinder.Current = null;
				}
			}
		}

		void OnApplicationPause(bool pPause)
		{
			if (m_GlobalRecordModel != null) {
				m_GlobalRecordModel.CountDuration(pPause);
			}
		}

		void OnApplicationQuit()
		{
			if (m_GlobalRecordModel != null) {
				m_GlobalRecordModel.CountDuration(true);
			}
		}

		private void BindSignals()
		{
			m_Binder.BindSingleton<TallenorPopupClosedSignal>();
			m_Binder.BindSingleton<TallenorStoreUpdateStateSignal>();
			m_Binder.BindSingleton<UpdateRvStatusSignal>();
			m_Binder.BindSingleton<TallenorUIButtonClickSignal>();
			m_Binder.BindSingleton<LocationClosedSignal>();
			m_Binder.BindSingleton<DragGestureSignal>();
			m_Binder.BindSingleton<SwipeGestureSignal>();
			m_Binder.BindSingleton<TwoFingerDragGestureSignal>();
			m_Binder.BindSingleton<EnableFingerGestureSignal>();
			m_Binder.BindSingleton<DownEventSignal>();
			m_Binder.BindSingleton<UpEventSignal>();
		}

		private void BindServices()
		{
			m_Binder.BindSingleton<TallenorStoreControl>();
			m_Binder.BindSingleton<TallenorRoleControl>();
			m_Binder.BindSingleton<ShapingRoleData>();
			m_Binder.BindSingleton<ITallenorAudioData, GameAudioData>();
			m_Binder.BindSingleton<SoundManager>();
			m_Binder.BindSingleton<TallenorTouchPriorityControl>();

			RateUsService tRateUs = new RateUsService();
			m_Binder.Bind<RateUsService>(tRateUs);
			m_Binder.Bind<IRateUsService>(tRateUs);
			BackButtonService tBackButton = new BackButtonService();
			m_Binder.Bind<BackButtonService>(tBackButton);
			m_Binder.Bind<IBackButtonService>(tBackButton);
		}

		/// <summary>
		/// Every saved model in the build (GameRecordStateModel, GameRoleStateModel,
		/// TallenorGlobalRecordModel, GameCenterRecordModel ...), one each, read from its save file
		/// when first asked for.
		/// </summary>
		private void BindModels()
		{
			foreach (Type tType in GameTypes()) {
				if (!tType.IsAbstract && !tType.IsGenericTypeDefinition && IsStateModel(tType)) {
					m_Binder.BindSingleton(tType, tType);
				}
			}
		}

		private static bool IsStateModel(Type pType)
		{
			for (Type t = pType.BaseType; t != null; t = t.BaseType) {
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(StateModel<>)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The global data is made after the models, because its Init reads them.
		/// </summary>
		private void BindGlobalData()
		{
			GameGlobalData tData = new GameGlobalData();
			m_Binder.Bind<GameGlobalData>(tData);
			m_Binder.Bind<TallenorGlobalData>(tData);
			m_Binder.Inject(tData);
			tData.Setup();
		}

		/// <summary>
		/// Every module in the build that is not a scene module (ProgressModule, GameVideoModul ...).
		/// </summary>
		private void StartModules()
		{
			foreach (Type tType in GameTypes()) {
				if (typeof(TallenorModuleBase).IsAssignableFrom(tType) && !typeof(TallenorSceneModuleBase).IsAssignableFrom(tType) && !tType.IsAbstract) {
					((TallenorModuleBase)Activator.CreateInstance(tType)).Init();
				}
			}
		}

		/// <summary>
		/// Binds, as one shared instance each, every type that the game injects and that nothing
		/// above binds, other than the scene modules themselves: an interface goes to its only
		/// implementation. A scene module's own binding of such a type shadows it while its scene
		/// runs. A type that cannot be made that way is reported and left unbound.
		/// </summary>
		private void BindInjectedTypes()
		{
			HashSet<Type> tSceneTypes = new HashSet<Type>();
			foreach (Type tType in GameTypes()) {
				if (typeof(TallenorSceneModuleBase).IsAssignableFrom(tType) && !tType.IsAbstract) {
					for (Type t = tType; t != typeof(TallenorModuleBase); t = t.BaseType) {
						tSceneTypes.Add(t);
					}
				}
			}
			const BindingFlags tFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type tType in GameTypes()) {
				foreach (PropertyInfo tProp in tType.GetProperties(tFlags)) {
					if (tProp.IsDefined(typeof(InjectAttribute), true)) {
						BindInjected(tProp.PropertyType, tSceneTypes);
					}
				}
				foreach (FieldInfo tField in tType.GetFields(tFlags)) {
					if (tField.IsDefined(typeof(InjectAttribute), true)) {
						BindInjected(tField.FieldType, tSceneTypes);
					}
				}
			}
		}

		private void BindInjected(Type pType, HashSet<Type> pSceneTypes)
		{
			if (m_Binder.HasBinding(pType) || pSceneTypes.Contains(pType)) {
				return;
			}
			Type tConcrete = pType;
			if (pType.IsInterface || pType.IsAbstract) {
				List<Type> tImpls = new List<Type>();
				foreach (Type tType in GameTypes()) {
					if (pType.IsAssignableFrom(tType) && !tType.IsAbstract && !tType.IsInterface) {
						tImpls.Add(tType);
					}
				}
				tConcrete = tImpls.Count == 1 ? tImpls[0] : null;
			}
			bool tCanMake = tConcrete != null && !tConcrete.IsGenericTypeDefinition && !tConcrete.IsValueType
				&& (typeof(Component).IsAssignableFrom(tConcrete) || tConcrete.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
			if (!tCanMake || typeof(UnityEngine.Object).IsAssignableFrom(tConcrete) && !typeof(Component).IsAssignableFrom(tConcrete)) {
				Debug.LogWarning("TallenorRoot: cannot bind injected type " + pType.FullName);
				return;
			}
			m_Binder.BindSingleton(pType, tConcrete);
		}

		private static Type[] s_GameTypes;

		private static Type[] GameTypes()
		{
			if (s_GameTypes == null) {
				try {
					s_GameTypes = typeof(TallenorRoot).Assembly.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					s_GameTypes = Array.FindAll(e.Types, t => t != null);
				}
			}
			return s_GameTypes;
		}

		/// <summary>
		/// Makes and binds the module of a scene, or returns null when the scene has none.
		/// </summary>
		internal static TallenorSceneModuleBase EnterSceneModule(TallenorSceneID pSceneID, TallenorGenericSceneBase pScene)
		{
			string tName;
			if (!SceneModuleNames.TryGetValue(pSceneID, out tName)) {
				return null;
			}
			Type tType = Array.Find(GameTypes(), t => t.Name == tName && typeof(TallenorSceneModuleBase).IsAssignableFrom(t) && !t.IsAbstract);
			if (tType == null) {
				Debug.LogWarningFormat("TallenorRoot: scene module [{0}] of scene {1} is not in the build", tName, pSceneID);
				return null;
			}
			TallenorSceneModuleBase tModule = (TallenorSceneModuleBase)Activator.CreateInstance(tType);
			tModule.Enter(pScene);
			return tModule;
		}
	}
}
