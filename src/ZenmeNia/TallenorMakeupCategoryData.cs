namespace ZenmeNia
{
	/// <summary>
	/// One make-up category of an ITallenorMakeupData: its category, the prefab its item buttons
	/// are made from and how its make-up goes on.
	/// </summary>
	public class TallenorMakeupCategoryData
	{
		public TallenorMakeupCategory Category;
		public string m_ItemPrefabsPath;
		public TallenorMakeupPaintData PaintData;
	}
}
