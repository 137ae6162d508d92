using System;
using System.Collections;
using TabTale;
using ZenmeNia;
using UnityEngine;

/// <summary>
/// The role's run down the slope, added to the role by the free-style scene. The role skis along +Z,
/// faster as the distance grows, in one of three lanes. With ControlType.Swip a swipe left or right
/// changes lane, up jumps and down slides; with ControlType.Drag a drag steers sideways. An obstacle
/// (a ColliderTrigger) that the role does not get past throws it down and costs a life; with lives
/// left it skis on after the fall. A power-up (Prop) gives 5 s of invincibility and a magnet that
/// reaches every lane; the rocket instead flies the role above the track, invincible and with the
/// magnet, until it has passed the coin rows laid for the flight. While the scene shows a guide
/// (SetGuideType), only the guided move counts, and it is reported through OnDoGuideControl.
/// </summary>
public class CharacterMoveControl : GameView
{
    private const float LaneWidth = 1.5f;
    private const float BaseSpeed = 10f;
    private const float MaxSpeed = 20f;
    private const float LaneChangeTime = 0.2f;
    private const float JumpTime = 0.8f;
    private const float JumpHeight = 1.5f;
    private const float SlideTime = 0.8f;
    private const float FallTime = 1.5f;
    private const float ItemTime = 5f;
    /// <summary>The rocket's flight, in metres: past the last of the five coin rows (each 34 m long) that the
    /// scene lays at +50 to +450 m ahead when it starts.</summary>
    private const float FlyDistance = 500f;
    private const float FlyHeight = 3f;
    private const float DragToMetre = 0.01f;
    private static readonly Vector3 BodySize = new Vector3(0.6f, 1.6f, 0.6f);

    [Inject]
    public FreeSkiingGameData skilData { get; set; }

    [Inject]
    public TallenorTouchPriorityControl TouchPriorityControl { get; set; }

    /// <summary>The speed effect: shown or not, and the power-up's special one.</summary>
    public event Action<bool, bool> effectShow;
    /// <summary>Each frame; true while the role runs under the player's control.</summary>
    public event Action<bool> OnUpdate;
    /// <summary>Every trigger the role enters, with its ColliderTrigger when it is an obstacle.</summary>
    public event Action<Collider, ColliderTrigger> OnColliderEnter;
    /// <summary>A power-up: picked up (true), then its time left 1..0, and its type (1 snowmobile, 2 rocket).</summary>
    public event Action<bool, float, int> OnUpdateItem;
    /// <summary>The rocket's flight starts (true) or ends.</summary>
    public event Action<bool> OnTriggerFly;
    /// <summary>A fall; the life is already taken.</summary>
    public event Action<bool> OnPlayFall;
    /// <summary>The guided move was made.</summary>
    public event Action<GuideType> OnDoGuideControl;
    public event Action OnBeginRun;

    private TallenorRoleEntity m_Role;
    private ControlType m_ControlType = ControlType.Swip;
    private GuideType m_GuideType = GuideType.None;
    private BoxCollider m_Body;
    private Rigidbody m_Rigidbody;
    private ParticleSystem m_GoldEffect;
    private bool m_Running;
    private float m_GroundY;
    private float m_TargetX;
    private float m_JumpLeft;
    private float m_SlideLeft;
    private float m_InvincibleLeft;
    private float m_ItemLeft;
    private int m_ItemType;

    public bool IsJumping { get { return m_JumpLeft > 0; } }

    private bool IsSliding { get { return m_SlideLeft > 0; } }

    private bool IsInvincible { get { return m_InvincibleLeft > 0 || m_ItemLeft > 0; } }

    /// <summary>A power-up's whole length: the rocket's in metres, the magnet's in seconds.</summary>
    private float ItemLength { get { return m_ItemType == 2 ? FlyDistance : ItemTime; } }

    public void InitCharacter(TallenorRoleEntity pRole)
    {
        m_Role = pRole;
        skilData.ResetRun();
        m_GroundY = pRole.transform.localPosition.y;
        m_TargetX = 0;
        m_Body = gameObject.AddComponent<BoxCollider>();
        m_Body.size = BodySize;
        m_Body.center = Vector3.up * (BodySize.y / 2);
        m_Rigidbody = gameObject.AddComponent<Rigidbody>();
        m_Rigidbody.useGravity = false;
        TouchPriorityControl.EnableGesture<SwipeGesture>(TallenorGestureType.Swipe, OnSwipe);
        TouchPriorityControl.EnableGesture<DragGesture>(TallenorGestureType.Drag, OnDrag);
    }

    public void SetControlType(ControlType pType)
    {
        m_ControlType = pType;
    }

    public void SetGuideType(GuideType pType)
    {
        m_GuideType = pType;
    }

    public void SetInvincible(int pSeconds)
    {
        m_InvincibleLeft = pSeconds;
    }

    /// <summary>
    /// The run (re)starts after pDelay seconds.
    /// </summary>
    public void BeginRun(float pDelay)
    {
        StartCoroutine(BeginRunAfter(pDelay));
    }

    private IEnumerator BeginRunAfter(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        m_Running = true;
        m_Role.Animation.Play(FreeSkiingGameData.Run);
        Raise(effectShow, true, false);
        if (OnBeginRun != null)
        {
            OnBeginRun();
        }
    }

    public void PlayGoldEffect()
    {
        if (m_GoldEffect == null)
        {
            m_GoldEffect = TallenorLoad.InstantiateOrCreate<ParticleSystem>("FX/gold_effect", transform, TallenorLoad.TransStayOption.Non);
        }
        m_GoldEffect.Play();
    }

    public void CleanCharacter()
    {
        TouchPriorityControl.DisableGesture<SwipeGesture>(TallenorGestureType.Swipe, OnSwipe);
        TouchPriorityControl.DisableGesture<DragGesture>(TallenorGestureType.Drag, OnDrag);
        FreeSkiingGameData.IsmagnetState = false;
        Destroy(m_Body);
        Destroy(m_Rigidbody);
        if (m_GoldEffect != null)
        {
            Destroy(m_GoldEffect.gameObject);
        }
        Destroy(this);
    }

    private void OnSwipe(SwipeGesture pGesture)
    {
        if (m_ControlType != ControlType.Swip)
        {
            return;
        }
        switch (pGesture.Direction)
        {
            case FingerGestures.SwipeDirection.Left:
                DoMove(GuideType.Left);
                break;
            case FingerGestures.SwipeDirection.Right:
                DoMove(GuideType.Right);
                break;
            case FingerGestures.SwipeDirection.Up:
                DoMove(GuideType.Jump);
                break;
            case FingerGestures.SwipeDirection.Down:
                DoMove(GuideType.Slide);
                break;
        }
    }

    private void OnDrag(DragGesture pGesture)
    {
        if (m_ControlType != ControlType.Drag || !m_Running || m_GuideType != GuideType.None)
        {
            return;
        }
        m_TargetX = Mathf.Clamp(m_TargetX + pGesture.DeltaMove.x * DragToMetre, -LaneWidth, LaneWidth);
    }

    /// <summary>
    /// While a guide is shown only its move is taken, and it ends the guide.
    /// </summary>
    private void DoMove(GuideType pMove)
    {
        if (!m_Running)
        {
            return;
        }
        if (m_GuideType != GuideType.None)
        {
            if (pMove != m_GuideType)
            {
                return;
            }
            Move(pMove);
            if (OnDoGuideControl != null)
            {
                OnDoGuideControl(pMove);
            }
            return;
        }
        Move(pMove);
    }

    private void Move(GuideType pMove)
    {
        switch (pMove)
        {
            case GuideType.Left:
                m_TargetX = Mathf.Max(-LaneWidth, m_TargetX - LaneWidth);
                break;
            case GuideType.Right:
                m_TargetX = Mathf.Min(LaneWidth, m_TargetX + LaneWidth);
                break;
            case GuideType.Jump:
                if (!IsJumping)
                {
                    m_SlideLeft = 0;
                    m_JumpLeft = JumpTime;
                    skilData.TrickNum++;
                    m_Role.Animation.Play(FreeSkiingGameData.Jump);
                }
                break;
            case GuideType.Slide:
                if (!IsSliding && !IsJumping)
                {
                    m_SlideLeft = SlideTime;
                    skilData.TrickNum++;
                    m_Role.Animation.Play(FreeSkiingGameData.Slide);
                }
                break;
        }
    }

    private void Update()
    {
        if (m_Role == null)
        {
            return;
        }
        if (m_Running)
        {
            Run(Time.deltaTime);
        }
        if (OnUpdate != null)
        {
            OnUpdate(m_Running);
        }
    }

    private void Run(float pDelta)
    {
        Vector3 pos = transform.localPosition;
        float run = Mathf.Min(MaxSpeed, BaseSpeed + skilData.MoveDistance / 100f) * pDelta;
        pos.z += run;
        float step = LaneWidth / LaneChangeTime * pDelta;
        pos.x += Mathf.Clamp(m_TargetX - pos.x, -step, step);
        m_InvincibleLeft = Mathf.Max(0, m_InvincibleLeft - pDelta);
        if (IsSliding)
        {
            m_SlideLeft = Mathf.Max(0, m_SlideLeft - pDelta);
            if (!IsSliding)
            {
                m_Role.Animation.Play(FreeSkiingGameData.Run);
            }
        }
        if (IsJumping)
        {
            m_JumpLeft = Mathf.Max(0, m_JumpLeft - pDelta);
            if (!IsJumping)
            {
                m_Role.Animation.Play(FreeSkiingGameData.Run);
            }
        }
        pos.y = m_GroundY + (m_ItemLeft > 0 && m_ItemType == 2 ? FlyHeight : JumpHeight * Mathf.Sin(Mathf.PI * m_JumpLeft / JumpTime));
        transform.localPosition = pos;
        m_Body.size = new Vector3(FreeSkiingGameData.IsmagnetState ? LaneWidth * 3 : BodySize.x, IsSliding ? BodySize.y / 2 : BodySize.y, BodySize.z);
        // The magnet's body is centred on the middle lane, so that it reaches every lane from any of them.
        m_Body.center = new Vector3(FreeSkiingGameData.IsmagnetState ? -pos.x : 0, m_Body.size.y / 2, 0);
        if (m_ItemLeft > 0)
        {
            m_ItemLeft = Mathf.Max(0, m_ItemLeft - (m_ItemType == 2 ? run : pDelta));
            Raise(OnUpdateItem, false, m_ItemLeft / ItemLength, m_ItemType);
            if (m_ItemLeft <= 0)
            {
                EndItem();
            }
        }
    }

    private void OnTriggerEnter(Collider pOther)
    {
        if (m_Role == null)
        {
            return;
        }
        ColliderTrigger trigger = pOther.GetComponent<ColliderTrigger>();
        if (OnColliderEnter != null)
        {
            OnColliderEnter(pOther, trigger);
        }
        if (trigger == null || !m_Running)
        {
            return;
        }
        if (trigger.type == ObstacleType.Prop)
        {
            Destroy(pOther.gameObject);
            StartItem(pOther.name.Contains("rocket") ? 2 : 1);
        }
        else if (!IsInvincible && !(trigger.type == ObstacleType.Jump && IsJumping) && !(trigger.type == ObstacleType.Slide && IsSliding))
        {
            StartCoroutine(Fall(trigger.type));
        }
    }

    private void StartItem(int pItemType)
    {
        if (m_ItemLeft > 0)
        {
            EndItem();
        }
        m_ItemType = pItemType;
        m_ItemLeft = ItemLength;
        FreeSkiingGameData.IsmagnetState = true;
        Raise(effectShow, true, true);
        if (pItemType == 2)
        {
            Raise(OnTriggerFly, true);
        }
        Raise(OnUpdateItem, true, 1f, pItemType);
    }

    private void EndItem()
    {
        m_ItemLeft = 0;
        FreeSkiingGameData.IsmagnetState = false;
        Raise(effectShow, true, false);
        if (m_ItemType == 2)
        {
            Raise(OnTriggerFly, false);
        }
        Raise(OnUpdateItem, false, 0f, m_ItemType);
    }

    /// <summary>
    /// Takes a life and throws the role down; the skis fly off (the whole set against a wall to hide
    /// from, the poles only otherwise) when the role carries them. With lives left it skis on after
    /// the fall, a second invincible.
    /// </summary>
    private IEnumerator Fall(ObstacleType pType)
    {
        m_Running = false;
        m_JumpLeft = 0;
        m_SlideLeft = 0;
        skilData.CurBloodNum--;
        skilData.NeedShowEquipAnim = GameObject.FindWithTag("ski") != null && GameObject.FindWithTag("skipoles") != null;
        skilData.equipAnimType = pType == ObstacleType.Hide ? 0 : 1;
        m_Role.Animation.Play(FreeSkiingGameData.Fall);
        Raise(effectShow, false, false);
        Raise(OnPlayFall, false);
        if (skilData.CurBloodNum <= 0)
        {
            yield break;
        }
        yield return new WaitForSeconds(FallTime);
        SetInvincible(1);
        BeginRun(0);
    }

    private static void Raise<T>(Action<T> pEvent, T pArg)
    {
        if (pEvent != null)
        {
            pEvent(pArg);
        }
    }

    private static void Raise<T, U>(Action<T, U> pEvent, T pArg1, U pArg2)
    {
        if (pEvent != null)
        {
            pEvent(pArg1, pArg2);
        }
    }

    private static void Raise<T, U, V>(Action<T, U, V> pEvent, T pArg1, U pArg2, V pArg3)
    {
        if (pEvent != null)
        {
            pEvent(pArg1, pArg2, pArg3);
        }
    }
}
