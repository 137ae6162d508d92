using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// A make-up item in the wheel: a press puts it on; lifting it out starts a drag onto the face.
/// </summary>
[RequireComponent(typeof(DragItem))]
public class MakeupItemButton : TallenorScrollDragButton
{
    [Inject]
    public MakeupItemClickSignal itemClickSignal { get; set; }
    [Inject]
    public MakeupItemDragStartSignal itemDragStartSignal { get; set; }

    [SerializeField] Image iconImage;
    [SerializeField] GameObject m_Selected;
    TallenorMakeupItemData m_ItemData;

    public TallenorMakeupItemData MakeupItemData
    {
        get { return m_ItemData; }
    }

    public static MakeupItemButton Create(string path, Transform parent)
    {
        return TallenorLoad.Instantiate<MakeupItemButton>(path, parent, TallenorLoad.TransStayOption.Non);
    }

    /// <summary>
    /// Named after the item, e.g. "Lipstick_003".
    /// </summary>
    public void InitInfo(TallenorMakeupItemData data)
    {
        m_ItemData = data;
        TallenorSprite.SetSprite(iconImage, data.m_IconPaths[0]);
        name = string.Format("{0}_{1:D3}", data.Category, data.m_Index);
    }

    protected override void OnClick()
    {
        base.OnClick();
        itemClickSignal.Dispatch(this);
    }

    protected override void OnStartDarg()
    {
        itemDragStartSignal.Dispatch(this);
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnselected()
    {
        m_Selected.SetActive(false);
    }
}
