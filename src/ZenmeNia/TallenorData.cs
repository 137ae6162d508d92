using System.Collections.Generic;

namespace ZenmeNia
{
    public static class TallenorData
    {
        /// <summary>
        /// A random element of the list; an empty or missing list gives the type's default.
        /// </summary>
        public static T GetRandomItem<T>(IList<T> items)
        {
            if (items == null || items.Count == 0)
            {
                return default(T);
            }
            return items[UnityEngine.Random.Range(0, items.Count)];
        }
    }
}
