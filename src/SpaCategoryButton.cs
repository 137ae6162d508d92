using System;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// A step tab of the spa, named after its step; a click hands it to the step control.
/// </summary>
public class SpaCategoryButton : TallenorUINormalButton
{
	private const string PrefabPath = "Prefabs/Spa_Category";

	[SerializeField]
	private GameObject m_Selected;

	private SpaCategory m_Category;

	public Action<SpaCategoryButton> onCategoryClick;

	public SpaCategory Category {
		get { return m_Category; }
	}

	public static SpaCategoryButton Create (SpaCategory category, Transform parent)
	{
		SpaCategoryButton button = TallenorLoad.Instantiate<SpaCategoryButton> (PrefabPath, parent, TallenorLoad.TransStayOption.Non);
		button.m_Category = category;
		button.name = category.ToString ();
		return button;
	}

	protected override void OnClick ()
	{
		if (onCategoryClick != null)
			onCategoryClick (this);
	}

	public void SetSelected ()
	{
		m_Selected.SetActive (true);
	}

	public void SetUnSelected ()
	{
		m_Selected.SetActive (false);
	}
}
