/*
 * Builds one automatic-dye colour button from its prefab and fills it in through InitInfo: the
 * icon, the colour's paint data and a lock record that a GameButtonStateControl child checks
 * against the dress state. InitInfo must run before any click, because OnClick reads the state
 * control it stores. Clicks are passed to onHairColorClick only once the colour is purchased.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// A colour of the automatic dye: the whole hair in it at once. It shares the lock of the hand
/// dye's colour at the same list position.
/// </summary>
public class HairSalonColorAutoButton : TallenorScrollDragButton
{
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }
    public int texture_index;
    [SerializeField] Image iconImage;
    [SerializeField] GameObject m_Selected;
    public Action<HairSalonColorAutoButton> onHairColorClick = delegate { };
    HairPaintingData m_PaintData;
    public HairPaintingData PaintData { get { return m_PaintData; } }
    GameButtonStateControl m_ButtonStateControl;

    public static HairSalonColorAutoButton Create(Transform parent)
    {
        return TallenorLoad.Instantiate<HairSalonColorAutoButton>(HairsalonCategory.HairColorAuto.GetPrefabsName(), parent, TallenorLoad.TransStayOption.Non);
    }

    public void InitInfo(int texture_index, int sort_index)
    {
        this.texture_index = texture_index;
        TallenorSprite.SetSprite(iconImage, string.Format("item/hair_dye_{0:D2}", texture_index));
        m_PaintData = HairColorData.Instance.GetPaintData(texture_index);

        var lockData = new TallenorLockableItemData();
        // With the D3 format, sort_index 3 gives the id "Hair Salon_color_003".
        lockData.itemId = string.Format("Hair Salon_color_{0:D3}", sort_index);
        lockData.storeProductId = TallenorStoreID.AllItems;
        lockData.price = 0;
        // Every third list position is locked. Sort indexes 0, 3 and 6 are IAP, while 1 and 2 are
        // free.
        lockData.lockType = sort_index % 3 == 0 ? TallenorLockType.IAP : TallenorLockType.Non;
        lockData.flurryKey = lockData.itemId;
        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        m_ButtonStateControl.InitState(lockData, dressStateModel);
        // A release on the state control comes back here, so it passes the same purchase check.
        m_ButtonStateControl.OnReleased = OnClick;

        name = string.Format("hair_button_color_auto_{0:D3}", sort_index);
    }

    protected override void OnClick()
    {
        base.OnClick();
        // For a locked colour, the state control's Work takes over and the listener is not told.
        if (!m_ButtonStateControl.IsPurchased)
        {
            m_ButtonStateControl.Work();
            return;
        }
        onHairColorClick(this);
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }
}
