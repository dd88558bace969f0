/*
 * Records an activity property that was flagged but not changed, with its value. Equality compares
 * all four fields. The hash uses only the display and property names, which is a subset of those
 * fields, so it stays consistent with equality.
 */
using UiPath.ConversionTool.Contracts;

namespace UiPath.ConversionTool.Models
{
    internal class Warning: IActivityData
    {
        public string ActivityType { get; set; }
        public string DisplayName { get; set; }
        public string PropertyName { get; set; }
        public string Value { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as Warning);
        }

        /// <summary>
        /// This overload is protected, but callers using Equals(object) reach it through the
        /// override. EqualExtensions also reaches it that way.
        /// </summary>
        protected bool Equals(Warning other)
        {
            return other != null &&
                ActivityType == other.ActivityType &&
                   DisplayName == other.DisplayName &&
                   PropertyName == other.PropertyName &&
                   Value == other.Value;
        }

        public override int GetHashCode()
        {
            return (DisplayName ?? string.Empty).GetHashCode() ^
                   (PropertyName ?? string.Empty).GetHashCode();
        }
    }
}
