/*
 * Holds the ids of bought dress items as a saveable record; the dress state model appends ids to
 * it and saves, and Clone returns a copy.
 */
using System.Collections.Generic;
using TabTale;

namespace ZenmeNia
{
    /// <summary>
    /// The dress items bought, saved under the state name "TallenorDressState".
    /// </summary>
    public class TallenorDressStateData : IStateData
    {
        public List<string> purchasedItems = new List<string>();

        public string GetStateName()
        {
            return "TallenorDressState";
        }

        public string ToLogString()
        {
            return "purchased:" + purchasedItems.Count;
        }

        public IStateData Clone()
        {
            // The copy gets its own list, so adding to the clone leaves this record's list
            // unchanged.
            return new TallenorDressStateData { purchasedItems = new List<string>(purchasedItems) };
        }
    }
}
