using System;
using Game;
using TabTale;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// The lock of an item button, on a child of the button. The item counts as bought when it is
    /// free, its store product is bought, or its state model has it bought or unlocked for now.
    /// Work (or TryUnlock) on a locked item asks for the unlock: a rewarded video when one is ready
    /// for an RV item, which releases it (onTempUnlocked, then OnReleased); the store for an IAP
    /// item. m_RVLock and m_IAPLock show which lock is in force.
    /// </summary>
    public class GameButtonStateControl : GameView, ITallenorLockableStateControl
    {
        [SerializeField]
        private GameObject m_RVLock;
        [SerializeField]
        private GameObject m_IAPLock;

        public Action OnReleased;
        public Action onTempUnlocked;

        [Inject]
        public TallenorStoreUpdateStateSignal storeUpdateSignal { get; set; }

        private TallenorLockableItemData m_Data;
        private ITallenorLockStateModel m_StateModel;

        public bool IsPurchased
        {
            get
            {
                return m_Data == null || m_Data.lockType == TallenorLockType.Non
                    || TallenorStoreControl.Instance.IsPurchased(m_Data.storeProductId)
                    || m_StateModel.IsItemPurchased(m_Data.itemId) || m_StateModel.IsTempUnlocked(m_Data.itemId);
            }
        }

        public void InitState(TallenorLockableItemData data, ITallenorLockStateModel stateModel)
        {
            m_Data = data;
            m_StateModel = stateModel;
            Refresh();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            storeUpdateSignal.AddListener(Refresh);
        }

        protected override void RemoveListeners()
        {
            storeUpdateSignal.RemoveListener(Refresh);
            base.RemoveListeners();
        }

        public void Work()
        {
            TryUnlock();
        }

        public void TryUnlock()
        {
            if (IsPurchased)
            {
                return;
            }
            if (m_Data.lockType == TallenorLockType.RV)
            {
                TallenorMainController.AdsControl.RequesetRV(this);
            }
            else
            {
                TallenorMainController.Instance.ShowMainStorePopup(transform.position, m_Data.storeProductId);
            }
        }

        public string GetRVKey()
        {
            return m_Data.flurryKey;
        }

        public void OnRvReleased()
        {
            m_StateModel.TempUnlockItem(m_Data.itemId);
            Refresh();
            if (onTempUnlocked != null)
            {
                onTempUnlocked();
            }
            if (OnReleased != null)
            {
                OnReleased();
            }
        }

        private void Refresh()
        {
            bool locked = !IsPurchased;
            if (m_RVLock != null)
            {
                m_RVLock.SetActive(locked && m_Data.lockType == TallenorLockType.RV);
            }
            if (m_IAPLock != null)
            {
                m_IAPLock.SetActive(locked && m_Data.lockType == TallenorLockType.IAP);
            }
        }
    }
}
