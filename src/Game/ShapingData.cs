/*
 * Supplies the fixed lookup tables for the face-shaping screen. These are category entries with
 * icon and item-prefab paths, shaping items with icon paths, makeup items with icon and texture
 * paths, and one grid layout. Each table is built lazily the first time one of its getters runs,
 * then kept in a private field. Later calls therefore return the same list instances, and a change
 * made by one caller is seen by every caller of this instance. The category, shaping-item and
 * makeup tables each have their own null check and init method, so they fill independently of one
 * another. GetGridInfo is static and needs no instance.
 */
using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// One entry of the category bar: its category, the normal and selected icon sprite paths, and
    /// the prefab path stored for its items.
    /// </summary>
    public class ShapingCategoryData
    {
        public ShapingCategory Category;
        public string m_IconNormalPath;
        public string m_IconSelectedPath;
        public string m_ItemPrefabsPath;
    }

    /// <summary>
    /// One selectable shaping item; InitItemData fills index, category and a one-element icon path
    /// array, and leaves m_TexturePath unset.
    /// </summary>
    public class ShapingItemData
    {
        public int m_Index;
        public ShapingCategory Category;
        public string[] m_IconPaths;
        public string m_TexturePath;
    }
    public class ShapingData
    {
       

        public ShapingData() { }


        /// <summary>
        /// Null until the first GetCategoryList or GetCategoryData call.
        /// </summary>
        private List<ShapingCategoryData> m_ShapingCategoryList;
        /// <summary>
        /// Null until the first GetItemList call; keyed only by the five shaping categories once
        /// filled.
        /// </summary>
        private Dictionary<ShapingCategory, List<ShapingItemData>> m_ShapingItemDatas;
        /// <summary>
        /// Null until the first GetMakeupItemList call; holds the Eyebrow and Eyecolor lists.
        /// </summary>
        private Dictionary<ZenmeNia.TallenorMakeupCategory, List<ZenmeNia.TallenorMakeupItemData>> m_MakeupItemDatas;


        public List<ShapingCategoryData> GetCategoryList()
        {
            // InitCategoryData is reached only from here and GetCategoryData, both behind this
            // null check, so the seven entries are added once per instance.
            if (m_ShapingCategoryList == null)
            {
                InitCategoryData();
            }
            return m_ShapingCategoryList;
        }

        public ShapingCategoryData GetCategoryData(ShapingCategory pCategory)
        {
            if (m_ShapingCategoryList == null)
            {
                InitCategoryData();
            }
            // Linear search in list order; the first matching entry wins, and a category outside
            // the seven returns null.
            foreach (ShapingCategoryData tData in m_ShapingCategoryList)
            {
                if (tData.Category == pCategory)
                {
                    return tData;
                }
            }
            return null;
        }

        public List<ShapingItemData> GetItemList(ShapingCategory pCategory)
        {
            if (m_ShapingItemDatas == null)
            {
                InitItemData();
            }
            // Only Eye, Face, Mouth, Nose and Skin are keyed here, so Eyebrow or Eyecolor gives
            // null; their items are in the makeup table.
            if (m_ShapingItemDatas.ContainsKey(pCategory))
            {
                return m_ShapingItemDatas[pCategory];
            }
            return null;
        }


        private void InitCategoryData()
        {
            if (m_ShapingCategoryList == null)
            {
                m_ShapingCategoryList = new List<ShapingCategoryData>();
            }

            // Eyebrow and Eyecolor each point at their own makeup item prefab, while the five
            // shaping categories share one shaping item prefab.
            ShapingCategoryData tCategoryData1 = new ShapingCategoryData();
            tCategoryData1.Category = ShapingCategory.Eyebrow;
            tCategoryData1.m_IconNormalPath = "Sprite/Category/icon_eyebrows";
            tCategoryData1.m_IconSelectedPath = "Sprite/Category/icon_eyebrows_xz";
            tCategoryData1.m_ItemPrefabsPath = "prefabs/Makeup_Item_Eyebrow";
            ShapingCategoryData tCategoryData2 = new ShapingCategoryData();
            tCategoryData2.Category = ShapingCategory.Eyecolor;
            tCategoryData2.m_IconNormalPath = "Sprite/Category/icon_coloreye";
            tCategoryData2.m_IconSelectedPath = "Sprite/Category/icon_coloreye_xz";
            tCategoryData2.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeColor";
            ShapingCategoryData tCategoryData3 = new ShapingCategoryData();
            tCategoryData3.Category = ShapingCategory.Eye;
            tCategoryData3.m_IconNormalPath = "Sprite/Category/icon_eye";
            tCategoryData3.m_IconSelectedPath = "Sprite/Category/icon_eye_xz";
            tCategoryData3.m_ItemPrefabsPath = "Prefabs/Shaping_Item";
            ShapingCategoryData tCategoryData4 = new ShapingCategoryData();
            tCategoryData4.Category = ShapingCategory.Face;
            tCategoryData4.m_IconNormalPath = "Sprite/Category/icon_faceshapes";
            tCategoryData4.m_IconSelectedPath = "Sprite/Category/icon_faceshapes_xz";
            tCategoryData4.m_ItemPrefabsPath = "Prefabs/Shaping_Item";
            ShapingCategoryData tCategoryData5 = new ShapingCategoryData();
            tCategoryData5.Category = ShapingCategory.Mouth;
            tCategoryData5.m_IconNormalPath = "Sprite/Category/icon_mouth";
            tCategoryData5.m_IconSelectedPath = "Sprite/Category/icon_mouth_xz";
            tCategoryData5.m_ItemPrefabsPath = "Prefabs/Shaping_Item";
            ShapingCategoryData tCategoryData6 = new ShapingCategoryData();
            tCategoryData6.Category = ShapingCategory.Nose;
            tCategoryData6.m_IconNormalPath = "Sprite/Category/icon_nose";
            tCategoryData6.m_IconSelectedPath = "Sprite/Category/icon_nose_xz";
            tCategoryData6.m_ItemPrefabsPath = "Prefabs/Shaping_Item";
            ShapingCategoryData tCategoryData7 = new ShapingCategoryData();
            tCategoryData7.Category = ShapingCategory.Skin;
            tCategoryData7.m_IconNormalPath = "Sprite/Category/icon_skin";
            tCategoryData7.m_IconSelectedPath = "Sprite/Category/icon_skin_xz";
            tCategoryData7.m_ItemPrefabsPath = "Prefabs/Shaping_Item";

            // Insertion order Eyebrow, Eyecolor, Eye, Face, Mouth, Nose, Skin is the order
            // GetCategoryList hands back.
            m_ShapingCategoryList.Add(tCategoryData1);
            m_ShapingCategoryList.Add(tCategoryData2);
            m_ShapingCategoryList.Add(tCategoryData3);
            m_ShapingCategoryList.Add(tCategoryData4);
            m_ShapingCategoryList.Add(tCategoryData5);
            m_ShapingCategoryList.Add(tCategoryData6);
            m_ShapingCategoryList.Add(tCategoryData7);

        }

        private void InitItemData()
        {
            if (m_ShapingItemDatas == null)
            {
                m_ShapingItemDatas = new Dictionary<ShapingCategory, List<ShapingItemData>>();
            }

            List<ShapingItemData> tItemList1 = new List<ShapingItemData>();
            ShapingItemData tItemData;
            // Eye items count down. For example, i = 0 gives index 5 with icon eye_001, and i = 5
            // gives index 0 with eye_006, so list position and m_Index run in opposite directions.
            for (int i = 0; i < 6; i++)
            {
                tItemData = new ShapingItemData();
                tItemData.m_Index = 5 - i;
                tItemData.Category = ShapingCategory.Eye;
                // D3 pads the one-based number to three digits, e.g. i = 0 becomes 001.
                string tPath = string.Format("Sprite/eye/eye_{0:D3}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                tItemList1.Add(tItemData);
            }
            // Dictionary.Add throws on a duplicate key, so this method may run only once per
            // instance, which the null check in GetItemList keeps.
            m_ShapingItemDatas.Add(ShapingCategory.Eye, tItemList1);


            List<ShapingItemData> tItemList2 = new List<ShapingItemData>();
            // Face, mouth and nose items use m_Index equal to list position, e.g. i = 2 gives
            // index 2 and face_003.
            for (int i = 0; i < 6; i++)
            {
                tItemData = new ShapingItemData();
                tItemData.m_Index = i;
                tItemData.Category = ShapingCategory.Face;
                string tPath = string.Format("Sprite/face/face_{0:D3}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                tItemList2.Add(tItemData);
            }
            m_ShapingItemDatas.Add(ShapingCategory.Face, tItemList2);

            List<ShapingItemData> tItemList3 = new List<ShapingItemData>();
            for (int i = 0; i < 6; i++)
            {
                tItemData = new ShapingItemData();
                tItemData.m_Index = i;
                tItemData.Category = ShapingCategory.Mouth;
                string tPath = string.Format("Sprite/mouth/mouth_{0:D3}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                tItemList3.Add(tItemData);
            }
            m_ShapingItemDatas.Add(ShapingCategory.Mouth, tItemList3);

            List<ShapingItemData> tItemList4 = new List<ShapingItemData>();
            for (int i = 0; i < 6; i++)
            {
                tItemData = new ShapingItemData();
                tItemData.m_Index = i;
                tItemData.Category = ShapingCategory.Nose;
                string tPath = string.Format("Sprite/nose/nose_{0:D3}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                tItemList4.Add(tItemData);
            }
            m_ShapingItemDatas.Add(ShapingCategory.Nose, tItemList4);

            List<ShapingItemData> tItemList5 = new List<ShapingItemData>();
            // Skin has eight entries: indexes 0 to 7 and icons skin_001 to skin_008.
            for (int i = 0; i < 8; i++)
            {
                tItemData = new ShapingItemData();
                tItemData.m_Index = i;
                tItemData.Category = ShapingCategory.Skin;
                string tPath = string.Format("Sprite/skin/skin_{0:D3}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                tItemList5.Add(tItemData);
            }
            m_ShapingItemDatas.Add(ShapingCategory.Skin, tItemList5);

        }

        public List<ZenmeNia.TallenorMakeupItemData> GetMakeupItemList(ShapingCategory pCategory)
        {
            if (m_MakeupItemDatas == null)
            {
                InitMakeupItemData();
            }

            // Every category other than Eyebrow maps to the Eyecolor list. For example,
            // ShapingCategory.Face returns the twelve eye-colour items, not null.
            ZenmeNia.TallenorMakeupCategory tCategory = ZenmeNia.TallenorMakeupCategory.Eyecolor;
            if (pCategory == ShapingCategory.Eyebrow)
            {
                tCategory = ZenmeNia.TallenorMakeupCategory.Eyebrow;
            }
            if (m_MakeupItemDatas.ContainsKey(tCategory))
            {
                return m_MakeupItemDatas[tCategory];
            }
            return null;
        }

        private void InitMakeupItemData()
        {
            if (m_MakeupItemDatas == null)
            {
                m_MakeupItemDatas = new Dictionary<ZenmeNia.TallenorMakeupCategory, List<ZenmeNia.TallenorMakeupItemData>>();
            }

            List<ZenmeNia.TallenorMakeupItemData> tItemList1 = new List<ZenmeNia.TallenorMakeupItemData>();
            ZenmeNia.TallenorMakeupItemData tItemData;
            // Twelve eyebrow items, indexes 0 to 11. The icon number is padded to two digits and
            // the texture number to three, so i = 0 gives Sprite/eyebrow/eyebrow_01 and
            // texture/eyebrow/eyebrow_001.
            for (int i = 0; i < 12; i++)
            {
                tItemData = new ZenmeNia.TallenorMakeupItemData();
                tItemData.m_Index = i;
                tItemData.Category = ZenmeNia.TallenorMakeupCategory.Eyebrow;
                string tPath = string.Format("Sprite/eyebrow/eyebrow_{0:D2}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                string tTexturePath = string.Format("texture/eyebrow/eyebrow_{0:d3}", i + 1);
                tItemData.m_TexturePath = tTexturePath;
                tItemList1.Add(tItemData);

            }
            m_MakeupItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyebrow, tItemList1);


            List<ZenmeNia.TallenorMakeupItemData> tItemList2 = new List<ZenmeNia.TallenorMakeupItemData>();
            for (int i = 0; i < 12; i++)
            {
                tItemData = new ZenmeNia.TallenorMakeupItemData();
                tItemData.m_Index = i;
                tItemData.Category = ZenmeNia.TallenorMakeupCategory.Eyecolor;

                // Both numbers use three digits here: i = 0 gives Sprite/eyecolor/coloreye_001 and
                // texture/eye/eye_001.
                string tPath = string.Format("Sprite/eyecolor/coloreye_{0:d3}", i + 1);
                tItemData.m_IconPaths = new string[] { tPath };
                string tTexturePath = string.Format("texture/eye/eye_{0:d3}", i + 1);
                tItemData.m_TexturePath = tTexturePath;
                tItemList2.Add(tItemData);

            }
            m_MakeupItemDatas.Add(ZenmeNia.TallenorMakeupCategory.Eyecolor, tItemList2);
        }
        /// <summary>
        /// Each branch sets the same layout: RectOffset of left 0, right 0, top 25 and bottom 25,
        /// 210 by 180 cells, and zero spacing. A new GridInfo is built on every call.
        /// </summary>
        public static GridInfo GetGridInfo(ShapingCategory category)
        {

            GridInfo gridInfo;
            gridInfo = new GridInfo();
            switch (category)
            {
                case ShapingCategory.Eyebrow:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 25, 25);
                        gridInfo.cellSize = new Vector2(210f, 180f);
                        gridInfo.spacing = new Vector2(0, 0f);
                    }
                    break;
                case ShapingCategory.Eyecolor:
                    {
                        gridInfo.padding = new RectOffset(0, 0, 25, 25);
                        gridInfo.cellSize = new Vector2(210f, 180f);
                        gridInfo.spacing = new Vector2(0, 0f);
                    }
                    break;
                default:
                    gridInfo.padding = new RectOffset(0, 0, 25, 25);
                    gridInfo.cellSize = new Vector2(210f, 180f);
                    gridInfo.spacing = new Vector2(0, 0f);
                    break;
            }
            return gridInfo;
        }
    }
}
