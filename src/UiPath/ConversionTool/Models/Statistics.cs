/*
 * Extends the per-activity tally with one counter for each of seven change kinds. Each Add call
 * scans a file's changes once per counter and then hands the same changes to the base tally. One
 * instance can collect a single file, through the constructor or From, or a whole project through
 * repeated Add calls. Two instances are equal when all seven counters match and their activity
 * tallies agree. In that comparison, a zero count on one side matches an absent key on the other.
 */
using Newtonsoft.Json;
using System.Linq;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Enums;
using UiPath.ConversionTool.Extensions;

namespace UiPath.ConversionTool.Models
{
    internal class Statistics : StatisticsBase, System.IEquatable<Statistics>
    {

        public Statistics()
        {
        }
        /// <summary>
        /// This constructor goes through the overridden Add, so the counters and the activity tally
        /// are both filled.
        /// </summary>
        public Statistics(FileChanges changes)
        {
            Add(changes);
        }
        /// <summary>
        /// Include makes zero counts appear in the JSON even when the serializer is set to drop
        /// default values.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int BrowserTypeChangeCount { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int SelectorChangesCount { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int KillProcessCount { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int VariableDefaultCount { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int DeletedHashFileCount { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int ContentHashChangesCount { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int DisplayNameChangeCount { get; set; }

        /// <summary>
        /// For example, two Selector changes on NClick plus one BrowserType change on NBrowser give
        /// SelectorChangesCount 2, BrowserTypeChangeCount 1 and ActivityTypes {NClick: 2, NBrowser:
        /// 1}. The kinds CvElementType, CvDescriptor, Category and LocalServerDependency have no
        /// counter of their own. They still show up in ActivityTypes.
        /// </summary>
        public override void Add(FileChanges changes)
        {
            BrowserTypeChangeCount += changes.Changes.Count(c => c.Type == ChangeType.BrowserType);
            SelectorChangesCount += changes.Changes.Count(c => c.Type == ChangeType.Selector);
            KillProcessCount += changes.Changes.Count(c => c.Type == ChangeType.KillProcess);
            VariableDefaultCount += changes.Changes.Count(c => c.Type == ChangeType.VariableDefault);
            ContentHashChangesCount += changes.Changes.Count(c => c.Type == ChangeType.ContentHash);
            DeletedHashFileCount += changes.Changes.Count(c => c.Type == ChangeType.DeleteHashFile);
            DisplayNameChangeCount += changes.Changes.Count(c => c.Type == ChangeType.DisplayName);
            base.Add(changes);
        }

        public static Statistics From(FileChanges changes)
        {
            return new Statistics(changes);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Statistics);
        }

        public bool Equals(Statistics other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            if (BrowserTypeChangeCount == other.BrowserTypeChangeCount &&
                SelectorChangesCount == other.SelectorChangesCount &&
                KillProcessCount == other.KillProcessCount &&
                VariableDefaultCount == other.VariableDefaultCount &&
                DeletedHashFileCount == other.DeletedHashFileCount &&
                ContentHashChangesCount == other.ContentHashChangesCount &&
                DisplayNameChangeCount == other.DisplayNameChangeCount)
                return ActivityTypes.Equals(other.ActivityTypes, (p) => p.Value == 0);

            return false;
        }

        public override int GetHashCode()
        {
            // The hash uses two of the counters that Equals compares, so equal instances hash
            // alike.
            return BrowserTypeChangeCount.GetHashCode() ^
                SelectorChangesCount.GetHashCode();
        }
    }
}
