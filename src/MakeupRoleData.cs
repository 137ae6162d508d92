/*
 * Keeps one lazily created instance that maps each make-up category to the index of the item worn.
 * SetData overwrites any earlier index for a category. GetTextureIndex returns 0 for a category
 * that was never set. ContainsData compares an item's index with that value, so an item with index
 * 0 counts as worn in an unset category.
 */
using System.Collections.Generic;
using ZenmeNia;

/// <summary>
/// The make-up the role wears: the item index of each category (0 for none).
/// </summary>
public class MakeupRoleData
{
    private static MakeupRoleData s_Instance;
    private readonly Dictionary<TallenorMakeupCategory, int> m_TextureIndexes = new Dictionary<TallenorMakeupCategory, int>();

    public static MakeupRoleData Instance
    {
        get { return s_Instance ?? (s_Instance = new MakeupRoleData()); }
    }

    public bool ContainsData(TallenorMakeupItemData item)
    {
        return GetTextureIndex(item.Category) == item.m_Index;
    }

    public void SetData(TallenorMakeupItemData item)
    {
        SetData(item.Category, item.m_Index);
    }

    public void SetData(TallenorMakeupCategory category, int index)
    {
        m_TextureIndexes[category] = index;
    }

    public int GetTextureIndex(TallenorMakeupCategory category)
    {
        int index;
        return m_TextureIndexes.TryGetValue(category, out index) ? index : 0;
    }
}
