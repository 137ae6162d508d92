/*
 * Runs the restaurant scene. It dresses and animates the character, opens a food mini-game (a
 * model and a UI) when FoodTrigerSignal fires, and handles CloseGameSignal by playing an eating
 * sequence or restoring the UI. An eating sequence spawns a food animation under foodAnimPanel,
 * times the tableware shadows, and waits for the character clip's length. It then destroys the
 * food, shows the UI again and dispatches stars and score. curMiniGameModel and curMiniGameUI hold
 * the open mini-game between trigger and close. needHideDress holds the items hidden at character
 * setup until cleanCharacter restores them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;

public class RestaurantSceneManager : GameGenericSceneBase
{
    #region  UI transform

    [SerializeField]
    private Transform gameModelRoot;

    [SerializeField]
    private Transform gameUIRoot;

    [SerializeField]
    private GameObject foodAnimPanel;

    [SerializeField]
    private Animation tableware_Fork;

    [SerializeField]
    private Animation tableware_spoon;

    [SerializeField]
    private GameObject forkShadow;

    [SerializeField]
    private GameObject spoonShadow;
    #endregion

    /// <summary>
    /// Set by OnfoodTriger and cleared by OnCloseMiniGame. Both being non-null is how a close knows
    /// a mini-game is open.
    /// </summary>
    private GameObject curMiniGameModel;
    private GameObject curMiniGameUI;
    /// <summary>
    /// Handle to the pending gesture-enable wait, kept so that OnCloseMiniGame can stop it.
    /// </summary>
    private Coroutine gestureDelay;
    private List<List<TallenorDressItemModelSet>> needHideDress;

	[Inject]
	public RestaurantGameData gamedata { get; set; }

	[Inject]
	public FoodTrigerSignal foodTrigerSignal { get; set; }

	[Inject]
	public CloseGameSignal closeGameSignal { get; set; }


	[Inject]
	public ControlUISignal controlUISignal { get; set; }

	[Inject]
	public EnableFingerGestureSignal enableGestureController { get; set; }

	[Inject]
	public GenerateStarSingal generateStarSingal { get; set; }

	[Inject]
	public FTUE.FTUEControl FtueControl { get; set; }

	/// <summary>
	/// Listeners are added here and removed in RemoveListeners, so the handlers run only while the
	/// view is registered.
	/// </summary>
	protected override void AddListeners()
	{
		base.AddListeners();
		foodTrigerSignal.AddListener(OnfoodTriger);
		closeGameSignal.AddListener(OnCloseMiniGame);
	}



	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		foodTrigerSignal.RemoveListener(OnfoodTriger);
		closeGameSignal.RemoveListener(OnCloseMiniGame);
	}

    private RestaurantUIControl _uiControl;
	protected override void initUI()
	{
        // OnLoadingFinished and OnHideDialog use _uiControl, so initUI must run before either of
        // them.
        _uiControl = this.GetComponentInChildren<RestaurantUIControl>();

        base.initUI();
	}

    [SerializeField]
    private GameObject _scene3Dmodel;

    [SerializeField]
    private GameObject _sceneUImodel;
	protected override void initScene()
	{
		base.initScene();
		// When the first-time dialog will play, the scene is moved aside until OnHideDialog, the
		// dialog's close callback, puts it back.
		if (FtueControl.NeedShowDialog)	{
            OnshowDialog();
        }
	}

	protected override void initCharacter()
	{
		base.initCharacter();
		m_CurRole.gameObject.SetActive(true) ;
		// The role is turned 180 degrees about Y, plays the restaurant animator and data with auto
		// switching, and starts on Standby1.
		m_CurRole.transform.localEulerAngles = new Vector3(0, -180, 0);
		m_CurRole.Animation.SetAnimatorController("RestaurantAnim_animator");
		m_CurRole.Animation.SetAnimationData(new RestaurantAnimData());
		m_CurRole.Animation.SetAutoSwithEnable(true);
		m_CurRole.Animation.Play(RestaurantGameData.Standby1);
		// Gestures stay off while no mini-game is open. OnfoodTriger turns them on after the
		// pop-in.
		enableGestureController.Dispatch(false);
		HideSomeDress();
	}
	/// <summary>
	/// Set by SceneComplete. Until then Update returns at once.
	/// </summary>
	private bool full = false;
	private void Update()
	{
		if(!full)
		{
			return;
		}
		// Once the scene is complete, SwitchAnimation is called on every frame in which Standby2
		// is the current animation data.
		if(m_CurRole.Animation.CurrAnimData == RestaurantGameData.Standby2)
		{
			m_CurRole.Animation.SwitchAnimation();
		}
	}

	protected override void SceneComplete()
	{
        base.SceneComplete();
        full = true;
	}
	protected override void cleanCharacter()
	{
		base.cleanCharacter();
		// Reactivates the accessories and gloves hidden in initCharacter.
		ResumeSomeDress();
	}

	protected override void OnLoadingFinished()
	{
		base.OnLoadingFinished() ;

		_uiControl.InitUI();

		// With a dialog, the food guide waits for OnHideDialog. Otherwise it is shown now.
		if (FtueControl.NeedShowDialog)	{
			FtueControl.ProcessCheckStory(null, OnHideDialog);
		}
		else{
			_uiControl.ShowGuide();
		}
	}

	private void OnshowDialog(){
		// Shifting the 3D root to local X -1000 and scaling the UI root to zero takes both out of
		// view. OnHideDialog sets them back to 0 and one.
		_scene3Dmodel.transform.SetLocal_X (-1000);
		_sceneUImodel.transform.localScale = Vector3.zero;
	}

	private void OnHideDialog(){
		_scene3Dmodel.transform.SetLocal_X (0);
		_sceneUImodel.transform.localScale = Vector3.one;
		_uiControl.ShowGuide();
	}

    protected override void cleanUI()
    {
		// Game data is cleared and gestures are turned on again as the scene UI is torn down.
		gamedata.CleanData ();
		enableGestureController.Dispatch (true);
        base.cleanUI();
    }

    private void OnfoodTriger(FoodType type){
		string modelName = FoodTypeExtensions.GetModelName (type);
		if (modelName != null) {
			// The model and the UI are created under their own roots and keep their local
			// transforms.
			curMiniGameModel = TallenorLoad.InstantiateOrCreate(modelName, this.gameModelRoot, TallenorLoad.TransStayOption.Local);
		}
		// The model pops in to scaleRatio 1.2 over animTime 0.5 s.
		curMiniGameModel.GetComponent<MiniGaneAnim> ().PopupShow (scaleRatio, animTime);
		string uiName = FoodTypeExtensions.GetUIName (type);
		if (uiName != null) {
			curMiniGameUI = TallenorLoad.InstantiateOrCreate(uiName, this.gameUIRoot, TallenorLoad.TransStayOption.Local);
		}
		// The ScalePanel child, if there is one, grows from zero to 1.2 scale over the same 0.5 s.
		// Without it, the UI appears at once.
		Transform scalePanelT = curMiniGameUI.transform.FindChild ("ScalePanel");
		if (scalePanelT) {
			scalePanelT.localScale = Vector3.zero;
			LeanTween.scale(scalePanelT.gameObject, Vector3.one * scaleRatio, animTime);
		}
        // Slides the main food UI off screen while the mini-game is open.
        controlUISignal.Dispatch(false);
        // This delay matches the 0.5 s pop-in. A close before it ends stops it.
        gestureDelay = StartCoroutine(TallenorWait.WaitForTime(animTime, () =>
        {
            enableGestureController.Dispatch(true);
        }));
    }

    private void OnCloseMiniGame(bool finsh,FoodType type,int foodState)
    {
		// Returns early when no mini-game is open, so a repeated close does nothing.
		if (curMiniGameModel == null || curMiniGameUI == null) {
			return;
		}

        // A finished game hands the UI restore to EatFood, which shows the UI after the eating
        // clip ends. A cancelled game restores it now.
        if (finsh) {
            EatFood(type,foodState);
        }
        else
        {
            controlUISignal.Dispatch(true);
        }
		GameObject.Destroy (curMiniGameModel);
        GameObject.Destroy(curMiniGameUI);
		curMiniGameModel = null;	
		curMiniGameUI = null;
		// Stops a gesture enable that is still waiting, so it cannot fire after the close.
		// Gestures are then turned off.
		if (gestureDelay != null) {
			StopCoroutine(gestureDelay);
		}
		enableGestureController.Dispatch(false);
	}
	/// <summary>
	/// Each food case plays a character clip and spawns its food animation. It waits for that
	/// clip's length, then destroys the food, shows the UI and scores through OnEatOver.
	/// </summary>
	private void EatFood(FoodType type, int foodState){
		
		switch (type) {
		case FoodType.Oatmeal:
			m_CurRole.Animation.Play(RestaurantGameData.EatOatmeal);
			Animation oatmeal = TallenorLoad.InstantiateOrCreate<Animation> ("Oatmeal/Oatmeal", foodAnimPanel.transform, TallenorLoad.TransStayOption.Local);
			// The decoration chosen in the mini-game, if any, is moved into the oatmeal's
			// decoratepanel node. It takes the oatmeal's layer and a 0.07 scale. It is destroyed
			// along with the oatmeal as its child, and the reference is then cleared.
			if (gamedata.foodAddDecoreate) {
				gamedata.foodAddDecoreate.transform.SetParent (oatmeal.transform.FindNode ("decoratepanel"));
				gamedata.foodAddDecoreate.SetLayer (oatmeal.gameObject.layer);
				gamedata.foodAddDecoreate.transform.localPosition = Vector3.zero;
				gamedata.foodAddDecoreate.transform.localScale = Vector3.one * 0.07f;
				gamedata.foodAddDecoreate.transform.localEulerAngles = Vector3.zero;
			}
			oatmeal.Play ();
			tableware_spoon.Play("oatmeal_Spoon");
			// The spoon shadow is hidden at 0.9 s and shown again at 9.4 s, both counted from this
			// call.
			StartCoroutine(showShadowIEnumerator(0.9f,9.4f,spoonShadow));
			StartCoroutine (TallenorWait.WaitForTime (m_CurRole.Animation.GetAnimatinClipLength(RestaurantGameData.EatOatmeal),() => {
				Destroy (oatmeal.gameObject);
				gamedata.foodAddDecoreate = null;
                controlUISignal.Dispatch(true);
				OnEatOver (type);
			}));
			break;
		case FoodType.Salad:
			m_CurRole.Animation.Play(RestaurantGameData.EatSalad);
			Animation salad = TallenorLoad.InstantiateOrCreate<Animation> ("Salad/Salad", foodAnimPanel.transform, TallenorLoad.TransStayOption.Local);
			salad.Play ();
			tableware_Fork.Play ("salad_fork");

			// saladDecorate holds the chosen decoration ids 1 to 4. Each missing id hides its
			// node, and id 4 hides two nodes.
			if (!gamedata.saladDecorate.Contains (1)) {
				salad.transform.FindNode ("salad_itme_02").gameObject.SetActive (false);
			}

			if (!gamedata.saladDecorate.Contains (2)) {
				salad.transform.FindNode ("salad_itme_04").gameObject.SetActive (false);
			}

			if (!gamedata.saladDecorate.Contains (3)) {
				salad.transform.FindNode ("salad_itme_01").gameObject.SetActive (false);
			}

			if (!gamedata.saladDecorate.Contains (4)) {
				salad.transform.FindNode ("salad_itme_03").gameObject.SetActive (false);
                salad.transform.FindNode("salad_itme_005").gameObject.SetActive(false);
			}
			StartCoroutine(showShadowIEnumerator(2.1f,9.4f,forkShadow));
			StartCoroutine (TallenorWait.WaitForTime (m_CurRole.Animation.GetAnimatinClipLength(RestaurantGameData.EatSalad),() => {
				Destroy (salad.gameObject);
                controlUISignal.Dispatch(true);
				OnEatOver(type);
			}));
			break;
		case FoodType.Banana:
			// A foodState of 0 plays the plain banana, 1 plays the fork version, and any other
			// value plays nothing.
			if (foodState == 0) {
				m_CurRole.Animation.Play (RestaurantGameData.EatBanana1);
				Animation banana = TallenorLoad.InstantiateOrCreate<Animation> ("Banana/banana", foodAnimPanel.transform, TallenorLoad.TransStayOption.Local);
				banana.Play ();
				StartCoroutine (TallenorWait.WaitForTime (m_CurRole.Animation.GetAnimatinClipLength(RestaurantGameData.EatBanana1),() => {
					Destroy (banana.gameObject);
					controlUISignal.Dispatch(true);
					OnEatOver(type);
				})); 
			} else if (foodState == 1) {
				m_CurRole.Animation.Play (RestaurantGameData.EatBanana2);
				Animation banana = TallenorLoad.InstantiateOrCreate<Animation> ("Banana/banana_01", foodAnimPanel.transform, TallenorLoad.TransStayOption.Local);
				banana.Play ();
				tableware_Fork.Play ("banana_fork");
				// The fork shadow is hidden from 2.1 s to 10.5 s.
				StartCoroutine(showShadowIEnumerator(2.1f,10.5f,forkShadow));
				StartCoroutine (TallenorWait.WaitForTime (m_CurRole.Animation.GetAnimatinClipLength(RestaurantGameData.EatBanana2),() => {
					Destroy (banana.gameObject);
					controlUISignal.Dispatch(true);
					OnEatOver(type);
				})); 
			}
		
			break;
		case FoodType.Pizza:
			m_CurRole.Animation.Play(RestaurantGameData.EatPizza);
			Animation pizza = TallenorLoad.InstantiateOrCreate<Animation> ("pizza/pizza", foodAnimPanel.transform, TallenorLoad.TransStayOption.Local);
			pizza.Play ();
			StartCoroutine (TallenorWait.WaitForTime (m_CurRole.Animation.GetAnimatinClipLength(RestaurantGameData.EatPizza),() => {
				Destroy (pizza.gameObject);
                controlUISignal.Dispatch(true);
				OnEatOver(type);
			}));
			break;
		case FoodType.Chocolate:
			m_CurRole.Animation.Play(RestaurantGameData.Eatchocolate);
			Animation chocolate = TallenorLoad.InstantiateOrCreate<Animation> ("Chocolate/Chocolate", foodAnimPanel.transform, TallenorLoad.TransStayOption.Local);
			// A chocolate decoration goes into decPanel at a small negative Y offset, full scale,
			// rotated -90 degrees about X.
			if (gamedata.foodAddDecoreate) {
				gamedata.foodAddDecoreate.transform.SetParent (chocolate.transform.FindNode ("decPanel"));
				gamedata.foodAddDecoreate.SetLayer (chocolate.gameObject.layer);
				gamedata.foodAddDecoreate.transform.localPosition = new Vector3(0f,-0.0392f,0f);
				gamedata.foodAddDecoreate.transform.localScale = Vector3.one;
				gamedata.foodAddDecoreate.transform.localEulerAngles = new Vector3(-90f,0f,0f);
			}

			chocolate.Play ();
			tableware_spoon.Play ("chocolate_Spoon");
			StartCoroutine(showShadowIEnumerator(0.9f,9.4f,spoonShadow));
			StartCoroutine (TallenorWait.WaitForTime (m_CurRole.Animation.GetAnimatinClipLength(RestaurantGameData.Eatchocolate),() => {
				Destroy (chocolate.gameObject);
				gamedata.foodAddDecoreate = null;
                controlUISignal.Dispatch(true);
				OnEatOver(type);
				// After the chocolate sequence, the chocolate counter in GameCenterData is also
				// increased.
				GameCenterData.Instance.AddDrinkChocolateTimes();
			}));
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Fixed reward table. For example, Banana dispatches star 5 and score 60, and Pizza dispatches
	/// 5 and 65. A type not listed dispatches 0 and 0.
	/// </summary>
	private void OnEatOver(FoodType type){
		int score = 0;
		int star = 0;
		switch (type) {
		case FoodType.Oatmeal:
			score = 40;
			star = 3;
			break;
		case FoodType.Banana:
			score = 60;
			star = 5;
			break;
		case FoodType.Salad:
			score = 50;
			star = 3;
			break;
		case FoodType.Pizza:
			score = 65;
			star = 5;
			break;
		case FoodType.Chocolate:
			score = 40;
			star = 3;
			break;
		}
		generateStarSingal.Dispatch (star,score);
	}

	/// <summary>
	/// Gathers the role's accessories and gloves items, skipping any category that returns null,
	/// and deactivates each item. The lists are kept so that ResumeSomeDress can undo exactly this.
	/// </summary>
	private void HideSomeDress(){
		needHideDress = new List<List<TallenorDressItemModelSet>> ();
		string[] allCategories = new string[]{ "accessories","gloves" };
		foreach (string category in allCategories) {
			List<TallenorDressItemModelSet> dressItems = m_CurRole.Dress.GetDressItemsByCategory (category);
			if (dressItems != null) {
				needHideDress.Add (dressItems);
			}
		}

		foreach (List<TallenorDressItemModelSet> eachList in needHideDress) {
			foreach (TallenorDressItemModelSet each in eachList) {
				each.IsActive = false;
			}
		}
	}
	/// <summary>
	/// Returns early if nothing was hidden. Clearing needHideDress afterwards makes a second call
	/// do nothing.
	/// </summary>
	private void ResumeSomeDress(){
		if (needHideDress == null) {
			return;
		}
		foreach (List<TallenorDressItemModelSet> eachList in needHideDress) {
			foreach (TallenorDressItemModelSet each in eachList) {
				each.IsActive = true;
			}
		}
		needHideDress = null;
	}

	/// <summary>
	/// OnfoodTriger uses these for the model pop, the ScalePanel tween and the gesture delay.
	/// </summary>
	private float scaleRatio = 1.2f;
	private float animTime = 0.5f;

	/// <summary>
	/// Both times are measured from the coroutine's start: it waits hidetime, hides the target,
	/// then waits the remainder until showTime and shows it.
	/// </summary>
	IEnumerator showShadowIEnumerator(float hidetime,float showTime,GameObject target){
		yield return new WaitForSeconds(hidetime);
		target.SetActive (false);
		yield return new WaitForSeconds(showTime - hidetime);
		target.SetActive (true);
	}

}
