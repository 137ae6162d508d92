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

    /// <summary>
    /// Makeup screen view. Items of the chosen category form a vertical wheel: each item's
    /// localPosition.y is its offset from the centre slot. dragRolerTrans is a helper, and its ease
    /// back to rest drives the snap animations.
    /// </summary>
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
        private List<MakeupItemButton> m_ButtonList = new List<MakeupItemButton>();
        public GameObject scrollRect;
        private Transform itemUIParent;
        private Camera uiCamera;
        public float itemSizeY = 60f;
        private float limitPosY;
        private float totalLengthY;
        public Transform dragRolerTrans;
        public GameObject imageBgUI;
        private List<GameObject> ageGateItemList = new List<GameObject>();
        public bool isDragItems;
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
        private bool isDelayBack;
        public float dragFactor = 10f;
        public bool isMouseOut;
        private bool isUpPresent;
        private bool isDownPresent;
        public Image UpArrow;
        public Image DownArrow;
        private GameObject m_TempCurItem;

        [Inject]
        public ITallenorMakeupData MakeupData { get; set; }

        [Inject]
        public MakeupCategoryClickSignal categoryClickSignal { get; set; }

        public List<MakeupItemButton> ButtonList
        {
            get
            {
                return this.m_ButtonList;
            }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            this.categoryClickSignal.AddListener(new Action<MakeupCategoryButton>(this.OnCategoryClick));
        }

        protected override void RemoveListeners()
        {
            this.categoryClickSignal.RemoveListener(new Action<MakeupCategoryButton>(this.OnCategoryClick));
            base.RemoveListeners();
        }

        /// <summary>
        /// Only the item whose name contains "_001" sets the arrow state. With itemSizeY 60 the up
        /// limit is y &lt; 70. With five entries totalLengthY is 301, so the down limit is y &gt;
        /// 171. isUpPresent blocks the down-arrow press and isDownPresent blocks the up-arrow
        /// press.
        /// </summary>
        private void CheckoutItemPos(GameObject pItem)
        {
            if (pItem.transform.name.Contains("_001"))
            {
                if (pItem.transform.localPosition.y < (this.itemSizeY + 10f))
                {
                    this.isUpPresent = true;
                    this.UpArrow.color = Color.gray;
                }
                else
                {
                    this.isUpPresent = false;
                    this.UpArrow.color = Color.white;
                }
                if (pItem.transform.localPosition.y > (this.totalLengthY - ((this.itemSizeY * 2f) + 10f)))
                {
                    this.isDownPresent = true;
                    this.DownArrow.color = Color.gray;
                }
                else
                {
                    this.isDownPresent = false;
                    this.DownArrow.color = Color.white;
                }
            }
            this.SetItemScaleAndColor(pItem);
        }

        /// <summary>
        /// On the first call the entry nearest the centre becomes current without a sound. After
        /// that, a sound plays once each time a different entry comes within 20% of itemSizeY of
        /// the centre (12 units at 60).
        /// </summary>
        private void CheckoutMusic(GameObject pItem)
        {
            float distance;
            if (this.m_TempCurItem == null)
            {
                distance = int.MaxValue;
                foreach (GameObject item in this.ageGateItemList)
                {
                    float itemDistance = Mathf.Abs(item.transform.localPosition.y);
                    if (itemDistance < distance)
                    {
                        distance = itemDistance;
                        this.m_TempCurItem = item;
                    }
                }
            }
            distance = Mathf.Abs(pItem.transform.localPosition.y);
            if ((distance < (this.itemSizeY * 0.2f)) && (pItem != this.m_TempCurItem))
            {
                this.m_TempCurItem = pItem;
                TallenorAudio.PlayOnTarget(this.m_TempCurItem, "sound_effect/spa_11_cucumber_", false);
            }
        }

        private void CkeckPoles()
        {
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            this.itemUIParent = this.scrollRect.transform;
        }

        /// <summary>
        /// Delegates built from the same instance method compare equal, so these removals undo the
        /// AddListener calls made in InitAgeItems.
        /// </summary>
        protected override void OnUnRegister()
        {
            this.scrollRect = null;
            for (int i = 0; i < this.ageGateItemList.Count; i++)
            {
                this.ageGateItemList[i].GetComponent<DragItem>().onBeginDragSignal.RemoveListener(new Action<PointerEventData>(this.onBeginDragEvent));
                this.ageGateItemList[i].GetComponent<DragItem>().onDragSignal.RemoveListener(new Action<PointerEventData>(this.onDragEvent));
                this.ageGateItemList[i].GetComponent<DragItem>().onEndDragSignal.RemoveListener(new Action<PointerEventData>(this.onEndDragEvent));
            }
            base.OnUnRegister();
        }

        public void Init()
        {
            this.InitCategory();
        }

        /// <summary>
        /// The Nth entry added is placed at itemSizeY * (2 - N). With itemSizeY 60 the first sits
        /// at +60, the second at 0 (centre) and the third at -60. Four entries give limitPosY 180
        /// and totalLengthY 241. Every entry is rechecked because totalLengthY grows with each
        /// addition and moves the down-arrow limit.
        /// </summary>
        private void InitAgeItems(Transform button)
        {
            this.ageGateItemList.Add(button.gameObject);
            button.transform.localPosition = (Vector3.up * this.itemSizeY) * (2 - this.ageGateItemList.Count);
            this.CheckoutItemPos(button.gameObject);
            button.GetComponent<DragItem>().onBeginDragSignal.AddListener(new Action<PointerEventData>(this.onBeginDragEvent));
            button.GetComponent<DragItem>().onDragSignal.AddListener(new Action<PointerEventData>(this.onDragEvent));
            button.GetComponent<DragItem>().onEndDragSignal.AddListener(new Action<PointerEventData>(this.onEndDragEvent));
            this.limitPosY = ((this.ageGateItemList.Count + 2) * this.itemSizeY) * 0.5f;
            this.totalLengthY = (this.ageGateItemList.Count * this.itemSizeY) + 1f;
            this.dragRolerTrans.localPosition = Vector3.zero;
            for (int i = 0; i < this.ageGateItemList.Count; i++)
            {
                this.CheckoutItemPos(this.ageGateItemList[i]);
            }
        }

        /// <summary>
        /// Eyebrow and Eyecolor get no button here. The first button created is dispatched as a
        /// click so its items load. With no buttons, nothing is dispatched.
        /// </summary>
        private void InitCategory()
        {
            MakeupCategoryButton pButton = null;
            List<TallenorMakeupCategoryData> categoryList = this.MakeupData.GetCategoryList();
            for (int i = 0; i < categoryList.Count; i++)
            {
                TallenorMakeupCategoryData data2 = categoryList[i];
                if ((data2.Category != TallenorMakeupCategory.Eyebrow) && (data2.Category != TallenorMakeupCategory.Eyecolor))
                {
                    MakeupCategoryButton button2 = MakeupCategoryButton.Create(categoryList[i], this.m_CatagoryScrollTransRoot.GridGroup.transform);
                    if (pButton == null)
                    {
                        pButton = button2;
                    }
                    bool isLock = ((data2.Category == TallenorMakeupCategory.Lipgloss) || (data2.Category == TallenorMakeupCategory.Eyelash)) || ((data2.Category == TallenorMakeupCategory.Cheek) || (data2.Category == TallenorMakeupCategory.Painting));
                    button2.InitLockState(isLock);
                }
            }
            this.m_CatagoryScrollTransRoot.InitSize();
            if (pButton != null)
            {
                this.categoryClickSignal.Dispatch(pButton);
            }
        }

        /// <summary>
        /// Rebuilds the wheel. Old entries are destroyed and one button is added per item. The
        /// clear button always comes last, even when the item list is null. The button whose index
        /// matches the role's current texture index starts selected.
        /// </summary>
        private void InitCategoryItems(TallenorMakeupCategory category)
        {
            this.m_ItemScrollTransRoot.GridGroup.SetInfo(GameMakeupData.GetGridInfo(category));
            List<TallenorMakeupItemData> itemList = this.MakeupData.GetItemList(category);
            string itemPrefabsPath = this.MakeupData.GetCategoryData(category).m_ItemPrefabsPath;
            int textureIndex = MakeupRoleData.Instance.GetTextureIndex(category);
            this.m_ButtonList.Clear();
            foreach (GameObject item in this.ageGateItemList)
            {
                UnityEngine.Object.Destroy(item);
            }
            this.ageGateItemList.Clear();
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    TallenorMakeupItemData data = itemList[i];
                    MakeupItemButton button = MakeupItemButton.Create(itemPrefabsPath, this.m_ItemScrollTransRoot.transform);
                    button.InitInfo(data);
                    this.m_ButtonList.Add(button);
                    this.InitAgeItems(button.transform);
                    if (data.m_Index == textureIndex)
                    {
                        this.m_MakeupControl.SetSelectButton(button);
                        continue;
                    }
                    button.SetUnselected();
                }
            }
            MakeupClearButton clearButton = MakeupClearButton.CreateClearButton(this.m_ItemScrollTransRoot.transform);
            clearButton.SetData(category);
            this.InitAgeItems(clearButton.transform);
            this.m_ItemScrollTransRoot.InitSize();
            this.m_ItemScrollTransRoot.SetGridEnable(true);
        }

        private void Update()
        {
            // The helper eases back to zero and each entry moves by the same world-space step.
            // Over the whole ease the entries therefore travel exactly the offset an arrow press
            // gave the helper.
            if (this.clickToScrollItems)
            {
                Vector3 preRolerPos = this.dragRolerTrans.position;
                this.dragRolerTrans.localPosition = Vector3.Lerp(this.dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * this.clickScrollSpeed);
                if (Mathf.Abs(this.dragRolerTrans.localPosition.y) < 0.05f)
                {
                    this.dragRolerTrans.localPosition = Vector3.zero;
                    this.clickToScrollItems = false;
                }
                float distance = this.dragRolerTrans.position.y - preRolerPos.y;
                for (int j = 0; j < this.ageGateItemList.Count; j++)
                {
                    this.ageGateItemList[j].transform.position += Vector3.up * distance;
                    this.CheckoutItemPos(this.ageGateItemList[j]);
                }
            }
            // Same easing after a drag, towards offsetPos, with a looser 0.5 snap.
            if (this.dragToScrollitems)
            {
                Vector3 preRolerPos = this.dragRolerTrans.position;
                this.dragRolerTrans.localPosition = Vector3.Lerp(this.dragRolerTrans.localPosition, Vector3.zero + this.offsetPos, Time.deltaTime * this.dragScrollSpeed);
                if (Mathf.Abs(this.dragRolerTrans.localPosition.y) < 0.5f)
                {
                    this.dragRolerTrans.localPosition = Vector3.zero + this.offsetPos;
                    this.dragToScrollitems = false;
                }
                float distance = this.dragRolerTrans.position.y - preRolerPos.y;
                for (int i = 0; i < this.ageGateItemList.Count; i++)
                {
                    this.ageGateItemList[i].transform.position += Vector3.up * distance;
                    this.CheckoutItemPos(this.ageGateItemList[i]);
                }
            }
            // B and N set and clear isMouseOut, which zeroes the next drag's fling.
            if (Input.GetKeyDown(KeyCode.B))
            {
                this.isMouseOut = true;
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                this.isMouseOut = false;
            }
            this.CkeckPoles();
        }

        private void AppearView()
        {
            // Slides scaleParent down to -768 in 0.3 s, then back to 0 in another 0.3 s.
            LeanTween.moveLocalY(this.scaleParent, -768f, 0.3f).setOnComplete(new Action(() =>
            {
                LeanTween.moveLocalY(this.scaleParent, 0f, 0.3f);
            }));
        }

        protected override void Start()
        {
            base.Start();
            // Drag positions are converted with this camera, so drags must not arrive before Start
            // has run.
            this.uiCamera = this.imageBgUI.GetComponent<Image>().canvas.worldCamera;
        }

        public void onClickArrawButton(bool pIsUp)
        {
            if (this.isDelayBack)
            {
                return;
            }
            // The 0.2 s cooldown starts before the limit checks, so even a blocked press locks out
            // presses for 0.2 s.
            base.StartCoroutine(this.DelayBack());
            Debug.LogError("新按钮");
            if (!pIsUp && this.isUpPresent)
            {
                return;
            }
            if (pIsUp && this.isDownPresent)
            {
                return;
            }
            // Up moves the helper down one item. The ease in Update then carries every entry up
            // one item.
            Vector3 distance = pIsUp ? (Vector3.down * this.itemSizeY) : (Vector3.up * this.itemSizeY);
            this.dragRolerTrans.localPosition += distance;
            // Cleared so the drag ease and the click ease never run in the same frame.
            this.dragToScrollitems = false;
            this.clickToScrollItems = true;
        }

        private void onEndDragEvent(PointerEventData eventData)
        {
            // isMouseOut affects only one drag end. Otherwise dragFactor is reset to 10,
            // overwriting any inspector value.
            if (this.isMouseOut)
            {
                this.dragFactor = 0f;
                this.isMouseOut = false;
            }
            else
            {
                this.dragFactor = 10f;
            }
            // The last pointer delta sets the fling: a delta.y of 3 puts the helper at local y
            // -30.
            this.dragEndSpeed = eventData.delta.y * this.dragFactor;
            Vector3 distance = Vector3.down * this.dragEndSpeed;
            this.dragRolerTrans.localPosition = distance;
            float minDistance = float.MaxValue;
            Transform next = null;
            // The helper jumps to the entry nearest the fling point, so the following ease brings
            // that entry to the helper's rest position.
            for (int i = 0; i < this.ageGateItemList.Count; i++)
            {
                float disV = Mathf.Abs(this.ageGateItemList[i].transform.position.y - this.dragRolerTrans.position.y);
                if (disV < minDistance)
                {
                    minDistance = disV;
                    next = this.ageGateItemList[i].transform;
                }
            }
            this.dragRolerTrans.position = next.position;
            // Entries are ordered top to bottom, so clamping between index 1 and Count-2 keeps the
            // first and last entries out of the centre. A lone clear button is not clamped.
            if (this.ageGateItemList.Count > 1 && this.dragRolerTrans.position.y > this.ageGateItemList[1].transform.position.y)
            {
                this.dragRolerTrans.position = this.ageGateItemList[1].transform.position;
            }
            if (this.ageGateItemList.Count > 1 && this.dragRolerTrans.position.y < this.ageGateItemList[this.ageGateItemList.Count - 2].transform.position.y)
            {
                this.dragRolerTrans.position = this.ageGateItemList[this.ageGateItemList.Count - 2].transform.position;
            }
            this.dragToScrollitems = true;
        }

        private void onBeginDragEvent(PointerEventData eventData)
        {
            this.dragToScrollitems = false;
            this.clickToScrollItems = false;
            this.recrodPos = eventData.position;
            this.startDragPos = eventData.position;
            this.startTime = Time.time;
        }

        private void onDragEvent(PointerEventData eventData)
        {
            // Moves all entries by the vertical world distance since the previous pointer
            // position. Advancing recrodPos keeps each step incremental.
            if (!this.isDragItems)
            {
                Vector3 preScreenPoint = this.uiCamera.ScreenToWorldPoint(this.recrodPos);
                Vector3 currentScreenPoint = this.uiCamera.ScreenToWorldPoint(eventData.position);
                Vector3 distance = Vector3.up * (currentScreenPoint.y - preScreenPoint.y);
                for (int i = 0; i < this.ageGateItemList.Count; i++)
                {
                    this.ageGateItemList[i].transform.position += distance;
                    this.CheckoutItemPos(this.ageGateItemList[i]);
                    this.SetItemScaleAndColor(this.ageGateItemList[i]);
                }
                this.recrodPos = eventData.position;
            }
        }

        private IEnumerator DelayBack()
        {
            this.isDelayBack = true;
            yield return new WaitForSeconds(0.2f);
            this.isDelayBack = false;
        }

        private void OnCategoryClick(MakeupCategoryButton pButton)
        {
            Debug.LogError("------>Category按钮触发");
            // Clicking the category already shown does nothing.
            if (this.m_CurCategoryButton != pButton)
            {
                this.m_CurCategoryButton = pButton;
                base.StartCoroutine(this.UpdateItemList(pButton.CategoryData));
                this.m_MakeupControl.SetCategoryData(pButton.CategoryData);
            }
        }

        /// <summary>
        /// Scale goes from 1 at the centre to 0.8 at one itemSizeY away, clamped beyond that. For
        /// example, y 30 with itemSizeY 60 gives 0.9. At 0.95 or more (within 15 units), the entry
        /// is drawn last so it overlaps its neighbours.
        /// </summary>
        private void SetItemScaleAndColor(GameObject pItem)
        {
            Vector3 originScale = Vector3.one * 1f;
            Vector3 targetScale = Vector3.one * 0.8f;
            float lerp = Mathf.Clamp(Mathf.Abs(pItem.transform.localPosition.y) / this.itemSizeY, 0f, 1f);
            Vector3 itemScale = originScale - ((originScale - targetScale) * lerp);
            pItem.transform.localScale = itemScale;
            if (itemScale.x >= 0.95f)
            {
                pItem.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Touch and scrolling stay off for the whole swap and come back only if the coroutine runs
        /// to its end.
        /// </summary>
        private IEnumerator UpdateItemList(TallenorMakeupCategoryData data)
        {
            this.AppearView();
            TallenorMainController.Instance.TouchEnable = false;
            this.m_ItemScrollTransRoot.ScrollRect.enabled = false;
            // The 0.3 s wait matches the slide, so the grid is cleared only after it has moved
            // out.
            CCAction.MoveLocalY(this.m_ItemScrollTransRoot.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            this.m_ItemScrollTransRoot.Clear();
            yield return new WaitForEndOfFrame();
            this.InitCategoryItems(data.Category);
            yield return new WaitForEndOfFrame();
            this.m_ItemScrollTransRoot.ScrollRect.enabled = true;
            yield return new WaitForSeconds(0.1f);
            // Disabling the GridLayoutGroup stops it from repositioning its children afterwards.
            this.m_ItemGrid.GetComponent<GridLayoutGroup>().enabled = false;
            TallenorMainController.Instance.TouchEnable = true;
        }
    }
}
