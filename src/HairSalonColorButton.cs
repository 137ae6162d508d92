/*
 * Sets up one hair-colour choice in the salon's scrolling list. InitInfo builds the dye and brush
 * icon names from texture_index, fetches the matching HairPaintingData, and passes a lock
 * description to the child GameButtonStateControl. It also routes that control's release back to
 * OnClick. On an unpurchased item a click goes to the state control's Work; on a purchased one it
 * raises onHairColorClick and then runs onWork. InitInfo must run before any click, because
 * OnClick and onWork read what it assigns.
 */
using ZenmeNia;
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonColorButton : TallenorScrollDragButton
{
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }
    public int texture_index;
    [SerializeField] Image iconImage;
    [SerializeField] Image m_ToolImage;
    [SerializeField] GameObject m_Selected;
    /// <summary>
    /// Starts as an empty delegate, so OnClick can invoke it with no subscribers and no null check.
    /// </summary>
    public Action<HairSalonColorButton> onHairColorClick = delegate { };
    HairPaintingData m_PaintData;
    public HairPaintingData PaintData { get { return m_PaintData; } }
    GameButtonStateControl m_ButtonStateControl;

    public static HairSalonColorButton Create(Transform parent)
    {
        var button = TallenorLoad.Instantiate<HairSalonColorButton>("hair_button_color", parent, TallenorLoad.TransStayOption.Non);
        return button;
    }

    TallenorLockableItemData lockData;
    public void InitInfo(HairPaintColorControl paint, int texture_index, int sort_index)
    {
        this.texture_index = texture_index;

        // D2 pads the dye icon to two digits and D3 pads the brush icon to three, so texture_index
        // 7 gives item/hair_dye_07 and item/hair_brush_007.
        var icon_name = string.Format("item/hair_dye_{0:D2}", texture_index); //颜色  
        TallenorSprite.SetSprite(iconImage, icon_name);
        var tool_icon_name = string.Format("item/hair_brush_{0:D3}", texture_index);
        TallenorSprite.SetSprite(m_ToolImage, tool_icon_name);
        iconImage.SetNativeSize();

        m_PaintData = HairColorData.Instance.GetPaintData(texture_index);
        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();


        var lockData = new TallenorLockableItemData();
        lockData.itemId = string.Format("Hair Salon_color_{0:D3}", sort_index);
        lockData.storeProductId = TallenorStoreID.AllItems;
        lockData.price = 0;
        // The lock type cycles with sort_index: remainders 1 and 2 give Non and remainder 0 gives
        // IAP, so 3, 6, 9 are IAP. A negative sort_index such as -1 has remainder -1, which also
        // falls through to IAP.
        if (sort_index % 3 == 1)
        {
            lockData.lockType = TallenorLockType.Non;
        }
        else if (sort_index % 3 == 2)
        {
            lockData.lockType = TallenorLockType.Non;
        }
        else
        {
            lockData.lockType = TallenorLockType.IAP;
        }

        lockData.flurryKey = lockData.itemId;

        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        m_ButtonStateControl.InitState(lockData, dressStateModel);
        // Because release is routed here, every press goes through OnClick's purchase check.
        m_ButtonStateControl.OnReleased = OnClick;
        this.lockData = lockData;

        name = string.Format("hair_button_color_{0:D3}", texture_index);
    }

    protected override void OnClick()
    {
        // The base click handling runs before the purchase check, so it happens for locked and
        // unlocked items alike.
        base.OnClick();
        if (!m_ButtonStateControl.IsPurchased)
        {
            m_ButtonStateControl.Work();
            return;
        }
        onHairColorClick(this);
        onWork();
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }
    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }

    /// <summary>
    /// Steps through 300, 400, 500: index 1 gives (0)%3, so 300; index 2 gives 400; index 3 gives
    /// 500; index 4 wraps back to 300.
    /// </summary>
    int GetPrice(int index)
    {
        var index_mod = (index - 1) % 3;
        if (index_mod == 0)
        {
            return 300;
        }
        else if (index_mod == 1)
        {
            return 400;
        }
        else
        {
            return 500;
        }
    }

    [Inject]
    public GameGlobalData globalData { get; set; }

    void onWork()
    {
        #region
        // Sets the shared TriggerRvBouns flag only when this item's lock type is RV.
        if (lockData.lockType == TallenorLockType.RV)
        {
            globalData.TriggerRvBouns = true;
        }
        #endregion
    }
}
