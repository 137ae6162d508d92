/*
 * Sets up one hairstyle choice in the salon's scrolling list, the same way the colour button does.
 * InitInfo loads the girl_hair icon for the index, builds a lock description and passes it to the
 * child GameButtonStateControl. It routes that control's release to OnClick. Unpurchased clicks go
 * to the state control's Work, and purchased clicks raise onHairStyleItemClick and then run
 * onWork. One index drives both the artwork and the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using ZenmeNia;
using Game;

public class HairSalonItemButton : TallenorScrollDragButton
{
    [Inject]
    public TallenorDressStateModel dressStateModel { get; set; }

    public int texture_index;
    [SerializeField] GameObject m_Selected;
    [SerializeField] Image iconImage;
    /// <summary>
    /// An empty delegate by default, so invoking it needs no null check.
    /// </summary>
    public Action<HairSalonItemButton> onHairStyleItemClick = delegate { };
    GameButtonStateControl m_ButtonStateControl;

    public static HairSalonItemButton Create(Transform parent)
    {
        var button = TallenorLoad.Instantiate<HairSalonItemButton>(HairsalonCategory.HairDress.GetPrefabsName(), parent, TallenorLoad.TransStayOption.Non);
        return button;
    }

    protected override void OnClick()
    {
        if (!m_ButtonStateControl.IsPurchased)
        {
            m_ButtonStateControl.Work();
            return;
        }
        onHairStyleItemClick(this);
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

    public void InitInfo(int pIconIndex)
    {
        texture_index = pIconIndex;

        var icon_name = string.Format("item/girl_hair_{0:D3}", texture_index);
        TallenorSprite.SetSprite(iconImage, icon_name);
        iconImage.SetNativeSize();



        var lockData = new TallenorLockableItemData();
        lockData.itemId = string.Format("hairsalon_shape_{0:D3}", pIconIndex);
        lockData.storeProductId = TallenorStoreID.AllItems;
        name = string.Format("Hair salon_style_{0:D3}", pIconIndex);
        lockData.price = 0;
        // Multiples of 3 get IAP and the rest get Non: 3 and 6 are locked, while 1, 2, 4 and 5 are
        // free.
        if (pIconIndex % 3 == 0)
        {
            lockData.lockType = TallenorLockType.IAP;
        }
        else if (pIconIndex % 3 == 1)
        {
            lockData.lockType = TallenorLockType.Non;
        }
        else
        {
            lockData.lockType = TallenorLockType.Non;
        }

        // Unlike itemId, the flurryKey is not zero-padded: index 5 gives Hair Salon_shape_5 next
        // to hairsalon_shape_005.
        lockData.flurryKey = "Hair Salon_shape_" + pIconIndex;

        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        m_ButtonStateControl.InitState(lockData, dressStateModel);
        m_ButtonStateControl.OnReleased = OnClick;
        this.lockData = lockData;
    }


    /// <summary>
    /// Index 1 returns 0. After that, (index-1)%3 picks the price: index 2 gives 1, so 300; index 3
    /// gives 400; index 4 gives 0, so 500.
    /// </summary>
    int GetPrice(int index)
    {
        if (index == 1)
        {
            return 0;
        }
        var index_mod = (index - 1) % 3;
        if (index_mod == 1)
        {
            return 300;
        }
        else if (index_mod == 2)
        {
            return 400;
        }
        else
        {
            return 500;
        }
    }

    #region
    /// <summary>
    /// Assigned by InitInfo and read by onWork, so InitInfo must run before any click.
    /// </summary>
    TallenorLockableItemData lockData;
    [Inject]
    public GameGlobalData globalData { get; set; }

    void onWork()
    {
        if (lockData.lockType == TallenorLockType.RV)
        {
            globalData.TriggerRvBouns = true;
        }
    }
    #endregion
}
