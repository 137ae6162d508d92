using System.Collections.Generic;

namespace ZenmeNia
{
    /// <summary>
    /// The dress items one scene offers, by category, in catalogue order.
    /// </summary>
    public class TallenorDressSceneHolder
    {
        private readonly Dictionary<string, List<TallenorDressItemHolder>> m_Items = new Dictionary<string, List<TallenorDressItemHolder>>();

        public void AddItem(string itemId)
        {
            string category = TallenorDressItemModelSet.GetCategory(itemId);
            if (!m_Items.ContainsKey(category))
            {
                m_Items.Add(category, new List<TallenorDressItemHolder>());
            }
            m_Items[category].Add(new TallenorDressItemHolder(itemId));
        }

        /// <summary>
        /// An unknown category gives an empty list.
        /// </summary>
        public List<TallenorDressItemHolder> GetItemHolders(string category)
        {
            return m_Items.GetValue(category) ?? new List<TallenorDressItemHolder>();
        }
    }
}
