/*
 * Runs an oatmeal decoration mini-game. UI drags rotate the food model, with yaw on its parent and
 * pitch on its grandparent. A drop from the item panel is raycast from the model camera, and
 * hitting the object named kitchen_oatmeal_002 places the decoration at the hit point. Each
 * placement also shows the OK button. The decorate tip is shown at Start and hidden as soon as a
 * drag begins.
 */
using TabTale;
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;

public class RestMiniGameOatmeal : TabTale.GameView
{
	[Inject]
	public RestaurantGameData gameData { get; set; }


	[Inject]
	public TabTale.SoundManager soundManager { get; set; }

	public GameObject foodModel;
	public GameObject scaleParent;
	public GameObject modelParent;
	public Camera modelCamera;
	[Inject]
	public DragUISignal dragUISignal {
		get;
		set;
	}

	[Inject]
	public MiniGameDragSignal minigameDragSignal {
		get;
		set;
	}

	[Inject]
	public ControlTipsControl TipsControl{ get; set; }

	[Inject]
	public MiniGameDragStartSignal MiniGameDragStartSignal {
		get;
		set;
	}

	[Inject]
	public ShowOKButtonSignal showOkButtonSignal {
		get;
		set;
	}

	#region implemented abstract members of GameView

	protected override void AddListeners ()
	{
		base.AddListeners ();
		dragUISignal.AddListener (ProcessUiItemDrag);
		minigameDragSignal.AddListener (AddItemModelHandler);
		MiniGameDragStartSignal.AddListener (HideTips);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		dragUISignal.RemoveListener (ProcessUiItemDrag);
		minigameDragSignal.RemoveListener (AddItemModelHandler);
		MiniGameDragStartSignal.RemoveListener (HideTips);
	}

	void HideTips()
	{
		TipsControl.Dispatch(RestaurantTipType.None, false);
	}

	protected override void OnRegister ()
	{
		base.OnRegister ();
		modelCamera = modelParent.GetComponentInChildren<Camera> ();
		modelCamera.transform.localPosition = new Vector3 (10f, 109f, -80f);
		modelCamera.transform.localEulerAngles = new Vector3 (49.3591f, 3.3747f, 4.3358f);
		modelCamera.clearFlags = CameraClearFlags.SolidColor;

	}

	protected override void OnUnRegister ()
	{
		base.OnUnRegister ();
		foodModel = null;
		scaleParent = null;
		modelParent = null;
		modelCamera = null;
	}


	#endregion

	protected override void Start () {
		base.Start ();
		TipsControl.Dispatch(RestaurantTipType.Oatemal_Decorate, true);
	}

	/// <summary>
	/// Rotates the food model while a UI drag is in progress.
	/// </summary>
	/// <param name="pDragStatus">Drag status.</param>
	/// <param name="eventData">Pointer event data.</param>
	void ProcessUiItemDrag(int pDragStatus, PointerEventData eventData)
	{
		Vector2 pMoveValue = eventData.delta;
		switch (pDragStatus) 
		{
		// Status 1 is the only drag status acted on; every other value is ignored.
		case 1:
			Vector3 euler = foodModel.transform.parent.localEulerAngles;
			// Yaw changes by horizontal delta × frame time × 30, e.g. a 10-pixel move at 1/60 s
			// turns the bowl 5 degrees.
			euler.y -= pMoveValue.x * Time.deltaTime * 30;
			foodModel.transform.parent.localEulerAngles = euler;

			euler = foodModel.transform.parent.parent.localEulerAngles;
			// Pitch uses half that rate and is clamped to 325–359 degrees, which limits how far
			// the bowl can tilt.
			euler.x = Mathf.Clamp (euler.x + pMoveValue.y * Time.deltaTime * 15, 325, 359);
			foodModel.transform.parent.parent.localEulerAngles = euler;
			break;
		default:
			break;
		}
	}

	void AddItemModelHandler (FoodType type, int index, Vector3 pScreenPos)
	{
		string resourceName = FoodTypeExtensions.GetFoodDecorateName (type, index);

		if (string.IsNullOrEmpty (resourceName)) {
			return;
		}

		// The shared decoration root is created once under the food model, at scale 2, so every
		// decoration appears twice its prefab size relative to the food.
		if (gameData.foodAddDecoreate == null) {
			gameData.foodAddDecoreate = new GameObject ("decorate");
			gameData.foodAddDecoreate.transform.SetParent(foodModel.transform);

			gameData.foodAddDecoreate.transform.localScale = Vector3.one*2;
			gameData.foodAddDecoreate.transform.localPosition = Vector3.zero;
			gameData.foodAddDecoreate.transform.localEulerAngles = Vector3.zero;
		}

		Ray ray = this.modelCamera.ScreenPointToRay(pScreenPos);
		RaycastHit info;
		if (Physics.Raycast(ray, out info)) 
		{
			if (info.transform.name == "kitchen_oatmeal_002") 
			{
				GameObject item = TallenorLoad.InstantiateOrCreate (resourceName, gameData.foodAddDecoreate.transform);
				// Placing the item at the hit point with its forward axis on the surface normal
				// makes it sit facing out of the oatmeal surface.
				item.transform.position = info.point;
				item.transform.forward = info.normal;

				// Reapplied after each drop so new items share the food model's layer.
				gameData.foodAddDecoreate.SetLayer (foodModel.layer);

				showOkButtonSignal.Dispatch ();

				TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_02, false);
			}
		}
	}
}
