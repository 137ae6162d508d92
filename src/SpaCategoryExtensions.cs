using ZenmeNia;

/// <summary>
/// The spa steps' order and the face layers they paint: each step with a layer has its own canvas
/// layer in the character's main paint kit, pre-painted from its mask texture.
/// </summary>
public static class SpaCategoryExtensions
{
	/// <summary>The step after this one in SpaData.GetCategory's order; None after the last.</summary>
	public static SpaCategory GetNext (this SpaCategory category)
	{
		SpaCategory[] categorys = SpaData.GetCategory ();
		int index = System.Array.IndexOf (categorys, category);
		return index < 0 || index + 1 >= categorys.Length ? SpaCategory.None : categorys [index + 1];
	}

	/// <summary>
	/// The canvas layer of the step in the main paint kit, one each in the order they are painted
	/// (Pimple, PimpleSwab, Cleanser, Mask, Nosestrip, Steam, Pouch, Concealer).
	/// </summary>
	public static TallenorMakeupPaintLayer GetPaintLayer (this SpaCategory category)
	{
		switch (category) {
		case SpaCategory.Pimple:
			return TallenorMakeupPaintLayer.Head;
		case SpaCategory.PimpleSwab:
			return TallenorMakeupPaintLayer.Head_Layer1;
		case SpaCategory.Cleanser:
			return TallenorMakeupPaintLayer.Head_Layer2;
		case SpaCategory.Mask:
			return TallenorMakeupPaintLayer.Head_Layer3;
		case SpaCategory.Nosestrip:
			return TallenorMakeupPaintLayer.EyeLash;
		case SpaCategory.Steam:
			return TallenorMakeupPaintLayer.EyeBrow;
		case SpaCategory.Pouch:
			return TallenorMakeupPaintLayer.Eye;
		default:
			return TallenorMakeupPaintLayer.EyeLine;
		}
	}

	/// <summary>The texture that a step's layer starts painted with, e.g. "Spa/mask_cleanser".</summary>
	public static string GetMaskName (this SpaCategory category)
	{
		return "Spa/mask_" + category.ToString ().ToLower ();
	}
}
