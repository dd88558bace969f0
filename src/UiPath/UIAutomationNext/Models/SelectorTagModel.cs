using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Represents a tag from a selector. Do not use directly, but through <see cref="SelectorModel"/>
    /// </summary>
    internal class SelectorTagModel
    {
        /// <summary>
        /// Keys are name plus prefix, so one name can carry a plain value and several prefixed
        /// ones, as in a fuzzy attribute.
        /// </summary>
        private readonly Dictionary<AttributeKey, SelectorTagAttributeModel> _attributes;

        public SelectorTagModel(string tag)
        {
            Tag = tag;
            _attributes = new Dictionary<AttributeKey, SelectorTagAttributeModel>();
        }

        public SelectorTagModel(SelectorTagModel toClone)
        {
            Tag = toClone.Tag;
            // The dictionary is copied but attribute objects are shared; that is sound only
            // because attributes have no setters.
            _attributes = toClone._attributes.ToDictionary(a => a.Key, a => a.Value);
        }

        /// <summary>
        /// Tag name
        /// </summary>
        public string Tag { get; }

        /// <summary>
        /// Clones the tag attributes
        /// </summary>
        /// <returns></returns>
        public SelectorTagModel Clone() => new SelectorTagModel(this);

        /// <summary>
        /// Gets a collection of the attributes from the tag
        /// </summary>
        public IEnumerable<SelectorTagAttributeModel> Attributes => _attributes.Values;

        /// <summary>
        /// The number of attributes
        /// </summary>
        public int AttributesCount => _attributes.Count;

        /// <summary>
        /// Adds an attribute, with no prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddAttribute(string name, string value) => AddAttribute(name, null, value);

        /// <summary>
        /// Adds a fuzzy attribute
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="accuracy"></param>
        public void AddFuzzyAttribute(string name, string value, double accuracy)
        {
            // Example: accuracy 0.75 gives fuzzylevel "0.8", one decimal and a dot regardless of
            // culture.
            AddAttribute(name, null, value);
            AddAttribute(name, "matching", "fuzzy");
            AddAttribute(name, "fuzzylevel", accuracy.ToString("0.0", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds an attribute, with a given prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="prefix"></param>
        /// <param name="value"></param>
        public void AddAttribute(string name, string? prefix, string value)
        {
            var key = new AttributeKey(name, prefix);
            // Adding an existing name and prefix overwrites its value instead of throwing.
            _attributes[key] = new SelectorTagAttributeModel(name, prefix, value);
        }

        /// <summary>
        /// Gets the attribute value, which has no prefix
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string? GetAttribute(string name)
        {
            return GetAttribute(name, null);
        }

        /// <summary>
        /// Gets the attribute value, which has a given prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public string? GetAttribute(string name, string? prefix)
        {
            var key = new AttributeKey(name, prefix);
            _attributes.TryGetValue(key, out var attr);

            return attr?.Value;
        }

        /// <summary>
        /// Tries to replace the value of an existent attribute, which has no prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ReplaceAttribute(string name, string value)
        {
            return ReplaceAttribute(name, null, value);
        }

        /// <summary>
        /// Tries to replace the value of an existent attribute, which has a given prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="prefix"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ReplaceAttribute(string name, string? prefix, string value)
        {
            var key = new AttributeKey(name, prefix);

            // Only existing attributes are replaced; a missing one is left absent and false is
            // returned.
            if (!_attributes.TryGetValue(key, out var _))
                return false;

            _attributes[key] = new SelectorTagAttributeModel(name, prefix, value);
            return true;
        }

        /// <summary>
        /// Removes an attribute, which has no prefix
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool RemoveAttribute(string name)
        {
            return RemoveAttribute(name, null);
        }

        /// <summary>
        /// Removes all attributes matching the predicate
        /// </summary>
        /// <param name="toRemove"></param>
        /// <returns>Number of attributes that were removed</returns>
        public int RemoveAttributes(Func<SelectorTagAttributeModel, bool> toRemove)
        {
            var cnt = 0;
            // Matches are copied to an array so removal does not alter the dictionary while it is
            // enumerated.
            _attributes.Values.ToArray().Where(toRemove).ForEach(a =>
            {
                if (RemoveAttribute(a))
                    cnt++;
            });
            return cnt;
        }

        /// <summary>
        /// Removes an existent attribute
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public bool RemoveAttribute(SelectorTagAttributeModel attribute)
        {
            return RemoveAttribute(attribute.Name, attribute.Prefix);
        }

        /// <summary>
        /// Removes an attribute, which has a given prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public bool RemoveAttribute(string name, string? prefix)
        {
            var key = new AttributeKey(name, prefix);
            return _attributes.Remove(key);
        }

        /// <summary>
        /// Checks if an attribute exists, which has no prefix
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            return Contains(name, null);
        }

        /// <summary>
        /// Checks if an attribute exists, which has a given prefix
        /// </summary>
        /// <param name="name"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public bool Contains(string name, string? prefix)
        {
            var key = new AttributeKey(name, prefix);
            return _attributes.ContainsKey(key);
        }

        /// <summary>
        /// Removes all attributes
        /// </summary>
        public void ClearAttributes()
        {
            _attributes.Clear();
        }

        /// <summary>
        /// Checks if the tag (without the omitted attributes) is the same as another
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsEqual(SelectorTagModel? other)
        {
            // Counts include omitted attributes, so two tags differing only in the number of
            // omitted attributes are not equal.
            if (Tag != other?.Tag || AttributesCount != other?.AttributesCount)
                return false;

            foreach (var kvp in _attributes)
            {
                // Omitted attributes are skipped only in the value comparison.
                if (kvp.Value.IsOmitted)
                    continue;

                if (!other._attributes.TryGetValue(kvp.Key, out var otherValue) || kvp.Value.Value != otherValue.Value)
                    return false;
            }

            return true;
        }

        public override string ToString()
        {
            return $"Tag: {Tag}, Attributes[ {string.Join(", ", _attributes.Values.Select(v => v.ToString()))} ]";
        }

        private class AttributeKey : IEquatable<AttributeKey>
        {
            public AttributeKey(string name, string? prefix)
            {
                Name = name;
                // An empty or whitespace prefix equals no prefix, so "" from parsing and null from
                // callers find the same entry.
                Prefix = string.IsNullOrWhiteSpace(prefix) ? null : prefix;
            }

            public string Name { get; }
            public string? Prefix { get; }

            public override bool Equals(object? obj) => Equals(obj as AttributeKey);

            public bool Equals(AttributeKey? other)
            {
                if (other is null) return false;
                if (ReferenceEquals(this, other)) return true;
                return Name == other.Name && Prefix == other.Prefix;
            }

            public override int GetHashCode()
            {
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Prefix != null ? Prefix.GetHashCode() : 0);
            }
        }
    }
}
