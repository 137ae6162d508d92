using System;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// A tab of the salon menu.
/// </summary>
public class HairSalonCategoryButton : TallenorUINormalButton
{
    public HairsalonCategory category;
    [SerializeField] GameObject m_Selected;
    [SerializeField] GameObject m_Lock;
    public Action<HairSalonCategoryButton> onCategoryClick = delegate { };

    protected override void OnClick()
    {
        base.OnClick();
        onCategoryClick(this);
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSeclected()
    {
        m_Selected.SetActive(false);
    }

    /// <summary>
    /// The salon's tabs are free: the lock mark is cleared once the menu is in.
    /// </summary>
    public void InitLock()
    {
        m_Lock.SetActive(false);
    }
}
