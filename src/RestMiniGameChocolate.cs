/*
 * Runs a hot-chocolate mini-game that moves through Pour, Cream and Topping steps. A swipe during
 * Pour plays a one-off pour coroutine, which then opens item panel 0 and enters Cream. Items
 * dragged from the panel are raycast against the cup's collider and parented under a shared
 * decoration object on the cup. decorateObjects keeps at most one decoration per step, so each new
 * drop replaces the previous one. The first cream drop auto-advances to Topping, after which next
 * and back buttons switch steps, and any topping drop shows the OK button.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using System.Collections.Generic;

/// <summary>
/// Records a placed decoration object with the food type and index it came from, so a step can
/// detect a repeat drop and destroy the object it replaces.
/// </summary>
public class DecorateInfo
{
	public GameObject target;
	public FoodType foodtype;
	public int stateIndex;

	public DecorateInfo(GameObject t, FoodType type, int index)
	{
		target = t;
		foodtype = type;
		stateIndex = index;

	}
}
public class RestMiniGameChocolate : TabTale.GameView {
	[SerializeField]
	private GameObject chorolateModel;
	[SerializeField]
	private GameObject otherModel;
	private GameObject teapotModel;
	private GameObject cupModel;
	[SerializeField]
	private Camera modelCamera;
	private Animation modelAnimation;
	/// <summary>
	/// Cleared by the first step switch in UpdateNextFrontButton, so the automatic advance from
	/// Cream happens at most once.
	/// </summary>
	bool creamAutoHanle = true;
	private ChocolateStep curStep;
	private Collider chorolateCollider;
	private Dictionary<ChocolateStep, DecorateInfo> decorateObjects;

	[Inject]
	public DragGestureSignal dragGestureSignal { get; set; }

	[Inject]
	public NextStepButtonControlSignal nextStepSignal { get; set; }

	[Inject]
	public NextStepClickSignal nextStepClickSignal { get; set; }

	[Inject]
	public MinigameItemPanelControlSignal itemPanelControl { get; set; }

	[Inject]
	public MiniGameDragSignal minigameDragSignal { get; set; }

	[Inject]
	public RestaurantGameData gameData { get; set; }

	[Inject]
	public ShowOKButtonSignal showOkButtonSignal {
		get;
		set;
	}

	[Inject]
	public ZenmeNia.SwipeGestureSignal swipeGestureSignal { get; set; }

	[Inject]
	public CloseGameSignal closeGameSignal {get;set;}

	[Inject]
	public FrontStepClickSignal frontbuttonClickSignal {get;set;}

	[Inject]
	public FrontStepShowSignal frontbuttonControlSingal {get;set;}

	[Inject]
	public ControlTipsControl TipsControl{ get; set; }

	protected override void AddListeners ()
	{
		base.AddListeners ();

		swipeGestureSignal.AddListener (ProcessSwipeGesture);
		nextStepClickSignal.AddListener (OnNextStepClick);
		frontbuttonClickSignal.AddListener (OnFrontStepClick); 
		minigameDragSignal.AddListener (AddItemModelHandler);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();

		swipeGestureSignal.RemoveListener (ProcessSwipeGesture);
		nextStepClickSignal.RemoveListener (OnNextStepClick);
		frontbuttonClickSignal.RemoveListener (OnFrontStepClick); 
		minigameDragSignal.RemoveListener (AddItemModelHandler);

	}

	protected override void Start ()
	{
		base.Start ();
		Init();
		Init3DModel();
		// AddItemModelHandler reads this dictionary, so drops depend on Start having run.
		decorateObjects = new Dictionary<ChocolateStep, DecorateInfo> ();
		otherModel.SetActive (false);
	}

	public void StarGame()
	{
		otherModel.SetActive(true);
		TipsControl.Dispatch(RestaurantTipType.Chocolate_pour, true);
	}

	private void Init()
	{
		curStep = ChocolateStep.Pour;
	}

	private void Init3DModel()
	{
		chorolateModel.transform.localPosition = new Vector3(-16f, 9.0f, -37.0f);
		chorolateModel.transform.localEulerAngles = new Vector3(0f, -180f, 0f);

		// FindNode looks up these children by name in the model's hierarchy; the cup becomes the
		// parent of all decorations.
		teapotModel = chorolateModel.transform.FindNode("hot_chocolate_jar").gameObject;
		cupModel = chorolateModel.transform.FindNode("hot_chocolate_cup_001").gameObject;
		modelAnimation = chorolateModel.GetComponentInChildren<Animation>();
		chorolateCollider = chorolateModel.GetComponentInChildren<Collider>();
	}

	void ProcessSwipeGesture(SwipeGesture pGesture)
	{
		if (curStep == ChocolateStep.Pour) 
		{
			TipsControl.Dispatch(RestaurantTipType.None, false);
			// curStep stays Pour for the whole coroutine, so this flag is what stops repeated
			// swipes from starting overlapping pours.
			if (!isPlayAnim) 
			{
				StartCoroutine(PlayPourAnim());
			}
		}
	}

	void OnNextStepClick()
	{
		if (curStep == ChocolateStep.Cream) 
		{
			itemPanelControl.Dispatch(true, 1);
			// Panel index 1 is shown for Topping and index 0 for Cream, matching OnFrontStepClick
			// and the end of the pour.
			curStep = ChocolateStep.Topping;

			UpdateNextFrontButton ();

		}
	}

	void OnFrontStepClick()
	{
		if (curStep == ChocolateStep.Topping) 
		{
			itemPanelControl.Dispatch(true, 0);
			curStep = ChocolateStep.Cream;

			UpdateNextFrontButton ();
		}
	}

	bool isPlayAnim = false;
	public ParticleSystem Coffee;
	IEnumerator PlayPourAnim()
	{
		isPlayAnim = true;
		modelAnimation.Play("eating_chaocolate");
		LeanTween.moveLocal(chorolateModel, new Vector3(6.0f, -8.0f, -37.0f), 0.5f);
		yield return new WaitForSeconds(0.8f);
		TallenorAudio.PlaySound("sound_effect/5.07", false);
		Coffee.Play ();
		// After the earlier 0.8 s wait, this stops the particles at clip length plus 0.3 s, e.g.
		// 3.3 s into a 3 s clip.
		yield return new WaitForSeconds(modelAnimation["eating_chaocolate"].length - 0.5f);
		Coffee.Stop ();
		float time = 0.8f;
		// Moves and rotates the model into its decorating view over 0.8 s, and the next wait
		// matches that time so the jar hides only after the move.
		LeanTween.moveLocal(chorolateModel, new Vector3(21.0f, 103.0f, -230.0f), time);
		LeanTween.rotateLocal(chorolateModel, new Vector3(-1.1f, 166.3f, 1.4f), time);

		yield return new WaitForSeconds(time);
		teapotModel.SetActive(false);
		isPlayAnim = false;

		curStep = ChocolateStep.Cream;
		itemPanelControl.Dispatch(true, 0);
		TipsControl.Dispatch(RestaurantTipType.Chocolate_Decorate, true);
	}

	void AddItemModelHandler (FoodType type, int index, Vector3 pScreenPos)
	{
		string resourceName = FoodTypeExtensions.GetFoodDecorateName (type, index);
		if (string.IsNullOrEmpty (resourceName)) {
			return;
		}

		// Dropping the same type and index already placed for this step is ignored, avoiding a
		// pointless destroy and recreate.
		if(decorateObjects.ContainsKey(curStep))
		{
			DecorateInfo exist = decorateObjects [curStep];
			if (exist.foodtype == type && exist.stateIndex == index) {
				return;
			}
		}

		// The decoration root lives in shared game data and is created once, on the cup, at unit
		// scale and zero offset.
		if (gameData.foodAddDecoreate == null) {
			gameData.foodAddDecoreate = new GameObject ("decorate");
			gameData.foodAddDecoreate.transform.SetParent(cupModel.transform);
			gameData.foodAddDecoreate.transform.localScale = Vector3.one;
			gameData.foodAddDecoreate.transform.localPosition = Vector3.zero;
			gameData.foodAddDecoreate.transform.localEulerAngles = Vector3.zero;
		}

		Ray ray = this.modelCamera.ScreenPointToRay(pScreenPos);
		RaycastHit info;

		if (Physics.Raycast (ray, out info)) {
			// A hit counts only when the hit object's name equals the cup collider's name found in
			// Init3DModel.
			if (info.transform.name == this.chorolateCollider.name) {
				GameObject item = TallenorLoad.InstantiateOrCreate (resourceName, gameData.foodAddDecoreate.transform);

				// The new item is created first, and then any item previously placed for this step
				// is destroyed and its entry replaced.
				if (decorateObjects.ContainsKey (curStep)) {
					DecorateInfo lastdc = decorateObjects [curStep];
					Destroy (lastdc.target);
					decorateObjects [curStep] = new DecorateInfo (item, type, index);
				} else {
					decorateObjects.Add (curStep, new DecorateInfo (item, type, index));
				}


				TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_02, false);

				// Reapplied after each drop so newly created items share the cup's layer.
				gameData.foodAddDecoreate.SetLayer (cupModel.layer);
				AutoHandle ();
			}
		}
	}

	void AutoHandle()
	{
		if (curStep == ChocolateStep.Cream) 
		{
			if (creamAutoHanle) {
				// Dispatching the click signal runs OnNextStepClick, which moves to Topping and,
				// through UpdateNextFrontButton, turns this auto-advance off.
				nextStepClickSignal.Dispatch ();
				TipsControl.Dispatch(RestaurantTipType.Chocolate_Decorate, true);
			}
		} else if (curStep == ChocolateStep.Topping) {
			showOkButtonSignal.Dispatch ();
		}
	}

	/// <summary>
	/// Shows only the next button in Cream and only the back button in Topping, and disables cream
	/// auto-advance from then on.
	/// </summary>
	void UpdateNextFrontButton()
	{
		creamAutoHanle = false;
		if (curStep == ChocolateStep.Cream) 
		{
			nextStepSignal.Dispatch(true);
			frontbuttonControlSingal.Dispatch(false);
		} 
		else if (curStep == ChocolateStep.Topping) 
		{
			nextStepSignal.Dispatch(false);
			frontbuttonControlSingal.Dispatch(true);
		}
	}
}
