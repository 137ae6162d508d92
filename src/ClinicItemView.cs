/*
 * Drives one draggable treatment tool. Pressing swaps the panel icon for a drag copy under the
 * pointer, and each drag move tests the copy's "target" child against the wound views under it. A
 * matching hit asks the scene to play the tool's character animation and advances the cure. Spray
 * and cotton fade the wound over many moves and finish themselves. The other tools count the hit
 * and check completion when the scene re-enables dragging through the shared drag signal.
 * Completion pops a check mark, can start the win animation and dispatches a signal that the scene
 * uses to flip pages.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine.EventSystems;
using TabTale;
using System.Linq;

/// <summary>
/// Draggable treatment tool. It registers itself in clinic data on Start (the scene registers the
/// tools of both pages at its start) and counts as finished
/// once cureSickCount reaches SickCount, or once clinic data marks it complete.
/// </summary>
public class ClinicItemView : TallenorUIDragButton {

    #region InjectData
    [Inject]
    public TallenorClinicData clinicData { get; set; }

    [Inject]
    public ClinicTipsSignal clinicTipsSignal { get; set; }

    [Inject]
    public ClinicHandSignal clinicHandSignal { get; set; }

    [Inject]
    public ClinicResetAnim resetAnim { get; set; }

    [Inject]
    public ClinicPlayAnim clinicPlayAnimSignal { get; set; }

    [Inject]
    public ClinicItemDragSingal itemDragSignal { get; set; }

    [Inject]
    public ClinicPlayWinAnim clinicPlayWinAnim { get; set; }

    [Inject]
    public ClinicItemComplete clinicItemComplete { get; set; }
    #endregion

    [SerializeField]
    private GameObject mainShowIcon;

    [SerializeField]
    private GameClinicItemId itemID;

    public GameClinicItemId ItemID
    {
        get
        {
            return itemID;
        }
    }

    [SerializeField]
    private GameObject completeObj;

    [SerializeField]
    private GameObject bounsPanel;

    [SerializeField]
    private GameObject starParPerfab;

    private GameObject trigger;

    /// <summary>
    /// Subtracted from the drag copy's local position on press and after every base move, which
    /// shifts the tool by a fixed amount from the pointer.
    /// </summary>
    public Vector3 offset;

    /// <summary>
    /// Used by Perspective only: captured in Start and written back to the bonus panel on press and
    /// on every drag move, which keeps the panel at its starting world position.
    /// </summary>
    private Vector3 bounsPanelPos;

    /// <summary>
    /// Compared for equality with cureSickCount. Tools other than spray and cotton run this check
    /// only when dragging is re-enabled.
    /// </summary>
    [SerializeField]
    private int SickCount = 1;//一个工具喂给几个病人,目前都是一个病人

    [SerializeField]
    protected Transform m_DragParTrans;

    /// <summary>
    /// Cleared through the drag signal while a tool animation plays, and by OnCompleted for the
    /// pill. The press and drag handlers return early while it is false.
    /// </summary>
    protected bool CanDraged = true;

    /// <summary>
    /// Each spray or cotton move lowers the wound alpha by speed × Time.deltaTime. At 5 and 60 fps
    /// that is about 0.083 per move, so about 11 moves take an opaque wound to 0.1.
    /// </summary>
    public int speed = 5;

    /// <summary>
    /// Set on drag start and cleared on press, so a release restores the idle icon only when no
    /// drag began.
    /// </summary>
    private bool isDrag = false;//防止移动物体的时候，同时触发点击的事件

    #region BaseMethod
    protected override void AddListeners()
    {
        base.AddListeners();
        itemDragSignal.AddListener(UpdateDragState);
        completeObj.SetActive(false);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        itemDragSignal.RemoveListener(UpdateDragState);
    }
    protected override void Start()
    {
        base.Start();
        if (itemID == GameClinicItemId.Perspective)
        {
            bounsPanelPos = bounsPanel.transform.position;
        }

        clinicData.AddTreatItems(itemID, this.gameObject);
        showNormalState(true);

       // The drag copy needs a child named target. Its screen position is the single point
       // hit-tested on each move.
       trigger = m_DragTrans.transform.FindChild("target").gameObject;

    }
    #endregion
    /// <summary>
    /// 按压
    /// </summary>
    /// <param name="press"></param>
    protected override void OnButtonPress(bool press)
    {
        if (!CanDraged)
            return;

        base.OnButtonPress(press);
        if (m_InDrag)
            return;

        clinicHandSignal.Dispatch(press);

        //播放工具提示動畫
        clinicTipsSignal.Dispatch(itemID, press);
        if (press)
        {
            // Clearing this here lets the matching release know whether this touch turned into a
            // drag.
            isDrag = false;
            //重置人物动畫
            resetAnim.Dispatch(true);
            showNormalState(false);

            //播放拿起工具音效
            //第一次点击工具的时候播音效

            if (clickAudio.FirstUsed)
            {
                TallenorAudio.PlaySound(clickAudio.First, false);
            }
            else 
            {
                TallenorAudio.PlaySound(clickAudio.Second, false);
            }
            if (itemID == GameClinicItemId.Spray)
            {
                // These sounds are bound to the tool. They are stopped on release without a drag,
                // on drag end, and for Perspective on a hit.
                TallenorAudio.PlayOnTarget(gameObject, "sound_effect/hospital_05_spray", true);
            }
            if (itemID == GameClinicItemId.Perspective)
            {
                TallenorAudio.PlayOnTarget(gameObject, "sound_effect/hospital_06_xray", true);
            }
            // Moves the copy under the drag layer and snaps it to the pointer minus offset, so the
            // tool is in hand at once.
            m_DragTrans.SetParent(m_DragParTrans);
            m_DragTrans.position = CCTool.GetScreenToUIWorldPos(Input.mousePosition);
            m_DragTrans.localPosition -= offset;
                if (itemID == GameClinicItemId.Perspective )
                {
                    bounsPanel.transform.position = bounsPanelPos;
                }
        }
        //抬起
        else
        {
                if (!isDrag)
                {
                    //松手时判断如果是防止指出完了，抬手的时候要关闭喷射，和x光声音
                    if (itemID == GameClinicItemId.Spray ||  itemID== GameClinicItemId.Perspective)
                    {
                        TallenorAudio.StopOnTarget(gameObject);
                    }
                    m_DragTrans.SetParent(transform);
                    showNormalState(true);
                    resetAnim.Dispatch(false);

                }

        }
    }
    /// <summary>
    /// 显示两种状态
    /// </summary>
    /// <param name="normalState"></param> 
    void showNormalState(bool normalState)
    {
        mainShowIcon.SetActive(normalState);
        m_DragTrans.gameObject.SetActive(!normalState);

    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        
        if (!CanDraged)
        {
            return;
        }
        isDrag = true;
        base.OnCCDragStart(eventData);
    }
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!CanDraged)
            return;

        base.OnCCDragMove(eventData);
        m_DragTrans.localPosition -= offset;

        // Hit tests run only until clinic data marks this tool complete.
        if (!clinicData.GetClinicItemState(itemID) )
        {
            // Collects the wound views that the UI camera finds under the target child's screen
            // point.
            List<ClinicSickItemView> sickItems = CCCollider.GetComponents<ClinicSickItemView>(TallenorMainController.UICamera, TallenorMainController.UICamera.WorldToScreenPoint(trigger.transform.position));
            // Sends false to the hand signal on every move of an unfinished tool, whether or not
            // anything is hit.
            clinicHandSignal.Dispatch(false);
            if (sickItems != null && sickItems.Count > 0)
            {
                for (int i = 0; i < sickItems.Count; i++)
                {
                    //触发到目标病症
                    if (sickItems[i].itemId == itemID )
                    {
                        OnHitCurePos(sickItems[i]);
                        break;
                    }
                }
            }
        }
        if (itemID == GameClinicItemId.Perspective)
        {
            bounsPanel.transform.position = bounsPanelPos;
        }
    }
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        // The sounds stop before the lock check, so they also end when dragging was locked
        // mid-drag.
        if (itemID == GameClinicItemId.Spray || itemID == GameClinicItemId.Perspective)
        {
            TallenorAudio.StopOnTarget(gameObject);
        }
        if (!CanDraged)
        {
            return;
        }

        base.OnCCDragEnd(eventData);
    }

    /// <summary>
    /// 检测数据状态，上下治疗解锁
    /// </summary>
    /// <param name="canDrag"></param>
    void UpdateDragState(bool canDrag)
    {
        // Going from locked to unlocked calls StopDrag first, so a tool held through an animation
        // is dropped.
        if (this.CanDraged == false && canDrag == true)
        {
            this.StopDrag();
        }
        this.CanDraged = canDrag;

        // Spray and cotton complete inside ClearScarAndHurtProgress, so the checks below serve
        // only the other tools.
        if (itemID == GameClinicItemId.Spray || itemID == GameClinicItemId.Cotton)
        {
            return;
        }

        if (canDrag)
        {
            // The scene sends true after a tool clip ends. So a tool with SickCount 1 completes
            // after its one hit, once that animation is over.
            if (cureSickCount == SickCount)
            {
                clinicData.SetClinicItemState(itemID, true);
                OnCompleted();
            }
            //完成检测
            if (itemID == GameClinicItemId.Perspective && clinicData.GetClinicItemState(itemID) )
            {
                OnCompleted();
            }
        }
    }


    /// <summary>
    /// UI回原位结束时回调
    /// </summary>
    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();
        showNormalState(true);
        resetAnim.Dispatch(false);
    }


    #region 自定义函数

    /// <summary>
    /// Wounds cured by this tool. It rises once per destroyed wound and is never reset.
    /// </summary>
    private int cureSickCount = 0;

    private void OnHitCurePos(ClinicSickItemView item)
    {
        if (item.itemId != itemID)
            return;
        // Spray and cotton hit on many moves while a wound fades, so only the other tools close
        // their tip here.
        if (itemID != GameClinicItemId.Spray && itemID != GameClinicItemId.Cotton)
        {
            clinicTipsSignal.Dispatch(itemID, false);
        }
        // Every hit asks the scene to play this tool's clip, including each spray or cotton move
        // over a wound. The scene restarts its coroutine each time.
        clinicPlayAnimSignal.Dispatch(itemID);

        switch (itemID)
        {
                
            case GameClinicItemId.Spray:
            case GameClinicItemId.Cotton:
                {
                    ClearScarAndHurtProgress(item);
                    break;
                }
            case GameClinicItemId.Perspective:
                {
                    break;
                }
            default:
                {
                    // The other tools cure in one hit: count it and remove the wound. Ice bag and
                    // pill also hide their copy.
                    cureSickCount++;
                    Destroy(item.gameObject);
                    if (itemID == GameClinicItemId.IceBag || itemID == GameClinicItemId.Pill)
                    {
                        m_DragTrans.gameObject.SetActive(false);
                    }
                    break;
                }
        }

        // When the copy carries an IDragItemAnim, it is played, which reactivates a copy hidden
        // just above.
        IDragItemAnim itemAnim = m_DragTrans.GetComponent<IDragItemAnim>();
        if (itemAnim != null)
        {
            //频繁点击的时候可能会关闭，故每次保证打开
            m_DragTrans.gameObject.SetActive(true);
            itemAnim.Play();
            if (itemID == GameClinicItemId.Perspective)
            {
                TallenorAudio.StopOnTarget(gameObject);
            }
        }
    }
    /// <summary>
    /// 修改透明度-淡出
    /// </summary>
    private void ClearScarAndHurtProgress(ClinicSickItemView sickItem)
    {
        // Takes the material alpha, lowers it by speed × deltaTime and clamps it to 0..1. Each
        // call is one drag move.
        Color woundColor = sickItem.woundObj.transform.GetComponent<Renderer>().material.color;
        woundColor.a -= speed * Time.deltaTime;
        woundColor.a = Mathf.Clamp(woundColor.a, 0.0f, 1.0f);
        sickItem.woundObj.GetComponent<Renderer>().material.color = woundColor;

        // Below 0.1 the wound counts as cleared: its alpha is forced to 0, a star effect is
        // spawned at its local position under the same parent, and the wound is destroyed.
        if (woundColor.a <= 0.1f)
        {
            woundColor.a = 0.0f;
            sickItem.woundObj.GetComponent<Renderer>().material.color = woundColor;
            GameObject starPar = TallenorLoad.Instantiate(starParPerfab, sickItem.transform.parent, TallenorLoad.TransStayOption.Local);
            starPar.transform.localPosition = sickItem.transform.localPosition;
            starPar.transform.localScale = Vector3.one;
            TallenorAudio.PlayOnTarget(starPar, Game.TallenorAudioID.Button_Click_03);
            Destroy(sickItem.gameObject);
            cureSickCount++;
            if (cureSickCount == 1 && sickItem.itemId == GameClinicItemId.Cotton )
            {
                m_DragTrans.GetComponentInChildren<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("cotton_swab_1");
            }
            // Reaching the count marks the tool done and ends its drag. The tool then sends true
            // on the drag signal itself, since spray and cotton never lock dragging through the
            // scene.
            if ( cureSickCount == SickCount)
            {
                clinicData.SetClinicItemState(itemID, true);
                OnCompleted();
                OnCCDragEnd(null);
                itemDragSignal.Dispatch(true);
            }
        }
    }


    //完成检测
    private void OnCompleted()
    {
        // An active completion mark doubles as the done flag, so repeat calls do nothing.
        if (completeObj.activeSelf)
            return;
        //View_CLINIC_WIN 检测所有动作是否完成
        if (clinicData.isAllComplete)
        {
            clinicPlayWinAnim.Dispatch();
        }
        // A finished pill hides its icon and refuses drags until the drag signal re-enables it.
        if (itemID == GameClinicItemId.Pill)
        {
            mainShowIcon.gameObject.SetActive(false);
            CanDraged = false;
        }
        completeObj.transform.localScale = Vector3.zero;
        completeObj.SetActive(true);
        TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_07, false);
        TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_15, false);
        LeanTween.scale(completeObj, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        // The scene checks page completion when it receives this.
        clinicItemComplete.Dispatch();
    }
    #endregion
}
