using Game;

namespace ZenmeNia
{
    /// <summary>
    /// The lock of one item: its id, how it is unlocked (free, rewarded video, or the store product
    /// storeProductId) and the key it is reported under.
    /// </summary>
    public class TallenorLockableItemData
    {
        public string itemId;
        public TallenorStoreID storeProductId;
        public int price;
        public TallenorLockType lockType;
        public string flurryKey;
    }
}
