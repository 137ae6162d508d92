/*
 * Applies chosen makeup items to the role, keeps the selected item button highlighted and rewards
 * first-time uses with stars. A click paints at once through the current executor. A drag only
 * sets the item data, and the button is recorded on paint for mesh-painted categories. Either way
 * MakeupRoleData gets the item and the button becomes selected. Static helpers swap eye and
 * eyebrow textures.
 */
using ZenmeNia;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MakeupNewControl : TallenorMakeupControl
{
    private MakeupItemButton m_SelectedButton;
    private MakeupItemButton m_CurDragButton;
    [SerializeField]
    private GameMakeupUIControl m_UIControl;
    /// <summary>
    /// Keys of the form Category_Index, one for each item ever finished; a non-empty list means the
    /// role has been made up.
    /// </summary>
    protected List<string> MakeupHistory = new List<string>();
    public bool one = true;

    protected override void AddListeners()
    {
        base.AddListeners();
        this.makeupItemClickSignal.AddListener(this.OnMakeupItemClick);
        this.itemDragStartSignal.AddListener(this.OnItemDragStart);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        this.makeupItemClickSignal.RemoveListener(this.OnMakeupItemClick);
        this.itemDragStartSignal.RemoveListener(this.OnItemDragStart);
    }

    public static void ChangeMakeupTexture(TallenorRoleEntity pRole, TallenorMakeupCategory category, int pIndx)
    {
        UnityEngine.Material material;
        Texture texture;
        if (category == TallenorMakeupCategory.Eyebrow)
        {
            material = pRole.Body.GetRenderer(TallenorRoleRendererID.EyeBrow).material;
            // Texture files count from one with three digits, so index 0 loads eyebrow_001.
            texture = Resources.Load<Texture>($"texture/eyebrow/eyebrow_{pIndx + 1:d3}");
        }
        else
        {
            material = pRole.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material;
            texture = Resources.Load<Texture>($"texture/eye/eye_{pIndx + 1:d3}");
        }
        // The material gets its own instantiated copy of the loaded texture.
        material.mainTexture = UnityEngine.Object.Instantiate(texture);
    }

    public bool IsRoleMakeuped()
    {
        return (this.MakeupHistory.Count != 0);
    }

    public void OnMakeupItemClick(MakeupItemButton button)
    {
        base.SetItemData(button.MakeupItemData);
        if (base.m_CurrControlExecutor != null)
        {
            // Items already stored on the role are not painted again; without an executor the
            // click does nothing.
            if (!MakeupRoleData.Instance.ContainsData(button.MakeupItemData))
            {
                base.m_CurrControlExecutor.PaintDirectly();
                this.PlayPaintEndEffect();
                this.OnItemButtonWork(button);
            }
        }
        else
        {
            return;
        }
    }

    private void OnItemButtonWork(MakeupItemButton button)
    {
        if (!MakeupRoleData.Instance.ContainsData(button.MakeupItemData))
        {
            MakeupRoleData.Instance.SetData(button.MakeupItemData);
            this.SetSelectButton(button);
        }
    }

    private void OnItemDragStart(MakeupItemButton button)
    {
        this.m_CurDragButton = button;
        base.SetItemData(button.MakeupItemData);
    }

    protected override void OnClear(TallenorMakeupCategory _category)
    {
        // Clearing applies only when the UI control is assigned; it also resets the role's stored
        // index for the category to 0.
        if (this.m_UIControl != null)
        {
            base.OnClear(_category);
            MakeupRoleData.Instance.SetData(_category, 0);
        }
    }

    public override void PlayPaintEffect()
    {
        base.PlayPaintEffect();
        if (base.GetComponentInChildren<MakeupGuideControl>() != null)
        {
            base.GetComponentInChildren<MakeupGuideControl>().StopFinger();
        }
        // Mesh painting records the item on paint using the button saved when the drag started, so
        // m_CurDragButton must be set first.
        if (base.m_CurrCategoryData.PaintData.paintType == TallenorMakeupPaintType.PaintMesh)
        {
            this.OnItemButtonWork(this.m_CurDragButton);
        }
    }

    public override void PlayPaintEndEffect()
    {
        base.PlayPaintEndEffect();
        string str = base.m_CurrItemData.Category.ToString() + "_" + base.m_CurrItemData.m_Index.ToString();
        if (!this.MakeupHistory.Contains(str))
        {
            this.MakeupHistory.Add(str);
            // First use of an item gives 3 stars with score 35; Eyeshadow, Eyeline and Lipstick
            // give 25 instead once the makeup-complete flag is recorded.
            int num = 3;
            int pScore = 0x23;
            if (((base.m_CurrItemData.Category.ToString() == "Eyeshadow") || (base.m_CurrItemData.Category.ToString() == "Eyeline")) || (base.m_CurrItemData.Category.ToString() == "Lipstick"))
            {
                if (this.recordStateModel.MakeupComplete)
                {
                    pScore = 0x19;
                    num = 3;
                }
            }
            this.generateStarSingal.Dispatch(num, pScore);
        }
        // Achievement progress is reported on every finish in the makeup scene, including repeats.
        if (this.gameGlobalData.CurSceneID == TallenorSceneID.MakeUp)
        {
            GameCenterData.Instance.SetMakeUpAchievements(str);
        }
    }

    protected override void PlayFaceEffect()
    {
        base.PlayFaceEffect();
        // one is true until the first face effect and false afterwards.
        if (this.one)
        {
            this.one = false;
        }
    }

    public static void SetRandomEye(TallenorRoleEntity role)
    {
        Material material = role.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material;
        // Random.Range with ints excludes 10, so the number runs from 1 to 10: eyecolor_001 to
        // eyecolor_010.
        string path = $"texture/eye/eyecolor_{UnityEngine.Random.Range(0, 10) + 1:d3}";
        material.mainTexture = Resources.Load<Texture2D>(path);
    }

    public void SetCurDragButton(MakeupItemButton button)
    {
        this.m_CurDragButton = button;
        base.SetItemData(button.MakeupItemData);
    }

    public void SetSelectButton(MakeupItemButton button)
    {
        // Selects the new button before unselecting the old one, so reselecting the same button
        // leaves it selected.
        button.SetSelected();
        if ((this.m_SelectedButton != null) && (this.m_SelectedButton != button))
        {
            this.m_SelectedButton.SetUnselected();
        }
        this.m_SelectedButton = button;
    }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    [Inject]
    public MakeupItemClickSignal makeupItemClickSignal { get; set; }

    [Inject]
    public MakeupItemDragStartSignal itemDragStartSignal { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }
}
