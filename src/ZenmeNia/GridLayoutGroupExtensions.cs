using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// Applies a category's grid layout (GridInfo) to a scroll list's grid.
    /// </summary>
    public static class GridLayoutGroupExtensions
    {
        public static void SetInfo(this GridLayoutGroup group, GridInfo info)
        {
            if (info.padding != null)
            {
                group.padding = info.padding;
            }
            group.cellSize = info.cellSize;
            group.spacing = info.spacing;
        }
    }
}
