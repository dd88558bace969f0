/*
 * Records one edit made to an activity: its kind, the activity, the property, and the old and new
 * values, or a file to delete. It serializes to JSON with the kind written by name and null fields
 * left out. Equality compares every field, while the hash uses only the display and property
 * names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Enums;

namespace UiPath.ConversionTool.Models
{
    internal class Change : IActivityData
    {
        /// <summary>
        /// The enum is written as its name, such as "Selector", instead of its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ChangeType Type { get; set; }
        public string ActivityType { get; set; }
        /// <summary>
        /// Null optional fields are left out of the JSON entirely.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DisplayName { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PropertyName { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Original { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FileToDelete { get; set; }

        public override bool Equals(object obj)
        {
            return obj is Change other &&
                   Type == other.Type &&
                   ActivityType == other.ActivityType &&
                   DisplayName == other.DisplayName &&
                   PropertyName == other.PropertyName &&
                   Original == other.Original &&
                   Value == other.Value &&
                   FileToDelete == other.FileToDelete;
        }

        public override int GetHashCode()
        {
            // The hash uses a subset of the fields that Equals compares, so equal changes still
            // share a hash. Null names hash like empty strings.
            return (DisplayName ?? string.Empty).GetHashCode() ^
                   (PropertyName ?? string.Empty).GetHashCode();
        }
    }
}
