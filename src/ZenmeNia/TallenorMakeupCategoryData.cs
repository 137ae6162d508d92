namespace ZenmeNia
{
	/// <summary>
	/// One make-up category of an ITallenorMakeupData: its category and the prefab its item buttons
	/// are made from.
	/// </summary>
	public class TallenorMakeupCategoryData
	{
		public TallenorMakeupCategory Category;
		public string m_ItemPrefabsPath;
	}
}
