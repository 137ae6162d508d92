using UnityEngine;
using ZenmeNia;

/// <summary>
/// The last entry of a make-up wheel: takes the category's make-up off.
/// </summary>
[RequireComponent(typeof(DragItem))]
public class MakeupClearButton : TallenorUINormalButton
{
    [Inject]
    public MakeupClearSignal clearSignal { get; set; }

    TallenorMakeupCategory m_Category;

    public static MakeupClearButton CreateClearButton(Transform parent)
    {
        return TallenorLoad.Instantiate<MakeupClearButton>("Prefabs/Makeup_Clear", parent, TallenorLoad.TransStayOption.Non);
    }

    public void SetData(TallenorMakeupCategory category)
    {
        m_Category = category;
    }

    protected override void OnClick()
    {
        base.OnClick();
        clearSignal.Dispatch(m_Category);
    }
}
