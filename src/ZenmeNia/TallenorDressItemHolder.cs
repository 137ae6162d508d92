namespace ZenmeNia
{
    /// <summary>
    /// A catalogue entry: one dress item a scene offers.
    /// </summary>
    public class TallenorDressItemHolder
    {
        public readonly string id;

        public TallenorDressItemHolder(string itemId)
        {
            id = itemId;
        }
    }
}
