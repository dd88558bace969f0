/*
 * Runs an action on each item of a sequence in order; a null sequence does nothing, while a null
 * action throws on the first item.
 */
using System;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            if (enumerable == null)
            {
                return;
            }

            foreach (var item in enumerable)
            {
                action.Invoke(item);
            }
        }
    }
}
