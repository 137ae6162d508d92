/*
 * Category button for the shaping screen. Create loads the category prefab under a parent and
 * fills it from a ShapingCategoryData. Every button listens to one shared click signal, and a
 * click dispatches the clicked button. Each listener then selects itself only when its category
 * matches, showing the selected icon and focus background, so choosing one category deselects the
 * others. A selected button ignores clicks and reports touch disabled, as does one that is being
 * dragged.
 */
using Game;
using TabTale;
using UnityEngine.UI;
using UnityEngine;

namespace ZenmeNia
{
    public class ShapingCategoryButton : TallenorScrollDragButton
    {
        private const string DefaultShapingCategoryPath = "Prefabs/Shaping_Category";

        private ShapingCategoryData m_CategoryData;

        private bool m_IsSelect = false;

        [SerializeField]
        private Image m_CategoryIcon;

        [SerializeField]
        private Image m_CategoryBG;



        [Inject]
        public ShapingCategoryClickSignal shapingCategoryBtnClick { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            // Pairs with RemoveListeners, which detaches from the shared signal.
            shapingCategoryBtnClick.AddListener(OnShapingCategoryBtnClick);
        }

        protected override void RemoveListeners()
        {
            shapingCategoryBtnClick.RemoveListener(OnShapingCategoryBtnClick);
            base.RemoveListeners();
        }

        public static ShapingCategoryButton Create(ShapingCategoryData data, Transform parent)
        {
            ShapingCategoryButton button = TallenorLoad.Instantiate<ShapingCategoryButton>(DefaultShapingCategoryPath, parent, TallenorLoad.TransStayOption.Non);
            button.InitInfo(data);
            return button;
        }

        private void InitInfo(ShapingCategoryData data)
        {
            m_CategoryData = data;
            // The GameObject is renamed to the category name, e.g. Eyebrow.
            name = m_CategoryData.Category.ToString();
            TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath, true);
            ChangeStatus();
        }



        public ShapingCategoryData CategoryData
        {
            get { return m_CategoryData; }
        }

        private void OnShapingCategoryBtnClick(ShapingCategoryButton pBtn)
        {
            // Matching is by category, not by button instance.
            if (pBtn.CategoryData.Category == CategoryData.Category)
            {
                m_IsSelect = true;
            }
            else
            {
                m_IsSelect = false;
            }
            ChangeStatus();
        }

        private void ChangeStatus()
        {
            if (m_IsSelect)
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconSelectedPath, true);
                TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_item_focus", true);
            }
            else
            {
                TallenorSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath, true);
                TallenorSprite.SetSprite(m_CategoryBG, "Category/btn_item_normal", true);
            }
        }

        protected override bool IsTouchEnabled
        {
            get
            {


                // Reads as (m_InDrag || m_IsSelect) ? false : base.IsTouchEnabled.
                return m_InDrag || m_IsSelect ? false : base.IsTouchEnabled;
            }
        }

        protected override void OnClick()
        {
            if (m_IsSelect)
            {
                return;
            }
            shapingCategoryBtnClick.Dispatch(this);

        }


        public void ClearButtonState()
        {
            // Hides only the first active GameButtonStateControl found on this object or its
            // children; if none is found, nothing happens.
            GameButtonStateControl pComponent = GetComponentInChildren<GameButtonStateControl>();
            if (pComponent != null)
            {
                pComponent.gameObject.SetActive(false);
            }
        }

    }
}
