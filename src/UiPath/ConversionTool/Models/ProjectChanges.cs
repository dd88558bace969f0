/*
 * Gathers the results for each file of a project together with one running statistics object. Add
 * is the path that keeps the two in step. Equality compares the file results regardless of order,
 * plus the global statistics.
 */
using System.Collections.Generic;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Extensions;

namespace UiPath.ConversionTool.Models
{
    internal class ProjectChanges: System.IEquatable<ProjectChanges>
    {
        /// <summary>
        /// The statistics object is used as given and keeps accumulating from here on. Its
        /// GetHashCode also serves as this object's hash.
        /// </summary>
        public ProjectChanges(StatisticsBase statistics)
        {
            GlobalStatistics = statistics;
        }
        public List<FileChanges> FileChanges { get; set; } = new List<FileChanges>();
        public StatisticsBase GlobalStatistics { get; }

        /// <summary>
        /// Adding directly to the FileChanges list skips the global tally. Going through this
        /// method updates both the list and the statistics.
        /// </summary>
        public void Add(FileChanges changes)
        {
            FileChanges.Add(changes);
            GlobalStatistics.Add(changes);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProjectChanges);
        }

        public bool Equals(ProjectChanges other)
        {
            return other != null &&
                   EqualExtensions.Equals<FileChanges>(FileChanges, other.FileChanges) &&
                   object.Equals(GlobalStatistics, other.GlobalStatistics);
        }

        public override int GetHashCode()
        {
            return GlobalStatistics.GetHashCode();
        }
    }
}
