/*
 * Builds the make-up tables on demand and caches them: the category list on its first request, and
 * each category's item list the first time that category is asked for, so later calls return the
 * same list objects. GetCategoryData searches the cached category list. Item asset paths come from
 * the category's enum name in lower case plus the item number padded to three digits, and material
 * property names come from the paint layer's enum name.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The make-up screen's tables: its categories in tab order, twelve items each (numbered from 1;
    /// 0 is "none"), the grid of the item wheel, and the material property of each paint layer.
    /// </summary>
    public class GameMakeupData : ITallenorMakeupData
    {
        /// <summary>
        /// Each category gets exactly this many items, indexed 1 to ItemCount; changing it changes
        /// how many asset paths are generated per category.
        /// </summary>
        private const int ItemCount = 12;

        private List<TallenorMakeupCategoryData> m_CategoryList;
        private readonly Dictionary<TallenorMakeupCategory, List<TallenorMakeupItemData>> m_ItemDatas = new Dictionary<TallenorMakeupCategory, List<TallenorMakeupItemData>>();

        public List<TallenorMakeupCategoryData> GetCategoryList()
        {
            // Built once; callers get the cached list itself, not a copy.
            if (m_CategoryList == null)
            {
                // The order here is the tab order; Lipstick and Lipgloss both paint Head_Layer2,
                // so both write the same material property, "_Head_Layer2Tex".
                m_CategoryList = new List<TallenorMakeupCategoryData>
                {
                    Category(TallenorMakeupCategory.Eyebrow, TallenorMakeupPaintType.ChangeTexture, TallenorMakeupPaintLayer.EyeBrow),
                    Category(TallenorMakeupCategory.Eyecolor, TallenorMakeupPaintType.ChangeTexture, TallenorMakeupPaintLayer.Eye),
                    Category(TallenorMakeupCategory.Eyeshadow, TallenorMakeupPaintType.PaintTexture, TallenorMakeupPaintLayer.Head_Layer1),
                    Category(TallenorMakeupCategory.Eyeline, TallenorMakeupPaintType.PaintTexture, TallenorMakeupPaintLayer.EyeLine),
                    Category(TallenorMakeupCategory.Lipstick, TallenorMakeupPaintType.PaintTexture, TallenorMakeupPaintLayer.Head_Layer2),
                    Category(TallenorMakeupCategory.Lipgloss, TallenorMakeupPaintType.PaintTexture, TallenorMakeupPaintLayer.Head_Layer2),
                    Category(TallenorMakeupCategory.Eyelash, TallenorMakeupPaintType.ChangeTexture, TallenorMakeupPaintLayer.EyeLash),
                    Category(TallenorMakeupCategory.Cheek, TallenorMakeupPaintType.PaintTexture, TallenorMakeupPaintLayer.Head_Layer3),
                    Category(TallenorMakeupCategory.Painting, TallenorMakeupPaintType.PaintTexture, TallenorMakeupPaintLayer.Head),
                };
            }
            return m_CategoryList;
        }

        /// <summary>
        /// Every category shares the one item prefab path; only the category, paint type and layer
        /// differ.
        /// </summary>
        private static TallenorMakeupCategoryData Category(TallenorMakeupCategory category, TallenorMakeupPaintType type, TallenorMakeupPaintLayer layer)
        {
            return new TallenorMakeupCategoryData
            {
                Category = category,
                m_ItemPrefabsPath = "Prefabs/Makeup_Item",
                PaintData = new TallenorMakeupPaintData { paintType = type, layer = layer },
            };
        }

        public TallenorMakeupCategoryData GetCategoryData(TallenorMakeupCategory pCategory)
        {
            // When no entry matches, Find gives the type's default value.
            return GetCategoryList().Find(data => data.Category == pCategory);
        }

        /// <summary>
        /// E.g. Lipstick item 3: icon "Sprite/lipstick/lipstick_003", texture "texture/lipstick/lipstick_003".
        /// </summary>
        public List<TallenorMakeupItemData> GetItemList(TallenorMakeupCategory pCategory)
        {
            List<TallenorMakeupItemData> list;
            // Cached per category, so a second call returns the same list; a category missing from
            // the category list still gets twelve generated entries here.
            if (!m_ItemDatas.TryGetValue(pCategory, out list))
            {
                list = new List<TallenorMakeupItemData>();
                // ToLowerInvariant keeps the folder name the same under any device culture:
                // Eyecolor becomes "eyecolor".
                string name = pCategory.ToString().ToLowerInvariant();
                for (int i = 1; i <= ItemCount; i++)
                {
                    TallenorMakeupItemData data = new TallenorMakeupItemData();
                    data.m_Index = i;
                    data.Category = pCategory;
                    // {1:D3} pads the index to three digits, so item 12 of Eyecolor gives
                    // "Sprite/eyecolor/eyecolor_012".
                    data.m_IconPaths = new string[] { string.Format("Sprite/{0}/{0}_{1:D3}", name, i) };
                    data.m_TexturePath = string.Format("texture/{0}/{0}_{1:D3}", name, i);
                    list.Add(data);
                }
                m_ItemDatas[pCategory] = list;
            }
            return list;
        }

        /// <summary>
        /// E.g. "_Head_Layer1Tex".
        /// </summary>
        public string GetMaterialProperty(TallenorMakeupPaintLayer layer)
        {
            // The layer name is used exactly as the enum spells it: EyeBrow gives "_EyeBrowTex".
            return string.Format("_{0}Tex", layer);
        }

        /// <summary>
        /// Each call returns a new GridInfo with the same values whatever the category: 210 by 180
        /// cells, 25 padding above and below, no spacing.
        /// </summary>
        public static GridInfo GetGridInfo(TallenorMakeupCategory category)
        {
            GridInfo info = new GridInfo();
            info.padding = new RectOffset(0, 0, 25, 25);
            info.cellSize = new Vector2(210f, 180f);
            info.spacing = Vector2.zero;
            return info;
        }
    }
}
