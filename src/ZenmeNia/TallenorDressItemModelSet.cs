using System.Collections.Generic;
using Game;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// One dress item worn by a role: its id, category and cover layer, the model objects it put
    /// on the role and their renderers. The dress art is not in the project, so each model is a
    /// blank object with one skinned renderer whose material and mesh (a flat unit square facing forward) are named after the item.
    /// </summary>
    public class TallenorDressItemModelSet
    {
        public readonly string id;
        public readonly string category;
        public readonly TallenorDressCoverLayer coverLayer;
        public readonly List<GameObject> Models = new List<GameObject>();
        public readonly List<SkinnedMeshRenderer> ItemRenderers = new List<SkinnedMeshRenderer>();
        private bool m_IsActive = true;

        public TallenorDressItemModelSet(string itemId)
        {
            id = itemId;
            category = GetCategory(itemId);
            coverLayer = GetCoverLayer(category);
        }

        public bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                m_IsActive = value;
                foreach (GameObject model in Models)
                {
                    if (model != null)
                    {
                        model.SetActive(value);
                    }
                }
            }
        }

        /// <summary>
        /// An item id is its category followed by number groups: "hair_002_001" is in "hair",
        /// "hospital_dress_001" in "hospital_dress", "towel" in "towel".
        /// </summary>
        public static string GetCategory(string itemId)
        {
            string[] parts = itemId.Split('_');
            int count = parts.Length;
            while (count > 1 && IsNumber(parts[count - 1]))
            {
                count--;
            }
            return string.Join("_", parts, 0, count);
        }

        private static bool IsNumber(string part)
        {
            if (part.Length == 0)
            {
                return false;
            }
            foreach (char c in part)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        private static TallenorDressCoverLayer GetCoverLayer(string category)
        {
            switch (category)
            {
                case "glasses": return TallenorDressCoverLayer.Head_Glasses;
                case "top": return TallenorDressCoverLayer.Top_Underwear;
                case "jacket": return TallenorDressCoverLayer.Top_Coat;
                case "necklace": return TallenorDressCoverLayer.Top_Necklace;
            }
            return TallenorDressCoverLayer.None;
        }
    }
}
