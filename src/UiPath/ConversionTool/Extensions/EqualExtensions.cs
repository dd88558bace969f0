/*
 * Provides structural equality helpers for read-only collections and dictionaries. Both helpers
 * treat the same reference as equal and a single null as unequal. Collection items are matched
 * regardless of order. The dictionary helper checks both directions and takes an optional
 * predicate that can excuse a mismatched entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace UiPath.ConversionTool.Extensions
{
    static class EqualExtensions
    {
        public static bool Equals<T>(this IReadOnlyCollection<T> collection1, IReadOnlyCollection<T> collection2)
        {
            if (ReferenceEquals(collection1, collection2))
                return true;
            if (collection1 == null || collection2 == null)
                return false;
            if (collection1.Count != collection2.Count)
                return false;
            // Items are not paired one-to-one: every item of the first must have some equal item
            // in the second. Since only counts and membership are checked, [a, a, b] and [a, b, b]
            // compare as equal.
            foreach (var item1 in collection1)
            {
                if (!collection2.Any(item2 => item1.Equals(item2)))
                    return false;
            }
            return true;
        }

        public static bool Equals<T, K>(this Dictionary<T, K> dict1, Dictionary<T, K> dict2, System.Func<KeyValuePair<T, K>, bool> missingKeyIgnore = null)
        {
            if (ReferenceEquals(dict1, dict2))
                return true;

            if (dict1 == null || dict2 == null)
                return false;

            // The entry counts are not compared, so both loops are needed: the first catches
            // entries that are missing or different in dict2, and the second catches entries
            // present only in dict2.
            foreach (var p in dict1)
            {
                if (!dict2.TryGetValue(p.Key, out var value) || !Equals(p.Value,value))
                {
                    // The predicate receives the mismatched entry from whichever side is being
                    // scanned. Statistics passes p => p.Value == 0, so a zero count on one side
                    // matches an absent key on the other.
                    if (missingKeyIgnore == null || !missingKeyIgnore(p))
                        return false;
                }
            }

            foreach (var p in dict2)
            {
                if (!dict1.TryGetValue(p.Key, out var value) || !Equals(p.Value, value))
                {
                    if (missingKeyIgnore == null || !missingKeyIgnore(p))
                        return false;
                }
            }

            return true;
        }
    }
}
