/*
 * Holds the result for one file: its path, its statistics, and the lists of changes and warnings.
 * Two results are equal when their statistics and paths match and their change and warning lists
 * hold the same items in any order. The hash comes from the path alone.
 */
using System.Collections.Generic;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Extensions;

namespace UiPath.ConversionTool.Models
{
    internal class FileChanges : System.IEquatable<FileChanges>
    {
        public string FilePath { get; set; }
        public StatisticsBase Statistics { get; set; }
        public List<Change> Changes { get; set; }
        public List<Warning> Warnings { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as FileChanges);
        }

        public bool Equals(FileChanges other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Statistics is compared first, through its own Equals. The lists are then compared by
            // membership with EqualExtensions, so the order of changes does not matter.
            return Statistics.Equals(other.Statistics) &&
                   FilePath == other.FilePath &&
                   EqualExtensions.Equals<Change>(Changes, other.Changes) &&
                   EqualExtensions.Equals<Warning>(Warnings, other.Warnings);
        }
        public override int GetHashCode()
        {
            // A null path hashes like an empty string.
            return FilePath?.GetHashCode() ?? string.Empty.GetHashCode();
        }
    }
}
