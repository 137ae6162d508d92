/*
 * Runs the makeup screen's category bar and a vertical wheel of item buttons that the player
 * scrolls by dragging or with arrow buttons. Picking a category, which Init does once
 * automatically, runs a coroutine that slides the item grid down, destroys the old entries and
 * builds new buttons plus a trailing clear button, each hooked to drag callbacks. Scrolling shifts
 * each entry's position directly: dragRolerTrans is offset and then eased back to rest in Update,
 * which copies its per-frame movement onto every entry. After each shift, entries are rescaled by
 * their distance from the centre and the arrow tints are updated.
 */
namespace Game
{
    using ZenmeNia;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TabTale;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class GameMakeupUIControl : GameView
    {
        [SerializeField]
        private TallenorScrollControl m_CatagoryScrollTransRoot;
        [SerializeField]
        private TallenorScrollControl m_ItemScrollTransRoot;
        private MakeupCategoryButton m_CurCategoryButton;
        [SerializeField]
        private MakeupNewControl m_MakeupControl;
        [SerializeField]
        private DragManager m_MakeupDragPopup;
        [SerializeField]
        private Transform m_ItemGrid;
        /// <summary>
        /// Buttons built for the current category, in creation order; InitCategoryItems clears and
        /// refills it, and ButtonList exposes it.
        /// </summary>
        private List<MakeupItemButton> m_ButtonList = new List<MakeupItemButton>();
        public GameObject scrollRect;
        private Transform itemUIParent;
        private Camera uiCamera;
        /// <summary>
        /// Vertical spacing between wheel entries in local units; it is also the distance over
        /// which an entry shrinks from full size to 0.8.
        /// </summary>
        public float itemSizeY = 60f;
        private float limitPosY;
        /// <summary>
        /// Wheel height, the entry count times itemSizeY plus one; five entries with spacing 60
        /// give 301, and CheckoutItemPos derives the bottom-arrow threshold from it.
        /// </summary>
        private float totalLengthY;
        /// <summary>
        /// Marker whose local offset from rest is the pending scroll; Update eases it back to zero
        /// and moves every entry by the same world distance it travels.
        /// </summary>
        public Transform dragRolerTrans;
        public GameObject imageBgUI;
        /// <summary>
        /// Wheel entries from top to bottom: item buttons in data order, then the clear button.
        /// Entry k, counting from 1, starts at local y itemSizeY*(2-k), so the second entry sits at
        /// the centre.
        /// </summary>
        private List<GameObject> ageGateItemList = new List<GameObject>();
        public bool isDragItems;
        /// <summary>
        /// clickToScrollItems and dragToScrollitems pick which easing Update runs; starting one
        /// mode clears the other, and a new drag clears both.
        /// </summary>
        private bool clickToScrollItems;
        public float clickScrollSpeed = 15f;
        public bool dragToScrollitems;
        private float dragEndSpeed;
        public float dragScrollSpeed = 15f;
        public GameObject scaleParent;
        private Vector3 offsetPos = new Vector3(0f, 0f, 0f);
        private Vector3 offsetPos_origin = new Vector3(0f, 0f, 0f);
        private Vector3 offsetPos_up = new Vector3(0f, 225f, 0f);
        private Vector3 offsetPos_down = new Vector3(0f, -225f, 0f);
        private Vector3 recrodPos = Vector2.zero;
        private Vector2 startDragPos = Vector3.zero;
        private float startTime;
        private float distance;
        /// <summary>
        /// True for 0.2 seconds after an arrow press; presses during that time are ignored.
        /// </summary>
        private bool isDelayBack;
        /// <summary>
        /// Multiplier from the last pointer delta to the fling offset; onEndDragEvent overwrites it
        /// with 10, or with 0 when isMouseOut is set.
        /// </summary>
        public float dragFactor = 10f;
        public bool isMouseOut;
        /// <summary>
        /// isUpPresent makes onClickArrawButton refuse presses with pIsUp false, and isDownPresent
        /// refuses pIsUp true; each also greys its arrow.
        /// </summary>
        private bool isUpPresent;
        private bool isDownPresent;
        public Image UpArrow;
        public Image DownArrow;
        /// <summary>
        /// Entry that CheckoutMusic last treated as centred, so its sound plays once per arrival
        /// rather than every frame.
        /// </summary>
        private GameObject m_TempCurItem;

        [Inject]
        public ITallenorMakeupData MakeupData { get; set; }

        [Inject]
        public MakeupCategoryClickSignal categoryClickSignal { get; set; }

        public List<MakeupItemButton> ButtonList
        {
            get
            {
                return m_ButtonList;
            }
        }

        /// <summary>
        /// Routes category clicks, including the one InitCategory dispatches itself, to
        /// OnCategoryClick.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            categoryClickSignal.AddListener(OnCategoryClick);
        }

        protected override void RemoveListeners()
        {
            categoryClickSignal.RemoveListener(OnCategoryClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// Only the entry whose name contains _001 drives the arrows. Below local y itemSizeY+10
        /// (70 with spacing 60) it sets isUpPresent, and above totalLengthY-(2*itemSizeY+10) it
        /// sets isDownPresent. Such an entry placed first starts at y 60, so a downward press is
        /// refused at once. Every entry is then rescaled.
        /// </summary>
        private void CheckoutItemPos(GameObject pItem)
        {
            if (pItem.transform.name.Contains("_001"))
            {
                if (pItem.transform.localPosition.y < (itemSizeY + 10f))
                {
                    isUpPresent = true;
                    UpArrow.color = Color.gray;
                }
                else
                {
                    isUpPresent = false;
                    UpArrow.color = Color.white;
                }
                if (pItem.transform.localPosition.y > (totalLengthY - ((itemSizeY * 2f) + 10f)))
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

        /// <summary>
        /// On first use it picks the entry nearest local y 0 as current without playing anything.
        /// Afterwards it plays the sound on an entry that comes within itemSizeY*0.2 (12 with
        /// spacing 60) of the centre and differs from the current one.
        /// </summary>
        private void CheckoutMusic(GameObject pItem)
        {
            float distance;
            if (m_TempCurItem == null)
            {
                distance = int.MaxValue;
                foreach (GameObject item in ageGateItemList)
                {
                    float itemDistance = Mathf.Abs(item.transform.localPosition.y);
                    if (itemDistance < distance)
                    {
                        distance = itemDistance;
                        m_TempCurItem = item;
                    }
                }
            }
            distance = Mathf.Abs(pItem.transform.localPosition.y);
            if ((distance < (itemSizeY * 0.2f)) && (pItem != m_TempCurItem))
            {
                m_TempCurItem = pItem;
                TallenorAudio.PlayOnTarget(m_TempCurItem, "sound_effect/spa_11_cucumber_", false);
            }
        }

        private void CkeckPoles()
        {
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            // itemUIParent is read from scrollRect here, so scrollRect must be assigned before
            // registration.
            itemUIParent = scrollRect.transform;
        }

        protected override void OnUnRegister()
        {
            scrollRect = null;
            // Undoes the three AddListener calls that InitAgeItems made on each entry, so every
            // entry must still carry its DragItem component.
            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                ageGateItemList[i].GetComponent<DragItem>().onBeginDragSignal.RemoveListener(onBeginDragEvent);
                ageGateItemList[i].GetComponent<DragItem>().onDragSignal.RemoveListener(onDragEvent);
                ageGateItemList[i].GetComponent<DragItem>().onEndDragSignal.RemoveListener(onEndDragEvent);
            }
            base.OnUnRegister();
        }

        public void Init()
        {
            InitCategory();
        }

        /// <summary>
        /// Appends the entry and places it one spacing below the previous one: the first at
        /// y=itemSizeY, the second at 0, the third at -itemSizeY. The button needs a DragItem
        /// component, whose three signals are hooked here.
        /// </summary>
        private void InitAgeItems(Transform button)
        {
            ageGateItemList.Add(button.gameObject);
            button.transform.localPosition = (Vector3.up * itemSizeY) * (2 - ageGateItemList.Count);
            CheckoutItemPos(button.gameObject);
            button.GetComponent<DragItem>().onBeginDragSignal.AddListener(onBeginDragEvent);
            button.GetComponent<DragItem>().onDragSignal.AddListener(onDragEvent);
            button.GetComponent<DragItem>().onEndDragSignal.AddListener(onEndDragEvent);
            limitPosY = ((ageGateItemList.Count + 2) * itemSizeY) * 0.5f;
            totalLengthY = (ageGateItemList.Count * itemSizeY) + 1f;
            // Puts the marker back at rest and reevaluates every entry, because totalLengthY has
            // just grown and the arrow thresholds move with it.
            dragRolerTrans.localPosition = Vector3.zero;
            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                CheckoutItemPos(ageGateItemList[i]);
            }
        }

        private void InitCategory()
        {
            MakeupCategoryButton pButton = null;
            List<TallenorMakeupCategoryData> categoryList = MakeupData.GetCategoryList();
            for (int i = 0; i < categoryList.Count; i++)
            {
                TallenorMakeupCategoryData data2 = categoryList[i];
                // Eyebrow and Eyecolor get no button; the first button created becomes the default
                // category.
                if ((data2.Category != TallenorMakeupCategory.Eyebrow) && (data2.Category != TallenorMakeupCategory.Eyecolor))
                {
                    MakeupCategoryButton button2 = MakeupCategoryButton.Create(categoryList[i], m_CatagoryScrollTransRoot.GridGroup.transform);
                    if (pButton == null)
                    {
                        pButton = button2;
                    }
                    // Lipgloss, Eyelash, Cheek and Painting buttons start locked.
                    bool isLock = ((data2.Category == TallenorMakeupCategory.Lipgloss) || (data2.Category == TallenorMakeupCategory.Eyelash)) || ((data2.Category == TallenorMakeupCategory.Cheek) || (data2.Category == TallenorMakeupCategory.Painting));
                    button2.InitLockState(isLock);
                }
            }
            m_CatagoryScrollTransRoot.InitSize();
            if (pButton != null)
            {
                // The default goes through the signal, so it reaches OnCategoryClick by the
                // listener added in AddListeners, as well as any other listener. With no buttons,
                // nothing is dispatched.
                categoryClickSignal.Dispatch(pButton);
            }
        }

        /// <summary>
        /// Old entries are destroyed and the list emptied before new ones are added, because
        /// InitAgeItems places each entry from the list count. Object.Destroy removes them only at
        /// the end of the frame, so clearing the list is what keeps them out of further scrolling.
        /// </summary>
        private void InitCategoryItems(TallenorMakeupCategory category)
        {
            m_ItemScrollTransRoot.GridGroup.SetInfo(GameMakeupData.GetGridInfo(category));
            List<TallenorMakeupItemData> itemList = MakeupData.GetItemList(category);
            string itemPrefabsPath = MakeupData.GetCategoryData(category).m_ItemPrefabsPath;
            int textureIndex = MakeupRoleData.Instance.GetTextureIndex(category);
            m_ButtonList.Clear();
            foreach (GameObject item in ageGateItemList)
            {
                UnityEngine.Object.Destroy(item);
            }
            ageGateItemList.Clear();
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    TallenorMakeupItemData data = itemList[i];
                    MakeupItemButton button = MakeupItemButton.Create(itemPrefabsPath, m_ItemScrollTransRoot.transform);
                    button.InitInfo(data);
                    m_ButtonList.Add(button);
                    InitAgeItems(button.transform);
                    // The button matching the role's stored texture index is shown selected, and
                    // every other button is unselected.
                    if (data.m_Index == textureIndex)
                    {
                        m_MakeupControl.SetSelectButton(button);
                        continue;
                    }
                    button.SetUnselected();
                }
            }
            // The clear button is always added last, so even a null item list yields a one-entry
            // wheel.
            MakeupClearButton clearButton = MakeupClearButton.CreateClearButton(m_ItemScrollTransRoot.transform);
            clearButton.SetData(category);
            InitAgeItems(clearButton.transform);
            m_ItemScrollTransRoot.InitSize();
            m_ItemScrollTransRoot.SetGridEnable(true);
        }

        private void Update()
        {
            if (clickToScrollItems)
            {
                Vector3 preRolerPos = dragRolerTrans.position;
                // Exponential ease: each frame covers deltaTime*clickScrollSpeed of the remaining
                // gap, so at 60 fps and speed 15 it closes a quarter of it. Below 0.05 it snaps to
                // zero and the mode ends.
                dragRolerTrans.localPosition = Vector3.Lerp(dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * clickScrollSpeed);
                if (Mathf.Abs(dragRolerTrans.localPosition.y) < 0.05f)
                {
                    dragRolerTrans.localPosition = Vector3.zero;
                    clickToScrollItems = false;
                }
                // Entries move by the marker's world movement this frame, so over the whole ease
                // they shift by exactly the offset the marker started with.
                float distance = dragRolerTrans.position.y - preRolerPos.y;
                for (int j = 0; j < ageGateItemList.Count; j++)
                {
                    ageGateItemList[j].transform.position += Vector3.up * distance;
                    CheckoutItemPos(ageGateItemList[j]);
                }
            }
            if (dragToScrollitems)
            {
                Vector3 preRolerPos = dragRolerTrans.position;
                dragRolerTrans.localPosition = Vector3.Lerp(dragRolerTrans.localPosition, Vector3.zero + offsetPos, Time.deltaTime * dragScrollSpeed);
                if (Mathf.Abs(dragRolerTrans.localPosition.y) < 0.5f)
                {
                    dragRolerTrans.localPosition = Vector3.zero + offsetPos;
                    dragToScrollitems = false;
                }
                float distance = dragRolerTrans.position.y - preRolerPos.y;
                for (int i = 0; i < ageGateItemList.Count; i++)
                {
                    ageGateItemList[i].transform.position += Vector3.up * distance;
                    CheckoutItemPos(ageGateItemList[i]);
                }
            }
            // B sets isMouseOut and N clears it; while it is set, the next drag release stops
            // without a fling.
            if (Input.GetKeyDown(KeyCode.B))
            {
                isMouseOut = true;
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                isMouseOut = false;
            }
            CkeckPoles();
        }

        private void AppearView()
        {
            // Drops scaleParent to local y -768 over 0.3 s, then returns it to 0 over another 0.3
            // s.
            LeanTween.moveLocalY(scaleParent, -768f, 0.3f).setOnComplete(() =>
            {
                LeanTween.moveLocalY(scaleParent, 0f, 0.3f);
            });
        }

        protected override void Start()
        {
            base.Start();
            // This camera converts pointer screen positions to world space in onDragEvent.
            uiCamera = imageBgUI.GetComponent<Image>().canvas.worldCamera;
        }

        public void onClickArrawButton(bool pIsUp)
        {
            if (isDelayBack)
            {
                return;
            }
            // The cooldown starts before the arrow checks, so even a refused press blocks further
            // presses for 0.2 s.
            StartCoroutine(DelayBack());
            Debug.LogError("新按钮");
            if (!pIsUp && isUpPresent)
            {
                return;
            }
            if (pIsUp && isDownPresent)
            {
                return;
            }
            // Up puts the marker one spacing below rest, and easing it back raises every entry by
            // one spacing; down mirrors this.
            Vector3 distance = pIsUp ? (Vector3.down * itemSizeY) : (Vector3.up * itemSizeY);
            dragRolerTrans.localPosition += distance;
            dragToScrollitems = false;
            clickToScrollItems = true;
        }

        private void onEndDragEvent(PointerEventData eventData)
        {
            if (isMouseOut)
            {
                dragFactor = 0f;
                isMouseOut = false;
            }
            else
            {
                dragFactor = 10f;
            }
            // Fling: the last frame's delta.y times dragFactor gives the marker's offset, so a
            // delta of 3 at factor 10 puts it at local y -30.
            dragEndSpeed = eventData.delta.y * dragFactor;
            Vector3 distance = Vector3.down * dragEndSpeed;
            dragRolerTrans.localPosition = distance;
            float minDistance = float.MaxValue;
            Transform next = null;
            // The marker then snaps onto the entry nearest it in world y; easing it back to rest
            // carries that entry to the centre.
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
            // Entries are ordered top to bottom, so clamping between index 1 and Count-2 keeps the
            // first and last entries out of the centre. A lone clear button is not clamped.
            if (ageGateItemList.Count > 1 && dragRolerTrans.position.y > ageGateItemList[1].transform.position.y)
            {
                dragRolerTrans.position = ageGateItemList[1].transform.position;
            }
            if (ageGateItemList.Count > 1 && dragRolerTrans.position.y < ageGateItemList[ageGateItemList.Count - 2].transform.position.y)
            {
                dragRolerTrans.position = ageGateItemList[ageGateItemList.Count - 2].transform.position;
            }
            dragToScrollitems = true;
        }

        private void onBeginDragEvent(PointerEventData eventData)
        {
            // Cancels any running ease and records where the pointer went down; recrodPos then
            // tracks the last handled drag position.
            dragToScrollitems = false;
            clickToScrollItems = false;
            recrodPos = eventData.position;
            startDragPos = eventData.position;
            startTime = Time.time;
        }

        private void onDragEvent(PointerEventData eventData)
        {
            // While isDragItems is set, dragging does not scroll the wheel.
            if (!isDragItems)
            {
                // Both points go through the UI camera so entries follow the pointer in world
                // units. recrodPos is updated after the move, so each call applies only the
                // movement since the previous one.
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

        private IEnumerator DelayBack()
        {
            isDelayBack = true;
            yield return new WaitForSeconds(0.2f);
            isDelayBack = false;
        }

        private void OnCategoryClick(MakeupCategoryButton pButton)
        {
            Debug.LogError("------>Category按钮触发");
            // Repeated clicks on the current category are ignored; a new one starts the list
            // rebuild and hands its data to the makeup control.
            if (m_CurCategoryButton != pButton)
            {
                m_CurCategoryButton = pButton;
                StartCoroutine(UpdateItemList(pButton.CategoryData));
                m_MakeupControl.SetCategoryData(pButton.CategoryData);
            }
        }

        private void SetItemScaleAndColor(GameObject pItem)
        {
            Vector3 originScale = Vector3.one * 1f;
            Vector3 targetScale = Vector3.one * 0.8f;
            // Scale falls linearly from 1 at local y 0 to 0.8 at a distance of itemSizeY or more,
            // so y=30 with spacing 60 gives 0.9.
            float lerp = Mathf.Clamp(Mathf.Abs(pItem.transform.localPosition.y) / itemSizeY, 0f, 1f);
            Vector3 itemScale = originScale - ((originScale - targetScale) * lerp);
            pItem.transform.localScale = itemScale;
            // 0.95 or more means within a quarter spacing of the centre; moving the entry last
            // among its siblings draws it above the others.
            if (itemScale.x >= 0.95f)
            {
                pItem.transform.SetAsLastSibling();
            }
        }

        private IEnumerator UpdateItemList(TallenorMakeupCategoryData data)
        {
            AppearView();
            // Touch input and the scroll rect stay off for the whole rebuild. The grid slides down
            // for 0.3 s before the old content is cleared, and each end-of-frame wait separates
            // clearing, building and re-enabling scrolling.
            TallenorMainController.Instance.TouchEnable = false;
            m_ItemScrollTransRoot.ScrollRect.enabled = false;
            CCAction.MoveLocalY(m_ItemScrollTransRoot.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            m_ItemScrollTransRoot.Clear();
            yield return new WaitForEndOfFrame();
            InitCategoryItems(data.Category);
            yield return new WaitForEndOfFrame();
            m_ItemScrollTransRoot.ScrollRect.enabled = true;
            yield return new WaitForSeconds(0.1f);
            // A disabled GridLayoutGroup no longer sets its children's positions, so position
            // changes to the grid's children persist from here on.
            m_ItemGrid.GetComponent<GridLayoutGroup>().enabled = false;
            // Touch comes back last, after a 0.1 s settle.
            TallenorMainController.Instance.TouchEnable = true;
        }
    }
}
