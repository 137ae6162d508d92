// Stand-in for the TabTale framework (not rebuilt): GetRandomItem, a random element of a list.
using System.Collections.Generic;

namespace TabTale
{
    public static class CollectionExtensions
    {
        // An empty list gives the type's default.
        public static T GetRandomItem<T>(this IList<T> list)
            => list == null || list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
    }
}
