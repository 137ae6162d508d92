/*
 * Shows an age picker as a looping vertical wheel of age rows and reports the chosen age.
 * OnRegister builds the rows and scales the popup in, and Start wires the background's drag
 * signals. Drags move every row directly. Taps, arrow buttons and drag releases instead place
 * dragRolerTrans at an offset, which Update eases back to zero while shifting all rows by the same
 * amount each frame. After each move, CheckoutItemPos wraps rows that leave the band to the other
 * end and restyles them, and SetCurAge reads the age of the row nearest the center.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using TabTale.Plugins.PSDK;

public class GameAgeGateManagerView : TallenorGenericPopupBase
{
	#region Public members
	/// <summary>
	/// Rows are created from minAge upward, but InitAgeItems stops after the first age above 80.
	/// With minAge 6, the rows are 6 through 81, and the 81 row is labelled "80+".
	/// </summary>
	public int maxAge = 99;
	public int minAge = 6;
	/// <summary>
	/// Before InitAgeItems runs, this is the age whose slot gets the "--" row, and it sets where
	/// the first row is placed. Afterwards it holds the age of the centered row, which is -1 for
	/// the placeholder.
	/// </summary>
	public int curAge = 1;
	/// <summary>
	/// Row height and the step between rows. It is also the unit for the wrap limits, the arrow
	/// step and the scale and color falloff.
	/// </summary>
	public float itemSizeY = 60;
	public GameObject scaleParent;
	public GameObject scrollRect;
	public GameObject itemPrefab;
	public Color fromColor = Color.white;
	public Color toColor = new Color(1, 1, 1, 0.5f);
    /// <summary>
    /// Scroll driver. Taps, arrows and drag ends move it away from its origin, then Update eases it
    /// back to zero while every row follows its movement.
    /// </summary>
    public UnityEngine.Transform dragRolerTrans;
    /// <summary>
    /// SetCurAge turns this on while the centered row has a negative age, which is the "--" row.
    /// </summary>
    public GameObject disableOkButton;
	public GameObject imageBgUI;
	#endregion

	private List<GameObject> ageGateItemList = new List<GameObject>();
	private Transform itemUIParent;

	public float clickScrollSpeed = 15;
	public float dragScrollSpeed = 15;

	private Camera uiCamera;
	private Vector3 lastDragPos = Vector3.zero;
	private Vector2 startDragPos = Vector2.zero;
	public float dragFactor = 10;

	/// <summary>
	/// Half-height of the wheel band. A row whose local y leaves the range from -limitPosY to
	/// limitPosY is shifted by totalLengthY back inside.
	/// </summary>
	float limitPosY;
	float totalLengthY; 
	private bool setDefaultAge;
	private bool isDragItems;
	private bool clickToScrollItems;
	private bool dragToScrollitems;
	private float dragEndSpeed;
	private float startTime;
	private float distance;

	/// <summary>
	/// Last row that crossed the center. CheckoutMusic plays the tick only when a different row
	/// gets there.
	/// </summary>
	private GameObject m_TempCurItem;
	private Color AlphaColor = new Color (1, 1, 1, 0.5f);

	/// <summary>
	/// Target of the short pulse that the arrow buttons play.
	/// </summary>
	[UnityEngine.SerializeField]
	private GameObject _centerItemGameObject;

	[Inject]
	public Game.GameGlobalData gameGlobalData { get; set; }

	#region implemented abstract members of TallenorGenericPopupBase
	protected override void OnRegister()
	{
		base.OnRegister ();

		if (scaleParent == null) 
		{
			
			scaleParent = gameObject;
		}

		// Rows are parented here and positioned in this local space, where SetCurAge treats local
		// y 0 as the selected position.
		itemUIParent = this.scrollRect.transform;
		InitAgeItems ();
        AppearView();
	}

	protected override void OnUnRegister()
	{
		// Every listener added to the rows in InitAgeItems and to the background in Start is
		// removed here, before the base teardown.
		this.itemPrefab = null;
		this.scrollRect = null;
		this.scaleParent = null;
		for (int i = 0; i < this.ageGateItemList.Count; i++) 
		{
			this.ageGateItemList [i].GetComponent<GameAgeGateDragView> ().onClickSignal.RemoveListener (this.onClickEvent);
			this.ageGateItemList [i].GetComponent<GameAgeGateDragView> ().onBeginDragSignal.RemoveListener (this.onBeginDragEvent);
			this.ageGateItemList [i].GetComponent<GameAgeGateDragView> ().onDragSignal.RemoveListener (this.onDragEvent);
			this.ageGateItemList [i].GetComponent<GameAgeGateDragView> ().onEndDragSignal.RemoveListener (this.onEndDragEvent);
		}
		this.imageBgUI.GetComponent<GameAgeGateDragView> ().onBeginDragSignal.RemoveListener (this.onBeginDragEvent);
		this.imageBgUI.GetComponent<GameAgeGateDragView> ().onDragSignal.RemoveListener (this.onDragEvent);
		this.imageBgUI.GetComponent<GameAgeGateDragView> ().onEndDragSignal.RemoveListener (this.onEndDragEvent);
		base.OnUnRegister ();
	}

	protected override void Start()
	{
		base.Start ();
		// onDragEvent uses this camera to turn pointer screen positions into world positions. The
		// background forwards only drag signals, so the wheel can be dragged from empty space
		// while taps there select nothing.
		uiCamera = this.imageBgUI.GetComponent<Image>().canvas.worldCamera;
		this.imageBgUI.GetComponent<GameAgeGateDragView> ().onBeginDragSignal.AddListener (this.onBeginDragEvent);
		this.imageBgUI.GetComponent<GameAgeGateDragView> ().onDragSignal.AddListener (this.onDragEvent);
		this.imageBgUI.GetComponent<GameAgeGateDragView> ().onEndDragSignal.AddListener (this.onEndDragEvent);	
	}

	protected override void OnButtonClickWithButtonName (string buttonName)
	{
		switch (buttonName) 
		{
		case "AgeGateOK":
			IPsdkAudience audience = PSDKMgr.Instance.GetAudience ();
			// The birth year is found by subtraction: with current year Y, age 25 gives Y - 25.
			// The "80+" row reports 81.
			audience.SetBirthYear (DateTime.Now.Year - this.curAge);
			TallenorGcGpgsService.Instance.SetAgeGateAge (curAge, true);
			CloseBtnClick ();
			break;
		// AgeGateUp passes false, which raises the roller one row. As the roller settles, every
		// row moves down one row, so the row above the center becomes selected.
		case "AgeGateUp":
			this.onClickArrowButton (false);
			break;
		case "AgeGateDown":
			this.onClickArrowButton (true);
			break;
		case "age_skip":
			{
				SaveSkipAge ();
				CloseBtnClick();
				TallenorFlurry.LogEvent("AgeGate_Skipped");
			}
			break;
		default:
			break;
		}
	}


	private void AppearView()
	{
		// Starts from zero scale and grows with an overshoot over 0.4 s. Ignoring time scale keeps
		// the tween running when Time.timeScale is 0.
		scaleParent.transform.localScale = Vector3.zero;
		LeanTween.scale (scaleParent, Vector3.one, 0.4f).setIgnoreTimeScale (true).setEase (LeanTweenType.easeOutBack);
	}

	public void DisappearView()
	{
        // Reverse of AppearView. The modal's Close runs only when the shrink finishes.
        LeanTween.scale (scaleParent, Vector3.zero, 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInBack).setOnComplete(this.GetComponent<AppModalView>().Close);
	}

	void InitAgeItems()
	{
		// curAge is saved, then reset to -1, so that SetCurAge at the end decides the real value.
		int targetAge = this.curAge;
		this.curAge = -1;
		for (int age = this.minAge; age <= this.maxAge; age++) 
		{
			GameObject item = GameObject.Instantiate(itemPrefab);
			item.name = itemPrefab.name + "_" + age.ToString ();
			item.transform.SetParent (this.itemUIParent);
			item.transform.localScale = Vector3.one;
			item.GetComponent<RectTransform>().SetHeight (itemSizeY);
			this.ageGateItemList.Add (item);
			int tempAge = age;
			// Each new row sits one itemSizeY below the previous one, and the first row sits
			// (targetAge - 1) rows up. With targetAge 1 and itemSizeY 60, the first row is at 0
			// and the 81 row is at -4500.
			item.transform.localPosition = Vector3.up * itemSizeY * (targetAge - this.ageGateItemList.Count);
			// During this loop, limitPosY and totalLengthY are still 0, so this call only restyles
			// the row and seeds the tick item. The wrapping happens in the second pass below.
			this.CheckoutItemPos (item);
			Text itemText = item.GetComponentInChildren<Text> ();
			itemText.text = tempAge.ToString ();
			// The first time the loop reaches targetAge, it emits a "--" row with age -1 and steps
			// age back, so the next pass creates the real targetAge row right after it.
			// setDefaultAge keeps this from happening again.
			if (!this.setDefaultAge && age == targetAge) 
			{
				tempAge = -1;
				itemText.text = "--";
				age--;
				this.setDefaultAge = true;
			}
			item.GetComponent<GameAgeGateDragView> ().targetAge = tempAge;
			item.GetComponent<GameAgeGateDragView> ().onClickSignal.AddListener (this.onClickEvent);
			item.GetComponent<GameAgeGateDragView> ().onBeginDragSignal.AddListener (this.onBeginDragEvent);
			item.GetComponent<GameAgeGateDragView> ().onDragSignal.AddListener (this.onDragEvent);
			item.GetComponent<GameAgeGateDragView> ().onEndDragSignal.AddListener (this.onEndDragEvent);
			// The label of this last row becomes "80+", while its stored targetAge stays the real
			// number set above.
			if (age > 80) {
				itemText.text = "80+";
				break;
			}
		}
		// Example with 76 rows of height 60: limitPosY is 2340 and totalLengthY is 4560. The row
		// at -4500 then wraps to +60, just above the row at 0, which closes the loop.
		this.limitPosY = (this.ageGateItemList.Count + 2) * this.itemSizeY * 0.5f;
		// Wrap distance is the full loop length, so a wrapped row stays on the row grid.
		this.totalLengthY = this.ageGateItemList.Count * this.itemSizeY;
		// The roller starts at rest, so Update has nothing to ease until input moves it.
		this.dragRolerTrans.localPosition = Vector3.zero;
		for (int i = 0; i < this.ageGateItemList.Count; i++) 
		{
			this.CheckoutItemPos (this.ageGateItemList [i]);
		}
		this.SetCurAge ();
	}

	public void SaveAgeGate()
	{
	}

	/// <summary>
	/// Updates dragged item scaling and color
	/// </summary>
	void Update()
	{		
		// Click settling and drag settling share one scheme. Each eases the roller toward zero,
		// snaps it once it is within 0.05, and moves every row by the roller's world-y change this
		// frame. As a result, the row the roller was placed on ends where the roller comes to
		// rest.
		if (this.clickToScrollItems) 
		{
			Vector3 recordPos = this.dragRolerTrans.position;
			this.dragRolerTrans.localPosition = Vector3.Lerp (this.dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * this.clickScrollSpeed);
			if (Mathf.Abs (this.dragRolerTrans.localPosition.y) < 0.05f) 
			{
				this.dragRolerTrans.localPosition = Vector3.zero;
				this.clickToScrollItems = false;
			}
			float moveY = this.dragRolerTrans.position.y - recordPos.y;	
			for (int i = 0; i < this.ageGateItemList.Count; i++) 
			{
				this.ageGateItemList [i].transform.position += Vector3.up * moveY;
				CheckoutItemPos (this.ageGateItemList [i]);
			}


			this.SetCurAge ();
		}

		// Same as the click branch but uses dragScrollSpeed. onEndDragEvent starts it.
		if (dragToScrollitems) 
		{
			Vector3 recordPos = this.dragRolerTrans.position;
			this.dragRolerTrans.localPosition = Vector3.Lerp (this.dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * this.dragScrollSpeed);
			if (Mathf.Abs (this.dragRolerTrans.localPosition.y) < 0.05f) 
			{
				this.dragRolerTrans.localPosition = Vector3.zero;
				this.dragToScrollitems = false;
			}
			float moveY = this.dragRolerTrans.position.y - recordPos.y;		
			for (int i = 0; i < this.ageGateItemList.Count; i++) 
			{
				this.ageGateItemList [i].transform.position += Vector3.up * moveY;
				CheckoutItemPos (this.ageGateItemList [i]);
			}
			this.SetCurAge ();
		}
	}

	void onClickArrowButton(bool pIsUp)
	{
		// Cancelling first stops a running pulse, so rapid taps don't stack scale tweens on the
		// same object.
		LeanTween.cancel (_centerItemGameObject);
		LeanTween.scale (_centerItemGameObject, Vector3.one * 1.1f, 0.1f).onComplete = delegate() {
			LeanTween.scale (_centerItemGameObject, Vector3.one * 1f, 0.1f);
		};

		Vector3 rollerOffset = pIsUp ? Vector3.down * this.itemSizeY : Vector3.up * this.itemSizeY;
		// The offset is added, so taps made before the roller settles accumulate: two quick taps
		// move two rows.
		this.dragRolerTrans.localPosition += rollerOffset;
		this.dragToScrollitems = false;	
		this.clickToScrollItems = true;
	}

	void onClickEvent(GameObject pSelectItem)
	{
		this.dragToScrollitems = false;

        // A row already at local y 0 starts no scroll. Otherwise the roller jumps onto the tapped
        // row, and Update brings that row to where the roller rests.
        this.clickToScrollItems = pSelectItem.transform.localPosition.y != 0;

		this.dragRolerTrans.position = pSelectItem.transform.position;
	}

	void onBeginDragEvent (UnityEngine.EventSystems.PointerEventData eventData)
	{
		this.dragToScrollitems = false;
		// Both automatic scrolls stop, so only the pointer moves the rows while the drag lasts.
		this.isDragItems = true;
		this.lastDragPos = eventData.position;	
		this.startDragPos = eventData.position;
		this.startTime = Time.time;
		this.clickToScrollItems = false;
	}

	void onDragEvent (UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Each event moves the rows by the world-y change since the previous event and then
		// updates lastDragPos. The x change is dropped.
		Vector3 recordPos = this.uiCamera.ScreenToWorldPoint(this.lastDragPos);
		Vector3 dragPos = this.uiCamera.ScreenToWorldPoint(eventData.position);
		Vector3 moveDir = Vector3.up * (dragPos.y - recordPos.y);
		for (int i = 0; i < this.ageGateItemList.Count; i++) 
		{
			this.ageGateItemList [i].transform.position += moveDir;
			this.CheckoutItemPos (this.ageGateItemList [i]);
			this.SetItemScaleAndColor (this.ageGateItemList [i]);
		}
		this.lastDragPos = eventData.position;	
	}

	void onEndDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
	{
		this.isDragItems = false;
		// The pointer delta of the last frame sets the fling. With delta.y 12 and dragFactor 10,
		// the roller goes to local y -120 and the row nearest that point is chosen. As Update
		// eases the roller back, the wheel keeps moving in the drag direction by about that
		// distance.
		this.dragEndSpeed = eventData.delta.y * this.dragFactor;
			Vector3 backSpeed = Vector3.down * this.dragEndSpeed;
			this.dragRolerTrans.localPosition = backSpeed;
			float closestDistance = Single.MaxValue;
			Transform closestItemTransform = null;
			for (int i = 0; i < this.ageGateItemList.Count; i++) 
			{
				float itemDistance = Mathf.Abs (this.ageGateItemList [i].transform.position.y - this.dragRolerTrans.position.y);
				if (itemDistance < closestDistance) 
				{
					closestDistance = itemDistance;
					closestItemTransform = this.ageGateItemList [i].transform;
				}
			}
			// Placing the roller on a row means each release ends with that row where the roller
			// rests.
			this.dragRolerTrans.position = closestItemTransform.position;
			this.dragToScrollitems = true;
	}


	void CheckoutItemPos(GameObject pItem)
	{
		// Each check shifts a row at most once. The band, 2 * limitPosY, is two rows wider than
		// totalLengthY, so a row just past one edge lands inside it.
		if (pItem.transform.localPosition.y < -limitPosY) 
		{
			pItem.transform.localPosition += Vector3.up* this.totalLengthY;
		}

		if (pItem.transform.localPosition.y > limitPosY) 
		{
			pItem.transform.localPosition -= Vector3.up* this.totalLengthY;
		}
		this.CheckoutMusic (pItem);
		this.SetItemScaleAndColor (pItem);
	}

	void SetItemScaleAndColor(GameObject pItem)
	{

		
		 Vector3 bigScale = Vector3.one * 1.4f;
		 Vector3 smallScale = Vector3.one;

		// Alpha reaches toColor one row from the center, and scale reaches 1 two rows out. At
		// itemSizeY 60: y 0 gives scale 1.4 in fromColor, y 60 gives 1.2 in toColor, and y 120
		// gives 1.0.
		float alphaLerp = Mathf.Clamp (Mathf.Abs(pItem.transform.localPosition.y) / this.itemSizeY , 0f, 1f);
		float scaleLerp = Mathf.Clamp (Mathf.Abs(pItem.transform.localPosition.y) / (2*this.itemSizeY ), 0f, 1f);
		 Vector3 scale = bigScale - ((bigScale - smallScale)* scaleLerp );

		pItem.transform.localScale = scale;
		Color itemColor = this.fromColor - (this.fromColor - this.toColor) * alphaLerp;
		pItem.GetComponentInChildren<Text> ().color = itemColor;
		pItem.GetComponentInChildren<Text> ().fontStyle = FontStyle.Bold;
		// Scale drops below 1.1 once |y| passes 1.5 rows (90 at itemSizeY 60). From there, the
		// text uses the fixed AlphaColor instead of the lerped color.
		if (pItem.transform.localScale.x < 1.1f) 
		{
			pItem.GetComponentInChildren<Text> ().color = this.AlphaColor;
		}
	}

	void CheckoutMusic(GameObject pItem)
	{
		// The first call seeds the current item with the row nearest the center, so that row does
		// not tick on setup.
		if (this.m_TempCurItem == null) 
		{
			float closestLocalPosY = int.MaxValue;

			foreach (GameObject item in this.ageGateItemList) 
			{
				float itemLocalPosY = Mathf.Abs(item.transform.localPosition.y);
				if (itemLocalPosY >= closestLocalPosY) 
				{
					continue;
				}
				closestLocalPosY = itemLocalPosY;
				this.m_TempCurItem = item;
			}
		}

		float pItemLocalPosY = Mathf.Abs(pItem.transform.localPosition.y);
		// A row that comes within 0.2 rows of the center (12 units at itemSizeY 60) plays the
		// sound once. It stays the current item until another row gets that close.
		if (pItemLocalPosY < this.itemSizeY * 0.2f && pItem != this.m_TempCurItem) 
		{
			this.m_TempCurItem = pItem;
			TallenorAudio.PlayOnTarget(m_TempCurItem, "sound_effect/machinery", false);
		}
	}

	void SetCurAge()
	{
		// Picks the row with the smallest |local y|, and the earlier row wins a tie. With no rows,
		// curAge is left as it was.
		float closestDistance = Single.MaxValue;
		GameObject closestItem = null;
		for (int i = 0; i < this.ageGateItemList.Count; i++) 
		{
			float itemDistance = Mathf.Abs (this.ageGateItemList [i].transform.localPosition.y);
			if (itemDistance < closestDistance) 
			{
				closestDistance = itemDistance;
				closestItem = this.ageGateItemList [i];
			}
		}
		if (closestItem == null) 
		{
			return;
		}
		this.curAge = closestItem.GetComponent<GameAgeGateDragView> ().targetAge;
		// The OK blocker is shown while the "--" row, with age -1, is selected.
		this.disableOkButton.SetActive (curAge < 0);
	}

	#endregion

	protected override bool OnBackButtonPress()
	{
		UnityEngine.Debug.LogError ("aaaaaa");
        // On back, only ages above 12 are reported, in the same way as OK. For 12 or less,
        // including the -1 placeholder, the default back action runs and false is returned.
        if (curAge > 12)
        {
			UnityEngine.Debug.LogError ("bbbbbb");
            IPsdkAudience audience = PSDKMgr.Instance.GetAudience();
            audience.SetBirthYear(DateTime.Now.Year - this.curAge);
            TallenorGcGpgsService.Instance.SetAgeGateAge(curAge, true);
			return base.OnBackButtonPress ();
        }

		backButtonService.DefaultBackButtonAction();
		return false;
	}

	private void SaveSkipAge()
	{
		// Reports the birth year as the current year minus 11 and passes false, where the OK path
		// passes the wheel age and true.
		IPsdkAudience audience = PSDKMgr.Instance.GetAudience ();
		audience.SetBirthYear (DateTime.Now.Year-11);
		TallenorGcGpgsService.Instance.SetAgeGateAge(11, false);
	}
}
