using System.Collections.Generic;

namespace ZenmeNia
{
    public static class TallenorDictionaryExtensions
    {
        /// <summary>
        /// The value under the key, or the type's default for a missing key.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
        {
            TValue value;
            return dic.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
