/*
 * Manages the party dance scene. It saves the character's parent and pose after setup and restores
 * them before cleanup. After loading, it shows the contact popup when the scene is unlocked. Game
 * runs the countdown, then starts the dance and the character animations. The pause popup opens
 * from the pause button, from the back button when no popup is showing, and on app pause after
 * loading. Background music pauses and resumes with the pause popup's open and close events.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using Game;
using TabTale;

public class PartySceneManager : Game.GameGenericSceneBase {

	public GameObject countDown;

	[SerializeField]
	private DanceCharacterController characterController;
	
	[Inject]
	public DanceData danceData{
		get;
		set;
	}

	[Inject]
	public ProgressData progressData{
		get;
		set;
	}

	bool IsShowPause = false;

	protected override void AddListeners (){
		base.AddListeners ();
		PausePopup.OnPopupOpen += StopAll;
		PausePopup.OnPopupClose += PlayBgMusic;
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		PausePopup.OnPopupOpen -= StopAll;
		PausePopup.OnPopupClose -= PlayBgMusic;
	}

	private Vector3 recordPos;
	private Vector3 recordRotate;
	private Transform originParent;

	protected override void cleanCharacter ()
	{
		// Restores the saved parent and local pose before the base cleanup runs.
		m_CurRole.transform.parent = originParent;
		m_CurRole.transform.localPosition = recordPos;
		m_CurRole.transform.localEulerAngles = recordRotate;
		base.cleanCharacter ();
	}

	protected override void initCharacter ()
	{
		base.initCharacter ();
		// Recorded after base setup, so these are the values the base placed the character at.
		recordPos = m_CurRole.transform.localPosition;
		recordRotate = m_CurRole.transform.localEulerAngles;
		originParent = m_CurRole.transform.parent;
		characterController.CreateNPC ();
	}

	protected override void OnLoadingFinished ()
	{
		base.OnLoadingFinished ();
		if(!GlobalData.IsSceneLock(GlobalData.CurSceneID)){
			TallenorMainController.ShowPopup("GameContactPopup",IModalMaskType.NonMasked, TallenorAudioID.None);
		}
		StartCoroutine (AddPop());
	}

	IEnumerator AddPop(){
		yield return new WaitForEndOfFrame();
		// Set one frame after loading finishes, so app pauses during loading open no pause popup.
		IsShowPause = true;
	}

	protected override void OnPurchased() 
	{
		base.OnPurchased();
		TallenorMainController.ShowPopup("GameContactPopup",IModalMaskType.NonMasked, TallenorAudioID.None);
	}

	public void Game(){
		StartCoroutine (StartGame ());
	}

	IEnumerator StartGame(){
		characterController.Init ();
		countDown.SetActive (true);
		DanceCountDownView countDownView = countDown.GetComponent<DanceCountDownView> ();
		// Waits the countdown's full length before signalling the start and allowing gym buttons.
		yield return new WaitForSeconds (countDownView.totalTime);
		danceData.danceStartGameSignal.Dispatch ();
		danceData.isCanCreateGymBtn = true;
		characterController.StartPlayCharaterAnimation ();
	}

	protected override void OnButtonClickWithButtonName (TallenorUINormalButton button, string pButtonName)
	{
		if (pButtonName.Equals ("PauseButton")) {
			PausePopup.CreatePausePopup();
		}else{
			base.OnButtonClickWithButtonName (button, pButtonName);
		}
		
	}

	void StopAll(){
		TallenorAudio.PauseBgMusic (true);
	}

	void PlayBgMusic(bool _switch){
		// The flag passed by the close event is ignored, and music always resumes.
		TallenorAudio.PauseBgMusic (false);
	}

	protected override void OnBackButtonClick ()
	{
		if (!TallenorMainController.isPopupShowing) {
			PausePopup.CreatePausePopup();
		}
	}

	void OnApplicationPause (bool pause)
	{
		if (pause && IsShowPause) {
			PausePopup.CreatePausePopup();
		}
	}

}
