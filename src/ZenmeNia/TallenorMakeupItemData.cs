namespace ZenmeNia
{
	/// <summary>
	/// One make-up item: its index in the category, icon sprite paths and the texture it paints.
	/// </summary>
	public class TallenorMakeupItemData
	{
		public int m_Index;
		public TallenorMakeupCategory Category;
		public string[] m_IconPaths;
		public string m_TexturePath;
	}
}
