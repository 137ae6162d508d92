/*
 * Drives the hair salon screen. Category buttons switch between hair style, hand-painted color and
 * one-tap color modes, and each click moves the cameras, the rotate collider and a color shower
 * object before a coroutine rebuilds the item list. The list is a vertical wheel positioned by
 * hand: InitAgeItems stacks buttons one itemSizeY apart and drag events move every item.
 * onEndDragEvent or the arrow buttons offset dragRolerTrans, which Update eases back to zero while
 * shifting all items by the same world distance, so one item settles at the centre. Choosing a
 * style or color feeds HairPaintColorControl, stamps the saved hair color back on, stores the
 * color index in gameGlobalData and awards stars once per category group.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;
using ZenmeNia;

namespace Game
{
	/// <summary>
	/// Settings passed to HairPaintColorControl.SetPaintData when a color is picked or the saved
	/// color is reapplied; index is what RecordPaintColorIndex writes back as the role's hair color
	/// index.
	/// </summary>
	[System.Serializable]
	public class HairPaintingData
	{
		public bool replaceHue = true;
		public Vector3 saturationFix = new Vector3(0, 1f, 0.1f);
		public Vector3 lightFix = new Vector3(2, 0.5f, 3);
		public float hue;
		public int index;

	}
}

/// <summary>
/// Screen controller built on GameView; injected signals switch character animations and hand out
/// stars, and gameGlobalData holds the current role's saved hair color index.
/// </summary>
public class HairSalonUIControl : GameView
{
	#region inspector variable 

    [SerializeField]
    TallenorScrollControl m_ItemScroll;

	[SerializeField]
	HairSalonRoleControl m_RoleControl;

	[SerializeField]
	HairPaintColorControl m_PaintColorControl;

	[SerializeField]
	HairSalonRotateControl m_RotateControl;

	[SerializeField]
	HairPaintGuide m_PaintGuide;

	[SerializeField]
	GameObject m_MainCamera;

	[SerializeField]
	GameObject m_MirroCamera;

	[SerializeField]
	GameObject m_ColorShower;

	#endregion

	#region user data

	HairSalonCategoryButton m_SelectedCategoryButton;

	HairSalonItemButton m_SelectedItemButton;

	HairSalonColorButton m_SelectedColorButton;

	HairSalonColorAutoButton m_SelectedColorAutoButton;

	/// <summary>
	/// Set only by OnColorButtonClick, so it stays null until a manual color is picked;
	/// RecordPaintColorIndex reads its index.
	/// </summary>
	HairPaintingData m_PaintData;

	/// <summary>
	/// Current style, 1-based to match the icon indices LoadtemList passes to CreateStyleButton;
	/// decides which rebuilt button comes up selected.
	/// </summary>
	int m_HairIndex = 1;

	int m_PaintGuideCount;

	#endregion

	#region properties

	public HairPaintingData PaintData {
		get { return m_PaintData;}
	}

	#endregion

	#region property inject

	[Inject] public HairSalonPlayCompletePSSignal completePsSignal{ get; set; }

	[Inject] public HairSalonSwitchAnimationSignal switchAnimation { get; set; }


	[Inject] public GameGlobalData gameGlobalData{ get; set; }
	#endregion

	#region override method

	protected override void Start ()
	{
		base.Start();
		InitCategory();
        // onDragEvent uses this camera, which renders the background image's canvas, to turn
        // pointer screen positions into world distances.
        uiCamera = imageBgUI.GetComponent<Image>().canvas.worldCamera;
    }

    #endregion

    #region private method

    public void InitCategory()
	{
		// GetComponentsInChildren skips inactive children by default, so only category buttons
		// active at this moment are wired to OnCategoryClick.
		var array = GetComponentsInChildren<HairSalonCategoryButton>();
		
		for (int i = 0; i < array.Length; ++i)
		{
			array[i].onCategoryClick = OnCategoryClick;
		}
	}

    /// <summary>
    /// Set once the HairColor tab has opened; tells the HairDress branch that the cameras were
    /// moved closer and must be tweened back.
    /// </summary>
    bool clickedcolor = false;
    private void OnCategoryClick (HairSalonCategoryButton button)
	{
		// Keeps one category highlighted; clicking the current button again re-runs the mode setup
		// and rebuilds the list.
		if (m_SelectedCategoryButton != null)
		{
			m_SelectedCategoryButton.SetUnSeclected();
		}
		button.SetSelected();
		m_SelectedCategoryButton = button;

		if (button.category == HairsalonCategory.HairDress)
        {
            m_PaintGuide.HideGuide();
            // HairDress and HairColorAuto use a tall 600x500 rotate area centred at y 160, while
            // HairColor shrinks it to a 600x110 strip at y -30.
            m_RotateControl.m_RotateCollider.center = new Vector3(-80, 160, 0);
            m_RotateControl.m_RotateCollider.size = new Vector3(600, 500, 0);
            if (clickedcolor)
            {
                LeanTween.moveLocal(m_MainCamera, new Vector3(-0.07f, 1.36f, 1), 0.4f);
                LeanTween.moveLocal(m_MirroCamera, new Vector3(0.244f, 1.403f, -0.982f), 0.4f);
                switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop, true);
            }
			// Cancelling first stops an unfinished shower tween from an earlier tab fighting the
			// new target; among the tabs only HairColorAuto brings the shower down to y 5.
			LeanTween.cancel (m_ColorShower);
			LeanTween.moveLocalY (m_ColorShower, 190, 0.4f);
        }
        else if (button.category == HairsalonCategory.HairColor)
        {

            // Manual painting uses a 100-unit brush; HairColorAuto raises it to 2048.
            m_PaintColorControl.BrushSize = 100;
            m_RotateControl.m_RotateCollider.center = new Vector3(-80, -30, 0);
            m_RotateControl.m_RotateCollider.size = new Vector3(600, 110, 0);

            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);

            LeanTween.moveLocal(m_MainCamera, new Vector3(-0.07f, 1.354f, 0.959f), 0.4f);
            LeanTween.moveLocal(m_MirroCamera, new Vector3(0.2f, 1.403f, -0.982f), 0.4f);

			LeanTween.cancel (m_ColorShower);
			LeanTween.moveLocalY (m_ColorShower, 190, 0.4f);
            clickedcolor = true;
        }
		else if (button.category == HairsalonCategory.HairColorAuto)
		{
			m_PaintGuide.HideGuide();
			m_RotateControl.m_RotateCollider.center = new Vector3(-80, 160, 0);
			m_RotateControl.m_RotateCollider.size = new Vector3(600, 500, 0);
			m_PaintColorControl.BrushSize = 2048;
			switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop, true);
			LeanTween.moveLocal(m_MainCamera, new Vector3(-0.07f, 1.36f, 1), 0.4f);
			LeanTween.moveLocal(m_MirroCamera, new Vector3(0.244f, 1.403f, -0.982f), 0.4f);
			LeanTween.cancel (m_ColorShower);
			LeanTween.moveLocalY (m_ColorShower, 5, 0.4f);
		}

		StartCoroutine( UpdateList());
		
		// Painting is enabled only in the HairColor tab; every other tab turns it off.
		m_RotateControl.SetPaintEnable(button.category == HairsalonCategory.HairColor);
	}

	IEnumerator UpdateList()
	{
        // The grid slides to y -1675 over 0.3 s while scaleParent drops; after that wait the old
        // items are cleared, one frame later the new ones are built, and one frame after that
        // scrolling is turned back on.
        this.AppearView();
		m_ItemScroll.ScrollRect.enabled = false;
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -1675f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		
		m_ItemScroll.Clear();

        yield return new WaitForEndOfFrame();

        LoadtemList();

        yield return new WaitForEndOfFrame();
		
		m_ItemScroll.ScrollRect.enabled = true;
        yield return new WaitForSeconds(0.1f);
        // From here the GridLayoutGroup on m_ItemGrid stays off until something re-enables it.
        this.m_ItemGrid.GetComponent<GridLayoutGroup>().enabled = false;

	}

    #region item scroll 
    List<HairSalonItemButton> m_ButtonList = new List<HairSalonItemButton> ();

    [SerializeField]
    Transform m_ItemGrid;

    bool sendShapeGold;

    TallenorMakeupBrush tempBrush;

    private void LoadtemList()
    {
        // Reads m_SelectedCategoryButton, so a category must have been selected first.
        HairsalonCategory categary = m_SelectedCategoryButton.category;
        m_ButtonList.Clear();
        // ageGateItemList is emptied so that InitAgeItems restarts its stacking count at zero;
        // Unity's Destroy takes effect at the end of the frame.
        foreach (var item in ageGateItemList)
            GameObject.Destroy(item);
        ageGateItemList.Clear();
        m_ItemScroll.GridGroup.SetInfo(categary.GetGridInfo());
        if (categary == HairsalonCategory.HairDress)
        {
            int count = HairsalonCategoryExtensions.GetItemCount(categary);
            // Style icons are numbered 1 through GetItemCount inclusive, matching m_HairIndex.
            for (int i = 1; i <= count; i++)
            {
                HairSalonItemButton button = CreateStyleButton(categary, i);
                InitAgeItems(button.transform);
            }
        }
        else if (categary == HairsalonCategory.HairColor)
        {
            // The sort array lists texture indices in display order, and the second argument is
            // the 1-based position: sort {3, 1} yields buttons (3, 1) and (1, 2).
            int[] sort = HairsalonCategory.HairColor.GetSortArray();
            for (int index = 0, length = sort.Length; index < length; index++)
            {
                int i = sort[index];
                HairSalonColorButton button = CreateColorButton(i, index + 1);
				InitAgeItems(button.transform);
            }
        }
		else if (categary == HairsalonCategory.HairColorAuto) 
		{

			// The auto tab reuses the HairColor ordering, so both color tabs show the palette in
			// the same order.
			int[] sort = HairsalonCategory.HairColor.GetSortArray();
			for (int index = 0, length = sort.Length; index < length; index++)
			{
				int i = sort[index];
				HairSalonColorAutoButton button = CreateAutoColorButton(i, index + 1);
				InitAgeItems(button.transform);
			}
		}

		m_ItemScroll.InitSize();
		m_ItemScroll.SetGridEnable(true);
	}

	private HairSalonItemButton CreateStyleButton(HairsalonCategory category, int pIconIndex)
	{
		HairSalonItemButton button = HairSalonItemButton.Create(m_ItemScroll.transform);
		button.InitInfo(pIconIndex);
		button.SetUnSelected();
		button.onHairStyleItemClick = OnStyleButtonClick;
		// The selection survives rebuilds: the button whose index equals m_HairIndex becomes
		// m_SelectedItemButton again.
		if (m_HairIndex == pIconIndex)
		{
			button.SetSelected();
			m_SelectedItemButton = button;
		}

		return button;
	}

	private HairSalonColorButton CreateColorButton(int texture_index, int sort_index)
	{
		HairSalonColorButton button = HairSalonColorButton.Create(m_ItemScroll.transform);
		button.InitInfo(m_PaintColorControl,texture_index, sort_index);
		button.SetUnSelected();
		button.onHairColorClick = OnColorButtonClick;
		return button;
	}

	private HairSalonColorAutoButton CreateAutoColorButton(int texture_index, int sort_index)
	{
		HairSalonColorAutoButton button = HairSalonColorAutoButton.Create(m_ItemScroll.transform);
		button.InitInfo(texture_index, sort_index);
		button.SetUnSelected();
		button.onHairColorClick = OnColorButtonAutoClick;
		return button;
	}

	private void OnStyleButtonClick(HairSalonItemButton button)
	{
		if (button == m_SelectedItemButton)
		{
			return;
		}
		if (m_SelectedItemButton != null)
		{
			m_SelectedItemButton.SetUnSelected();
		}
		button.SetSelected();
		m_SelectedItemButton = button;

		// The chosen style is remembered, so later rebuilds and Show reuse it.
		m_HairIndex = button.texture_index;

        // Picks one of two reaction animations with even odds.
        CCAnimationData anim = UnityEngine.Random.value > 0.5f ? HairSalonData.Instance.CA_Salon_Look : HairSalonData.Instance.CA_Salon_Mirror01;

        switchAnimation.Dispatch(anim, true);

        m_RoleControl.SetHair(button.texture_index, true);
		m_RoleControl.PlayFinishedEffect();

        // The new hair is re-initialised in the paint control. If the stored color index maps to
        // paint data, that color is stamped back the same way PaintColor does it; otherwise only
        // Init runs.
        HairPaintingData paintData = Game.HairColorData.Instance.GetPaintData(gameGlobalData.curRoleInfos.hairColorIndex);
        if (paintData != null)
        {
            m_PaintColorControl.SetPaintData(paintData);
            m_PaintColorControl.Init(m_RoleControl.HairRenderer, button.texture_index);
            tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
 
            m_PaintColorControl.PaintKit.CurrentBrush = new ZenmeNia.TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(512, 512), Color.gray);
            m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f, 0.5f));
            m_PaintColorControl.PaintKit.CurrentBrush = null;
            m_PaintColorControl.PaintKit.CurrentBrush = tempBrush;
        }
        else{
        	m_PaintColorControl.Init(m_RoleControl.HairRenderer, button.texture_index);
        }
        
		// The style star goes out on the first style change only; sendShapeGold is never cleared
		// in this class.
		if(!sendShapeGold)
		{
			sendShapeGold = true;
			StarScore(HairsalonCategory.HairDress);
		}
	}

	private void OnColorButtonClick(HairSalonColorButton button)
	{
		if (button == m_SelectedColorButton)
		{
			return;
		}
		if (m_SelectedColorButton != null)
		{
			m_SelectedColorButton.SetUnSelected();
		}
		button.SetSelected();
        m_SelectedColorButton = button;

        // The manual color is kept only in m_PaintData; unlike the auto tab, the saved index
        // changes only when RecordPaintColorIndex is called.
        m_PaintData = button.PaintData;

        m_PaintColorControl.SetPaintData(button.PaintData);
        m_PaintGuide.PlayGuide();
    }

	Coroutine autoColorCor;
	bool isClickAutoColor;
	private void OnColorButtonAutoClick(HairSalonColorAutoButton button)
	{
		if (button == m_SelectedColorAutoButton)
		{
			return;
		}
		if (m_SelectedColorAutoButton != null)
		{
			m_SelectedColorAutoButton.SetUnSelected();
		}
		button.SetSelected();
		m_SelectedColorAutoButton = button;


		// Only one auto-color sequence runs at a time: a quick second tap stops the first
		// coroutine while it still waits, so only the newer color is painted and saved.
		if (autoColorCor != null) 
		{
			StopCoroutine (autoColorCor);
		}

		autoColorCor = StartCoroutine ( HairAutoColor (button));
	}

	IEnumerator HairAutoColor(HairSalonColorAutoButton button){
		Color color = Color.white;
		// ParticleColors is indexed from zero while texture_index starts at 1; the entry is read
		// as a hex color without its leading #.
		ColorUtility.TryParseHtmlString("#" + Game.HairColorData.Instance.ParticleColors[button.texture_index - 1], out color);
		// Shower stretches to 1.2 wide and dips to y -5 with an overshoot; when that finishes, the
		// paint effect plays and the shower returns to y 12 at normal width. Each leg takes 0.1 s.
		LeanTween.scaleX (m_ColorShower, 1.2f, 0.1f);
		LeanTween.moveLocalY (m_ColorShower, -5.0f, 0.1f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
			m_RoleControl.PlayPaintHairEffect (color);
		LeanTween.moveLocalY (m_ColorShower, 12.0f, 0.1f);
		LeanTween.scaleX (m_ColorShower, 1.0f, 0.1f);

		});

		// The 0.2 s wait spans both 0.1 s shower legs before the color is applied.
		yield return new WaitForSeconds (0.2f);

		PaintColor (button.PaintData);	
		m_RoleControl.PlayFinishedEffect();

		// The auto color is saved to the role at once.
		gameGlobalData.curRoleInfos.hairColorIndex = button.texture_index;
		gameGlobalData.SaveRoleInfos();
		
		switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Mirror01, true);
		if(!isClickAutoColor)
		{
			StarScore(HairsalonCategory.HairColorAuto);
			isClickAutoColor = true;
		}
	}

	#endregion

	#region public method
	public void Show()
	{
        m_ItemScroll.Clear();
		m_SelectedCategoryButton = null;
		var buttons = GetComponentsInChildren<HairSalonCategoryButton>();
		foreach (var button in buttons)
		{
			button.SetUnSeclected();
		}

        LeanTween.cancel(base.gameObject);
        LeanTween.moveLocalX(progressBar, progressBar.transform.localPosition.x - 110, 0.5f);
        LeanTween.moveLocalX(base.gameObject, -400, 0.5f).setOnComplete(()=>{
            HairSalonData.Instance.canDrag = true;
            InitLock(buttons);
            OnCategoryClick(buttons[0]);
            this.m_RotateControl.Show();
          });
        
		HairSalonAnimationData data = m_RoleControl.Role.Animation.SceneAnimData as HairSalonAnimationData;
        data.SetPoseEnable(false);
        m_RotateControl.SetRotateEnable(true);
        m_PaintColorControl.Init(m_RoleControl.HairRenderer,m_HairIndex);
        
        HairPaintingData paintData = Game.HairColorData.Instance.GetPaintData(gameGlobalData.curRoleInfos.hairColorIndex);
        if (paintData != null) {
        	PaintColor(paintData);
        }
	}

	void InitLock(HairSalonCategoryButton[] buttons)
	{
		foreach (var category in buttons)
		{
			category.InitLock();
		}
        
	}

	#endregion

	#region color and score

	[SerializeField]
	GameObject progressBar;
    
    public void PaintColor(HairPaintingData pPaintData)
    {
    	// Sets the paint data, then stamps once at the texture centre (0.5, 0.5) with a temporary
    	// 512x512 white brush tinted gray. Afterwards the previous brush is put back, so later
    	// manual strokes use it again.
    	m_PaintColorControl.SetPaintData(pPaintData);

        tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
        m_PaintColorControl.PaintKit.CurrentBrush = new ZenmeNia.TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(512, 512), Color.gray);
        m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_PaintColorControl.PaintKit.CurrentBrush = null;
        m_PaintColorControl.PaintKit.CurrentBrush = tempBrush;
    }

	[Inject] public GenerateStarSingal generateStarSingal { get; set; }

	/// <summary>
	/// HairColor and HairColorAuto share one reward key, so the two color tabs together pay once
	/// and HairDress once; each first-time key dispatches generateStarSingal with (5, 18).
	/// </summary>
	public void StarScore(HairsalonCategory key)
	{
		if(key == HairsalonCategory.HairColor || key == HairsalonCategory.HairColorAuto)
		{
			key = HairsalonCategory.HairColorAuto;
		}

		if(userItemList.Contains(key))
			return;
		userItemList.Add(key);

		generateStarSingal.Dispatch(5, 18);
	}
    /// <summary>
    /// Keys that have already paid out; it is public, so removing a key elsewhere allows that award
    /// again.
    /// </summary>
    public List<HairsalonCategory> userItemList = new List<HairsalonCategory>();

    public void RecordPaintColorIndex(){
    	// Relies on m_PaintData, which only a manual color click sets.
    	gameGlobalData.curRoleInfos.hairColorIndex = m_PaintData.index;
		gameGlobalData.SaveRoleInfos ();
    }
    #endregion
    protected override void OnRegister()
    {
        base.OnRegister();
        itemUIParent = this.scrollRect.transform;
    }

    protected override void OnUnRegister()
    {
        this.scrollRect = null;
        // Removes each wheel item's three drag listeners, so the items stop calling back into this
        // view.
        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            ageGateItemList[i].GetComponent<DragItem>().onBeginDragSignal.RemoveListener(onBeginDragEvent);
            ageGateItemList[i].GetComponent<DragItem>().onDragSignal.RemoveListener(onDragEvent);
            ageGateItemList[i].GetComponent<DragItem>().onEndDragSignal.RemoveListener(onEndDragEvent);
        }
        base.OnUnRegister();
    }
    public GameObject scrollRect;
    private Transform itemUIParent;
    private Camera uiCamera;
    /// <summary>
    /// Spacing between wheel items, and the unit used for scaling, arrow steps and arrow limits.
    /// </summary>
    public float itemSizeY = 60;

    private float limitPosY;
    private float totalLengthY;
    /// <summary>
    /// Wheel items in creation order, top to bottom; onEndDragEvent's clamps depend on this order.
    /// </summary>
    private List<GameObject> ageGateItemList = new List<GameObject>();
    /// <summary>
    /// Snap marker: a drag end or arrow click offsets it, and Update eases it back to local zero,
    /// carrying the items along.
    /// </summary>
    public Transform dragRolerTrans;
    public GameObject imageBgUI;

    void InitAgeItems(Transform button)
    {
        ageGateItemList.Add(button.gameObject);
        // Items stack downward one itemSizeY apart, starting above centre: with 60 they sit at y
        // 60, 0, -60, -120 and so on, so the second item starts centred.
        button.transform.localPosition = Vector3.up * itemSizeY * (2 - ageGateItemList.Count);
        CheckoutItemPos(button.gameObject);
        button.GetComponent<DragItem>().onBeginDragSignal.AddListener(this.onBeginDragEvent);
        button.GetComponent<DragItem>().onDragSignal.AddListener(this.onDragEvent);
        button.GetComponent<DragItem>().onEndDragSignal.AddListener(this.onEndDragEvent);
        // totalLengthY is the stack height plus 1 and sets the lower arrow bound in
        // CheckoutItemPos; ten items at 60 give 601.
        limitPosY = (ageGateItemList.Count + 2) * itemSizeY * 0.5f;
        totalLengthY = ageGateItemList.Count * itemSizeY + 1f;
        // After each add, the marker is reset and every item is re-checked, keeping arrow flags
        // and scales in step with the growing stack.
        dragRolerTrans.localPosition = Vector3.zero;

        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            CheckoutItemPos(ageGateItemList[i]);
        }
    }

    /// <summary>
    /// When true, onDragEvent ignores pointer movement.
    /// </summary>
    public bool isDragItems = false;
    private bool clickToScrollItems = false;
    public float clickScrollSpeed = 15;

    private bool dragToScrollitems = false;
    private float dragEndSpeed;
    public float dragScrollSpeed = 15;

    public GameObject scaleParent;
    private Vector3 recrodPos = Vector2.zero;
    private Vector2 startDragPos = Vector3.zero;
    private float startTime;
    private float distance;

    private void Update()
    {
        // Both branches ease the marker toward local zero, snap it once within 0.05, and move
        // every item by the world y the marker just travelled, so the item the marker was placed
        // on reaches the marker's zero; only their speeds differ.
        if (clickToScrollItems)
        {
            Vector3 preRolerPos = dragRolerTrans.position;
            dragRolerTrans.localPosition = Vector3.Lerp(dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * clickScrollSpeed);

            if (Mathf.Abs(dragRolerTrans.localPosition.y) < 0.05f)
            {
                dragRolerTrans.localPosition = Vector3.zero;
                clickToScrollItems = false;
            }

            float distance = dragRolerTrans.position.y - preRolerPos.y;

            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                ageGateItemList[i].transform.position += Vector3.up * distance;
                CheckoutItemPos(ageGateItemList[i]);
            }
        }

        if (dragToScrollitems)
        {
            Vector3 preRolerPos = dragRolerTrans.position;
            dragRolerTrans.localPosition = Vector3.Lerp(dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * dragScrollSpeed);

            if (Mathf.Abs(dragRolerTrans.localPosition.y) < 0.05f)
            {
                dragRolerTrans.localPosition = Vector3.zero;
                dragToScrollitems = false;
            }

            float distance = dragRolerTrans.position.y - preRolerPos.y;

            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                ageGateItemList[i].transform.position += Vector3.up * distance;
                CheckoutItemPos(ageGateItemList[i]);
            }
        }
    }

    private void AppearView()
    {
        // scaleParent drops to y -768 over 0.3 s and returns over another 0.3 s, so it is lowest
        // when UpdateList clears the old items.
        LeanTween.moveLocalY(scaleParent, -768, 0.3f).setOnComplete(() =>
        {
            LeanTween.moveLocalY(scaleParent, 0, 0.3f);
        });
    }

    private bool isDelayBack = false;
    public float dragFactor = 10;
    public void onClickArrawButton(bool pIsUp)
    {
        // 0.2 s cooldown between arrow taps; it starts before the edge checks, so a tap blocked at
        // an edge still starts it.
        if (isDelayBack) return;
        StartCoroutine(DelayBack());
        if (!pIsUp && isUpPresent) return;
        if (pIsUp && isDownPresent) return;

        // The marker is pushed one slot and eased back by Update: false offsets it by +itemSizeY,
        // so the items move down one slot; true moves them up.
        Vector3 distance = !pIsUp ? Vector3.up * itemSizeY : Vector3.down * itemSizeY;
        dragRolerTrans.localPosition += distance;
        dragToScrollitems = false;
        clickToScrollItems = true;
    }

    IEnumerator DelayBack()
    {
        isDelayBack = true;
        yield return new WaitForSeconds(0.2f);
        isDelayBack = false;
    }

    private void onBeginDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A new drag stops both easing modes so the pointer has direct control.
        dragToScrollitems = false;
        clickToScrollItems = false;
        recrodPos = eventData.position;
        startDragPos = eventData.position;

        this.startTime = Time.time;
    }
    private void onDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (isDragItems == false)
        {
            // recrodPos holds the previous event's position, so each event moves the items only by
            // the change since then, converted to world y through uiCamera.
            Vector3 preScreenPoint = uiCamera.ScreenToWorldPoint(recrodPos);
            Vector3 currentScreenPoint = uiCamera.ScreenToWorldPoint(eventData.position);
            Vector3 distance = Vector3.up * (currentScreenPoint.y - preScreenPoint.y);

            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                ageGateItemList[i].transform.position += distance;
                CheckoutItemPos(ageGateItemList[i]);
                SetItemScaleAndColor(ageGateItemList[i]);
            }
            recrodPos = eventData.position;
        }
    }

    private void onEndDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Fling: last pointer delta times dragFactor, applied downward. With delta.y 4 and factor
        // 10 the marker goes to local y -40, the item nearest that point is chosen, and easing
        // back lifts all items until it is centred.
        dragEndSpeed = eventData.delta.y * dragFactor;

        Vector3 distance = Vector3.down * dragEndSpeed;
        dragRolerTrans.localPosition = distance;

        // Needs at least one item, and the clamps below read index 1 and Count - 2, so at least
        // two are expected.
        float minDistance = float.MaxValue;
        Transform next = null;
        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            float disV = Mathf.Abs(ageGateItemList[i].transform.position.y - dragRolerTrans.position.y);
            if (disV < minDistance)
            {
                minDistance = disV;
                next = ageGateItemList[i].transform;
            }
        }

        dragRolerTrans.position = next.position;

        // With three or more items the target is clamped between the second and second-to-last
        // item, so the first and last can never settle at the centre.
        if (dragRolerTrans.position.y > ageGateItemList[1].transform.position.y)
        {
            dragRolerTrans.position = ageGateItemList[1].transform.position;
        }
        if (dragRolerTrans.position.y < ageGateItemList[ageGateItemList.Count - 2].transform.position.y)
        {
            dragRolerTrans.position = ageGateItemList[ageGateItemList.Count - 2].transform.position;
        }

        dragToScrollitems = true;
    }

    private void CheckoutItemPos(GameObject pItem)
    {
        // Arrow states follow only the item whose name contains the suffix from
        // CheckoutCurCatagory.
        if (pItem.transform.name.Contains(CheckoutCurCatagory()))
        {
            // With itemSizeY 60, the up flag is set while that item's local y is under 70 and the
            // down flag while it is over totalLengthY - 130 (471 for ten items); each set flag
            // greys its arrow.
            if (pItem.transform.localPosition.y < (itemSizeY + 10))
            {
                isUpPresent = true;
                UpArrow.color = Color.gray;
            }
            else
            {
                isUpPresent = false;
                UpArrow.color = Color.white;
            }

            if (pItem.transform.localPosition.y > (totalLengthY - (itemSizeY * 2 + 10)))
            {
                isDownPresent = true;
                DownArrow.color = Color.gray;
            }
            else
            {
                isDownPresent = false;
                DownArrow.color = Color.white;
            }
        }

        SetItemScaleAndColor(pItem);
    }


    private bool isUpPresent = false;
    private bool isDownPresent = false;

    public Image UpArrow;
    public Image DownArrow;

    private string CheckoutCurCatagory() {

    	// HairColor lists look for "_006"; every other category uses "_001".
    	if(m_SelectedCategoryButton.category == HairsalonCategory.HairColorAuto)
    		return "_001";
    	if(m_SelectedCategoryButton.category == HairsalonCategory.HairColor)
    		return "_006";
    	return "_001";
    }

    private void SetItemScaleAndColor(GameObject pItem)
    {
        Vector3 originScale = Vector3.one * 1;
        Vector3 targetScale = Vector3.one * 0.8f;
        // Scale shrinks linearly from 1 at the centre to 0.8 one itemSizeY away and stays at 0.8
        // beyond that; with 60, an item at y 30 gets 0.9.
        float lerp = Mathf.Clamp(Mathf.Abs(pItem.transform.localPosition.y) / (itemSizeY), 0, 1);
        Vector3 itemScale = originScale - (originScale - targetScale) * lerp;
        pItem.transform.localScale = itemScale;

        // Items at scale 0.95 or more, within 15 of centre at 60, become the last sibling so they
        // draw above their neighbours.
        if (itemScale.x >= 0.95)
        {
            pItem.transform.SetAsLastSibling();
        }
    }

    private GameObject m_TempCurItem;

    private void CheckoutMusic(GameObject pItem)
    {
        if (m_TempCurItem == null)
        {
            float minDistance = int.MaxValue;
            foreach (var item in ageGateItemList)
            {
                float dis = Mathf.Abs(item.transform.localPosition.y);
                if (dis >= minDistance) continue;
                minDistance = dis;
                m_TempCurItem = item;
            }
        }

        float posY = Mathf.Abs(pItem.transform.localPosition.y);

        if (posY < (itemSizeY * 0.2f) && pItem != m_TempCurItem)
        {
            m_TempCurItem = pItem;
            TallenorAudio.PlayOnTarget(m_TempCurItem, "sound_effect/spa_11_cucumber_", false);
        }
    }
    #endregion
}
