/*
 * Runs the spa category menu and switches the character into the matching spa step. It builds one
 * button per category, keeps track of which one is selected, and responds to drag gestures on the
 * scene. A button click and the next-step signal follow the same path: the nozzle view hides
 * first, and only its callback calls SetCategory. SetCategory resets the detail paint kit,
 * prepares the character's paint state, dispatches the category signal and scrolls the list to the
 * selected button. At Started, a drag is assigned either to the nozzle or to rotating the
 * character, and both flags are cleared at Ended.
 */
using System;
using UnityEngine;
using TabTale;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine.UI;
using Game;

public class SpaCategoryControl : GameView
{

	/// <summary>
	/// Holds the category last applied by SetCategory; CheckSelectStates matches the buttons
	/// against it.
	/// </summary>
	private SpaCategory m_Category = SpaCategory.Cleanser;
	/// <summary>
	/// Built on the first InitCategory call and reused on later calls, so the buttons are created
	/// once per view.
	/// </summary>
	private List<SpaCategoryButton> m_ButtonList;

	[SerializeField] private TallenorScrollControl m_CategoryScroll;
	[SerializeField] private SpaPlateControl m_PlateControl;
    [SerializeField]
    private Camera UICamera;
    [SerializeField]
    private Collider m_UICollider;
    [Inject]
    public SpaCategorySignal m_CategorySignal{ get; set; }
    [Inject]
    public SpaNextSignal m_NextSingal{ get; set; }

	/// <summary>
	/// OnCategoryClick compares against this to ignore repeat clicks, and CheckScorll reads its
	/// position, so it must be set before any scroll.
	/// </summary>
	public SpaCategoryButton m_SelectedButton;

    [Inject]
    public DragGestureSignal dragGestureSignal { get;set;}

    [Inject]
    public GameGlobalData m_globalData { get;set;}

	public GameSpaNozzleItemView m_NozzleView;

	protected override void AddListeners ()
	{
		base.AddListeners ();
		m_NextSingal.AddListener (SetNext);
        dragGestureSignal.AddListener(OnSceneDrag);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_NextSingal.RemoveListener (SetNext);
        dragGestureSignal.RemoveListener(OnSceneDrag);
		// Drops the record of categories that have already awarded stars when the listeners are
		// removed.
		listSpaOverCategory = null;
	}

	/// <summary>
	/// On the first call, creates a button for each category from SpaData.GetCategory under the
	/// scroll grid and selects the Cleanser one. On later calls it re-selects the first button in
	/// the list.
	/// </summary>
	public void InitCategory ()
	{
		if (m_ButtonList == null) {

			m_ButtonList = new List<SpaCategoryButton> ();
			SpaCategory[] categorys = SpaData.GetCategory ();
			foreach (SpaCategory category in categorys) {
				SpaCategoryButton button = SpaCategoryButton.Create (category, m_CategoryScroll.GridGroup.transform);
				button.onCategoryClick = OnCategoryClick;
				// Cleanser is selected as soon as its button is created, before the remaining
				// buttons are added to the list.
				if (button.Category == SpaCategory.Cleanser) {
					OnCategoryClick (button);
				}
				m_ButtonList.Add (button);
			}
			// Runs once every button is parented to the grid.
			m_CategoryScroll.InitSize ();
		} else {
			OnCategoryClick (m_ButtonList [0]);
		}

	}
		
	/// <summary>
	/// A click on the current button does nothing. Otherwise the highlight moves, the nosestrip
	/// guide stops when leaving Nosestrip, dragging is re-enabled and the paste-mask flag is
	/// cleared.
	/// </summary>
	private void OnCategoryClick (SpaCategoryButton button)
	{
		if (m_SelectedButton == button)
			return;
		if (m_SelectedButton != null)
		{
			m_SelectedButton.SetUnSelected();
		}
		button.SetSelected ();
		// Checked before m_SelectedButton is overwritten, so this tests the category being left,
		// not the one clicked.
		if(m_SelectedButton != null && m_SelectedButton.Category == SpaCategory.Nosestrip)
		{
			SpaNosestripControl nosestrip = GameObject.FindObjectOfType<SpaNosestripControl>();
			if(nosestrip!= null)
				nosestrip.StopsGuide();
		}
		m_SelectedButton = button;
		
		SpaData.Instance.canDrag = true;
		SpaData.Instance.isPasteMask = false;
		// The category change waits for the Hide callback, so the nozzle is hidden before the
		// character's paint state is reset.
		m_NozzleView.Hide(()=>{
			SetCategory(button.Category);
        });
	}

	/// <summary>
	/// Awards stars once per category and records the category in finishList without duplicates. It
	/// resets the drag flags and hides the plate after Perfume, then applies category.GetNext()
	/// once the nozzle has hidden.
	/// </summary>
	public void SetNext (SpaCategory category)
	{
		StarScore (category);
		if (!SpaData.CharacterControl.finishList.Contains (category))
			SpaData.CharacterControl.finishList.Add (category);
		CheckAllFinished ();		
		SpaData.Instance.canDrag = true;
		SpaData.Instance.isPasteMask = false;
		if(category == SpaCategory.Perfume)
			m_PlateControl.Hide();
		SpaCategory nextCategory = category.GetNext ();
		m_NozzleView.Hide(() =>
        {
            SetCategory(nextCategory);
        });
        
	}

	private void CheckAllFinished ()
	{
		if (SpaData.CharacterControl.finishList.Count == 8) {
		}
	}


    [Inject] public GenerateStarSingal generateStarSingal { get;set;}
	public List<SpaCategory> listSpaOverCategory = new List<SpaCategory>();
	/// <summary>
	/// Dispatches the star signal only the first time a category arrives here; finishing Mask twice
	/// fires Dispatch(5,13) once.
	/// </summary>
	public void StarScore(SpaCategory TempAssetCategoryType)
	{
		if(listSpaOverCategory.Contains(TempAssetCategoryType))
			return;
		listSpaOverCategory.Add(TempAssetCategoryType);
		generateStarSingal.Dispatch(5,13);
	}
	
	/// <summary>
	/// The detail kit is reset and the selection synced before the category-specific setup, and the
	/// signal is dispatched only after the paint kits are configured. Mask runs InitCleanserData as
	/// well as InitMaskData and uses the cleaner setup. Categories without a branch get only the
	/// shared steps.
	/// </summary>
	private void SetCategory (SpaCategory category)
	{
		SpaData.CharacterControl.DetailPaintKit.Reset();
		m_Category = category;
		CheckSelectStates ();
		SpaData.CharacterControl.HidePouchGuide ();
		if (category == SpaCategory.Cleanser) {
			SpaData.Instance.InitCleanserData ();
			SpaData.CharacterControl.InitCleaner ();
		} else if (category == SpaCategory.Mask) {
			SpaData.Instance.InitCleanserData ();
			SpaData.Instance.InitMaskData ();
			SpaData.CharacterControl.InitCleaner ();
		} else if (category == SpaCategory.Pimple) {
			SpaData.CharacterControl.InitPimple ();
		} else if (category == SpaCategory.Concealer) {
			SpaData.CharacterControl.InitConcealer ();
		} else if (category == SpaCategory.Pouch) {
			SpaData.CharacterControl.InitPouch ();
		}
		
		m_CategorySignal.Dispatch (category);
		SpaData.CharacterControl.SetEyeOpenEnable (true);
		SpaData.CharacterControl.FaceToCamera ();
		CheckScorll ();
	}

	/// <summary>
	/// Syncs every button's highlight to m_Category and points m_SelectedButton at the match, which
	/// covers changes coming from SetNext rather than from clicks.
	/// </summary>
	private void CheckSelectStates ()
	{
		foreach (SpaCategoryButton button in m_ButtonList) {
			if (button.Category == m_Category) {
				button.SetSelected ();
				m_SelectedButton = button;
			} else {
				button.SetUnSelected ();
			}
		}
	}

	/// <summary>
	/// deltaPositon is the selected button's y plus the grid's offset. Below -690 the grid tweens
	/// to 230, above 0 it tweens to 0, and in between nothing moves. The duration is 0.3 s per 100
	/// units: from y=0 to 230 it takes 230/100*0.3 = 0.69 s.
	/// </summary>
	public void CheckScorll ()
	{
		GridLayoutGroup group = m_CategoryScroll.GridGroup;
		float curPosY = group.transform.localPosition.y;
		Vector2 cellSize = group.cellSize;
		float scrollHeight = m_CategoryScroll.GetComponent<RectTransform> ().GetHeight ();
		float deltaPositon = curPosY + m_SelectedButton.transform.localPosition.y;
		if (deltaPositon < -690)
		{
			float targetPosY = 230;
			float duration = Mathf.Abs (curPosY - targetPosY) / 100 * 0.3f;
			CCAction.MoveLocalY (group.gameObject, targetPosY, duration, LeanTweenType.linear);
		} else if (deltaPositon > 0)
		{
			float targetPosY = curPosY - Mathf.Abs (m_SelectedButton.transform.localPosition.y + 158);
			targetPosY = 0;
			float duration = Mathf.Abs (curPosY - targetPosY) / 100 * 0.3f;
			CCAction.MoveLocalY (group.gameObject, targetPosY, duration, LeanTweenType.linear);
		}
	}

	/// <summary>
	/// Drag mode is chosen at Started and kept until Ended; a gesture sets at most one of these two
	/// flags.
	/// </summary>
	private bool m_IsDragRotating = false;
	private bool m_InDragNozzle = false;
    private bool isUGUITouched = false;
	private void OnSceneDrag (DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
                    bool UITouch = TouchOnUI();
                    bool IsTouchCollider = CCCollider.IsTouchCollider(UICamera, m_UICollider);
            // A drag that starts on m_UICollider sets no mode flag, so its Updated phases do
            // nothing.
            isUGUITouched = CCCollider.IsTouchCollider(UICamera, m_UICollider);
            if (isUGUITouched)
            {
                break;
            }
            
                        // A drag that starts on the nozzle turns the face to the camera and moves
                        // the nozzle; any other start rotates the character.
                        m_InDragNozzle = m_NozzleView.IsTouch();
                        if (m_InDragNozzle)
                        {
                            SpaData.CharacterControl.FaceToCamera();
                            m_NozzleView.DragStart();
                        }
			else
			{
				m_IsDragRotating = true;
			}

			if(m_Category == SpaCategory.Nosestrip)
			{
				SpaNosestripControl nosestrip = GameObject.FindObjectOfType<SpaNosestripControl>();
				nosestrip.StopsGuide();
			}
			if (m_Category == SpaCategory.Pouch)
				SpaData.CharacterControl.HidePouchGuide ();
			
			break;
		case ContinuousGesturePhase.Updated:
				if(m_IsDragRotating)
				{
					// Both SpaData.canDrag and the global canRotate must be true. A horizontal
					// delta of 10 rotates the character by -3 degrees around Y.
					if(SpaData.Instance.canDrag && m_globalData.canRotate)
						SpaData.CharacterControl.Character.transform.Rotate (0, -pDragGesture.DeltaMove.x * 0.3f, 0);
				}
				else if(m_InDragNozzle)
				{
				m_NozzleView.OnDrag (pDragGesture.Position);
				}
			break;
		// Clears both flags so the next gesture picks its mode again.
		case ContinuousGesturePhase.Ended:
			if (m_InDragNozzle)
			{
				m_NozzleView.DragEnd ();
				m_InDragNozzle = false;
			}
            isUGUITouched = false;
			m_IsDragRotating = false;
			break;
		}
	}

    /// <summary>
    /// Reports whether the mouse pointer, or the first touch, is over an EventSystem UI object.
    /// </summary>
    private bool TouchOnUI()
    {
        // Without a touch, IsPointerOverGameObject tests the mouse pointer.
        if (UnityEngine.Input.touchCount == 0)
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(UnityEngine.Input.GetTouch(0).fingerId);
    }
}
