using System.Collections.Generic;
using UnityEngine;
using Game;
using ZenmeNia;

/// <summary>
/// The face shaping scene: the tabs of ShapingData; a tab shows its options; an option that the
/// player owns changes the face (GameMorphController) and the look being picked (selectRoleDB),
/// which is saved.
/// </summary>
public class ShapingSceneManager : GameGenericSceneBase
{
	[Inject]
	public ShapingCategoryClickSignal categoryClickSignal { get; set; }
	[Inject]
	public ShapingItemClickSignal itemClickSignal { get; set; }
	[Inject]
	public GameRoleStateModel roleStateModel { get; set; }

	[SerializeField]
	private TallenorScrollControl m_CategoryScroll;
	[SerializeField]
	private TallenorScrollControl m_ItemScroll;
	[SerializeField]
	private GameMorphController m_MorphController;

	private readonly ShapingData m_ShapingData = new ShapingData ();
	private readonly List<ShapingItemButton> m_Items = new List<ShapingItemButton> ();

	protected override void AddListeners ()
	{
		base.AddListeners ();
		categoryClickSignal.AddListener (OnCategoryClick);
		itemClickSignal.AddListener (OnItemClick);
	}

	protected override void RemoveListeners ()
	{
		categoryClickSignal.RemoveListener (OnCategoryClick);
		itemClickSignal.RemoveListener (OnItemClick);
		base.RemoveListeners ();
	}

	protected override void initUI ()
	{
		base.initUI ();
		foreach (ShapingCategoryData data in m_ShapingData.GetCategoryList ()) {
			ShapingCategoryButton.Create (data, m_CategoryScroll.GridGroup.transform);
		}
		m_CategoryScroll.InitSize ();
	}

	protected override void initCharacter ()
	{
		base.initCharacter ();
		m_CurRole.gameObject.SetActive (true);
	}

	/// <summary>Eyebrow and eye colour list make-up items (GetMakeupItemList), not shaping options.</summary>
	private void OnCategoryClick (ShapingCategoryButton button)
	{
		foreach (ShapingItemButton item in m_Items) {
			Destroy (item.gameObject);
		}
		m_Items.Clear ();
		List<ShapingItemData> list = m_ShapingData.GetItemList (button.CategoryData.Category);
		if (list == null) {
			return;
		}
		foreach (ShapingItemData data in list) {
			ShapingItemButton item = ShapingItemButton.Create (button.CategoryData.m_ItemPrefabsPath, m_ItemScroll.GridGroup.transform);
			item.InitInfo (data);
			m_Items.Add (item);
		}
		m_ItemScroll.InitSize ();
	}

	private void OnItemClick (ShapingItemButton button)
	{
		ShapingItemData data = button.ShapingItemData;
		m_MorphController.SetMorphValue (data.Category, data.m_Index);
		GameRoleDB look = roleStateModel.selectRoleDB;
		switch (data.Category) {
		case ShapingCategory.Eye:
			look.eyesize = data.m_Index;
			break;
		case ShapingCategory.Face:
			look.facesize = data.m_Index;
			break;
		case ShapingCategory.Mouth:
			look.mouthsize = data.m_Index;
			break;
		case ShapingCategory.Nose:
			look.nosesie = data.m_Index;
			break;
		case ShapingCategory.Skin:
			look.skincolor = data.m_Index;
			break;
		}
		roleStateModel.PublicSave ();
		foreach (ShapingItemButton item in m_Items) {
			item.SetUnselected ();
		}
		button.SetSelected ();
	}
}
