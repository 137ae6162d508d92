/*
 * Turns drag gestures in the salon into either rotating the character or painting hair colour.
 * SetRotateEnable subscribes or unsubscribes both handlers. A one-finger drag decides at its
 * start, from whether it hit m_RotateCollider or a UI element, whether it rotates or paints.
 * Per-drag flags carry that choice through the Updated phase and are reset at Ended. At Ended, a
 * drag that actually applied paint marks the hair updated and records the colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;
using Game;
using UnityEngine.EventSystems;

public class HairSalonRotateControl : GameView
{
    [Inject]
    public GameGlobalData m_GameData { get; set; }

    [Inject]
    public TwoFingerDragGestureSignal twoDragGestureSignal { get; set; }
    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }

    [SerializeField] HairSalonRoleControl m_RoleControl;
    [SerializeField] HairSalonUIControl m_UIControl;
    [SerializeField] HairPaintColorControl m_PaintControl;
    public BoxCollider m_RotateCollider;
    [SerializeField] GameObject m_ColorPlate;
    [SerializeField] GameObject m_Guide_Left;
    [SerializeField] GameObject m_Guide_Right;

    #region
    /// <summary>
    /// Taken at drag start, so a gesture that began over UI never paints and, with two fingers,
    /// never rotates, even after the finger leaves the UI.
    /// </summary>
    bool isUGUITouched;
    bool paintEnalbe;
    bool isRotated;
    bool InRotateRole;
    bool m_PaintWorked;
    /// <summary>
    /// Latches on the first drag that applied paint, so StarScore for HairColor is called at most
    /// once per instance.
    /// </summary>
    bool sendGold;
    public void SetPaintEnable(bool value)
    {
        paintEnalbe = value;
    }
    #endregion

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        twoDragGestureSignal.RemoveListener(OnTwoFingerDrag);
        dragGestureSignal.RemoveListener(OnPaintDrag);
    }

    public void SetRotateEnable(bool enable)
    {
        if (enable)
        {
            twoDragGestureSignal.AddListener(OnTwoFingerDrag);
            dragGestureSignal.AddListener(OnPaintDrag);
        }
        else
        {
            twoDragGestureSignal.RemoveListener(OnTwoFingerDrag);
            dragGestureSignal.RemoveListener(OnPaintDrag);
        }
    }

    void OnTwoFingerDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = IsUITouched;
                break;
            case ContinuousGesturePhase.Updated:
                if (isUGUITouched)
                {
                }
                else
                {
                    // Half a degree of yaw per unit of horizontal movement, negated: a DeltaMove.x
                    // of 20 rotates by -10 degrees.
                    m_RoleControl.Role.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                }
                break;
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                break;
        }
    }


    #region Paint Logic

    /// <summary>
    /// 用于多种渠道判断技术UI按钮是否按下
    /// </summary>
    public bool IsUITouched
    {
        get
        {
            // On phones, the first touch's fingerId is passed, because the parameterless overload
            // checks the mouse pointer.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }
    }


    #region
    void OnPaintDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // The role is fixed once per drag. Outside the collider, the collider is switched
                // off until Ended and painting can begin on this first frame.
                InRotateRole = CCCollider.IsTouchCollider(TallenorMainController.UICamera, m_RotateCollider);
                if (!InRotateRole)
                {
                    m_RotateCollider.enabled = false;
                }
                isUGUITouched = IsUITouched;
                m_PaintWorked = false;
                if (paintEnalbe && !InRotateRole && !isUGUITouched)
                {
                    Paint(pDragGesture);
                }
                break;
            case ContinuousGesturePhase.Updated:
                // A drag that started on the rotate collider keeps rotating. Any other drag paints
                // every frame while painting is enabled, unless it began on UI.
                if (InRotateRole && !isPainting)
                {
                    RotateRole(pDragGesture);
                }
                else if (!isUGUITouched)
                {
                    if (paintEnalbe)
                    {
                        Paint(pDragGesture);
                        isPainting = true;
                    }
                }
                break;
            case ContinuousGesturePhase.Ended:
                if (paintEnalbe)
                {
                    m_PaintControl.PaintEnd();
                }
                isUGUITouched = false;
                InRotateRole = false;
                isPainting = false;

                m_RotateCollider.enabled = true;
                // True only if some Paint call in this drag reported paint used, so an empty
                // stroke records nothing.
                if (m_PaintWorked)
                {
                    m_RoleControl.SetHairUpdatred();
                    m_UIControl.RecordPaintColorIndex();
                }

                if (paintEnalbe && this.m_PaintWorked && !this.sendGold)
                {
                    sendGold = true;
                    m_UIControl.StarScore(HairsalonCategory.HairColor);
                }

                break;
        }
    }
    #endregion


    /// <summary>
    /// canRotate gates only the turn itself. The collider's Image and the guide are still hidden
    /// once, on the first call.
    /// </summary>
    private void RotateRole(DragGesture pDragGesture)
    {
        if (m_GameData.canRotate)
        {
            m_RoleControl.Role.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
        }

        if (!isRotated)
        {
            m_RotateCollider.GetComponent<Image>().enabled = false;
            isRotated = true;
            HideGuide();
        }
    }

    bool isPainting;
    void Paint(DragGesture pDragGesture)
    {
        // With no paint data selected in the UI control, nothing is painted and m_PaintWorked
        // stays false.
        if (m_UIControl.PaintData == null) return;

        // Passes the squared length of this frame's movement, so a delta of (3,4) passes 25.
        var sqr_delta = Vector2.SqrMagnitude(pDragGesture.DeltaMove);
        var paint_used = m_PaintControl.Paint(pDragGesture.Position, sqr_delta);
        if (paint_used)
        {
            m_PaintWorked = true;
            TallenorAudio.PlaySound("sound_effect/spa_01_cleanser");
        }
    }
    #endregion



    #region
    public void Show()
    {
        // Slides the colour plate to local y 90 over 0.3 seconds, then calls ShowGuide.
        LeanTween.moveLocalY(m_ColorPlate, 90.0f, 0.3f).onComplete = ShowGuide;
    }

    public void ShowGuide()
    {
    }

    public void HideGuide()
    {
    }
    #endregion
}
