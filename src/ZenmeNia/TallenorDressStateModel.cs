using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
    /// <summary>
    /// Lock state of dress items by item id: bought items are saved; items unlocked for now (by a
    /// rewarded video) are kept for the session until ClearTempUnlockFlags.
    /// </summary>
    public class TallenorDressStateModel : StateModel<TallenorDressStateData>, ITallenorLockStateModel
    {
        private readonly HashSet<string> m_TempUnlocked = new HashSet<string>();

        public void TempUnlockItem(string itemId)
        {
            m_TempUnlocked.Add(itemId);
        }

        public bool IsTempUnlocked(string itemId)
        {
            return m_TempUnlocked.Contains(itemId);
        }

        public void ClearTempUnlockFlags()
        {
            m_TempUnlocked.Clear();
        }

        public void PurchaseItem(string itemId)
        {
            if (!_data.purchasedItems.Contains(itemId))
            {
                _data.purchasedItems.Add(itemId);
                Save();
            }
        }

        public bool IsItemPurchased(string itemId)
        {
            return _data.purchasedItems.Contains(itemId);
        }
    }
}
