using System.Collections.Generic;

namespace ZenmeNia
{
    /// <summary>
    /// A lock state model that saves nothing: items unlocked by a rewarded video stay unlocked for
    /// the session (ButtonStateData), items bought here only for the life of this model.
    /// </summary>
    public class TempStateModel : ITallenorLockStateModel
    {
        private readonly HashSet<string> m_Purchased = new HashSet<string>();

        public void TempUnlockItem(string itemId)
        {
            ButtonStateData.Instance.SetState(itemId, true);
        }

        public bool IsTempUnlocked(string itemId)
        {
            return ButtonStateData.Instance.GetState(itemId);
        }

        public void ClearTempUnlockFlags()
        {
            ButtonStateData.Instance.Clear();
        }

        public void PurchaseItem(string itemId)
        {
            m_Purchased.Add(itemId);
        }

        public bool IsItemPurchased(string itemId)
        {
            return m_Purchased.Contains(itemId);
        }
    }
}
