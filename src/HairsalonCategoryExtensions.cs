using UnityEngine;

/// <summary>
/// The salon menu's data per category: the item button prefab, the grid, the items and their order.
/// </summary>
public static class HairsalonCategoryExtensions
{
    /// <summary>
    /// Colour 6 leads the colour lists; the others follow in number order.
    /// </summary>
    private static readonly int[] s_ColorSort = { 6, 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24 };

    public static string GetPrefabsName(this HairsalonCategory category)
    {
        switch (category)
        {
            case HairsalonCategory.HairColor:
                return "hair_button_color";
            case HairsalonCategory.HairColorAuto:
                return "hair_button_color_auto";
            default:
                return "hair_button_style";
        }
    }

    public static GridInfo GetGridInfo(this HairsalonCategory category)
    {
        GridInfo info = new GridInfo();
        info.padding = new RectOffset(0, 0, 25, 25);
        info.cellSize = new Vector2(210f, 180f);
        info.spacing = Vector2.zero;
        return info;
    }

    public static int[] GetSortArray(this HairsalonCategory category)
    {
        return s_ColorSort;
    }

    /// <summary>
    /// Styles are hair_001 to hair_012; colours are numbered 1 to 24.
    /// </summary>
    public static int GetItemCount(this HairsalonCategory category)
    {
        return category == HairsalonCategory.HairDress ? 12 : s_ColorSort.Length;
    }
}
