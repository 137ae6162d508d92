/*
 * Makes a make-up tab from the Makeup_Category prefab, keeps its category data, and names it and
 * loads its icon from the category name. InitLockState then decides whether clicks get through. On
 * a click the base handling always runs first, and only an unlocked tab dispatches
 * categoryClickSignal with itself.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// A make-up tab, named after its category. A locked tab shows its lock and does not open.
/// </summary>
public class MakeupCategoryButton : TallenorUINormalButton
{
    [Inject]
    public MakeupCategoryClickSignal categoryClickSignal { get; set; }

    [SerializeField] Image iconImage;
    [SerializeField] GameObject m_Lock;
    TallenorMakeupCategoryData m_CategoryData;
    bool m_IsLock;

    public TallenorMakeupCategoryData CategoryData
    {
        get { return m_CategoryData; }
    }

    public static MakeupCategoryButton Create(TallenorMakeupCategoryData data, Transform parent)
    {
        MakeupCategoryButton button = TallenorLoad.Instantiate<MakeupCategoryButton>("Prefabs/Makeup_Category", parent, TallenorLoad.TransStayOption.Non);
        button.m_CategoryData = data;
        button.name = data.Category.ToString();
        // The icon path uses the lower-cased category name: a category named Lipstick gives
        // Sprite/Category/icon_lipstick.
        TallenorSprite.SetSprite(button.iconImage, "Sprite/Category/icon_" + data.Category.ToString().ToLowerInvariant());
        return button;
    }

    public void InitLockState(bool isLock)
    {
        // m_IsLock starts false, so a tab on which InitLockState is never called stays open.
        m_IsLock = isLock;
        m_Lock.SetActive(isLock);
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (!m_IsLock)
        {
            categoryClickSignal.Dispatch(this);
        }
    }
}
