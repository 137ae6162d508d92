/*
 * Creates one tab button per ShapingData category when the UI is set up, then reacts to three
 * signals. A tab click destroys every option button and refills the item scroll with shaping
 * options or, when the category has no shaping list, make-up items. A chosen option morphs the
 * face, writes its field of selectRoleDB, saves, and moves the selection mark to that button
 * alone. Make-up items do the same through the eyebrow and eye colour setters.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using ZenmeNia;

/// <summary>
/// The face shaping scene: the tabs of ShapingData; a tab shows its options; an option that the
/// player owns changes the face (GameMorphController) and the look being picked (selectRoleDB),
/// which is saved. An eyebrow or eye colour (make-up items) puts its own texture on through
/// ShapingRoleData.
/// </summary>
public class ShapingSceneManager : GameGenericSceneBase
{
	[Inject]
	public ShapingCategoryClickSignal categoryClickSignal { get; set; }
	[Inject]
	public ShapingItemClickSignal itemClickSignal { get; set; }
	[Inject]
	public MakeupItemClickSignal makeupItemClickSignal { get; set; }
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
	private readonly List<MakeupItemButton> m_MakeupItems = new List<MakeupItemButton> ();

	protected override void AddListeners ()
	{
		base.AddListeners ();
		categoryClickSignal.AddListener (OnCategoryClick);
		itemClickSignal.AddListener (OnItemClick);
		makeupItemClickSignal.AddListener (OnMakeupItemClick);
	}

	/// <summary>
	/// Listeners are removed before the base call, the reverse of the order in AddListeners.
	/// </summary>
	protected override void RemoveListeners ()
	{
		categoryClickSignal.RemoveListener (OnCategoryClick);
		itemClickSignal.RemoveListener (OnItemClick);
		makeupItemClickSignal.RemoveListener (OnMakeupItemClick);
		base.RemoveListeners ();
	}

	protected override void initUI ()
	{
		base.initUI ();
		foreach (ShapingCategoryData data in m_ShapingData.GetCategoryList ()) {
			ShapingCategoryButton.Create (data, m_CategoryScroll.GridGroup.transform);
		}
		// The scroll is sized once every tab exists, so it covers the full list.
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
		// Both lists are emptied on every tab click, because tabs switch between the two kinds of
		// button and stale buttons of the other kind would otherwise stay in the grid.
		foreach (ShapingItemButton item in m_Items) {
			Destroy (item.gameObject);
		}
		m_Items.Clear ();
		foreach (MakeupItemButton item in m_MakeupItems) {
			Destroy (item.gameObject);
		}
		m_MakeupItems.Clear ();
		List<ShapingItemData> list = m_ShapingData.GetItemList (button.CategoryData.Category);
		// Only null chooses the make-up path; an empty list builds no buttons at all.
		if (list == null) {
			foreach (TallenorMakeupItemData data in m_ShapingData.GetMakeupItemList (button.CategoryData.Category)) {
				MakeupItemButton item = MakeupItemButton.Create (button.CategoryData.m_ItemPrefabsPath, m_ItemScroll.GridGroup.transform);
				item.InitInfo (data);
				m_MakeupItems.Add (item);
			}
			// The return keeps the shaping branch from also running.
			m_ItemScroll.InitSize ();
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
		// The face is morphed for any category, but a category outside the five cases below
		// changes no saved field.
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
		// The save runs on every click, including clicks that changed no field.
		roleStateModel.PublicSave ();
		// Every mark is cleared before the clicked one is set, so exactly one shaping option shows
		// as selected.
		foreach (ShapingItemButton item in m_Items) {
			item.SetUnselected ();
		}
		button.SetSelected ();
	}

	/// <summary>Eyebrows are numbered from 0 in the look, eye colours from 1.</summary>
	private void OnMakeupItemClick (MakeupItemButton button)
	{
		TallenorMakeupItemData data = button.MakeupItemData;
		GameRoleDB look = roleStateModel.selectRoleDB;
		// Any category other than Eyebrow is taken as eye colour.
		if (data.Category == TallenorMakeupCategory.Eyebrow) {
			look.eyebrow = data.m_Index;
			shapingRoleData.SetEyebrow (m_CurRole, look.eyebrow);
		} else {
			// Item index 0 is stored and applied as eye colour 1.
			look.eyeball = data.m_Index + 1;
			shapingRoleData.SetEyeColor (m_CurRole, look.eyeball);
		}
		roleStateModel.PublicSave ();
		// The same one-mark rule applies to the make-up buttons, kept apart from the shaping ones.
		foreach (MakeupItemButton item in m_MakeupItems) {
			item.SetUnselected ();
		}
		button.SetSelected ();
	}
}
