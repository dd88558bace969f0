/*
 * Counts changes per activity type. The counting method is virtual, so a subclass can add its own
 * tallies and then call this base version.
 */
using System.Collections.Generic;
using UiPath.ConversionTool.Models;

namespace UiPath.ConversionTool.Contracts
{
    abstract class StatisticsBase
    {
        public Dictionary<string, int> ActivityTypes { get; set; } = new Dictionary<string, int>();
        public virtual void Add(FileChanges changes)
        {
            // Every change adds one to its activity type's count. For changes on activities A, A
            // and B, the result is {A: 2, B: 1}, and the counts build up over repeated calls.
            foreach (var change in changes.Changes)
            {
                if (!ActivityTypes.TryGetValue(change.ActivityType, out int count))
                    ActivityTypes[change.ActivityType] = 1;
                else
                    ActivityTypes[change.ActivityType] = count + 1;
            }
        }
    }
}
