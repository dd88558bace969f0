namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Represents an attribute of a tag from a <see cref="SelectorTagModel"/>
    /// </summary>
    internal class SelectorTagAttributeModel
    {
        /// <summary>
        /// Creates an instance of <see cref="SelectorTagAttributeModel"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="prefix"></param>
        /// <param name="value"></param>
        public SelectorTagAttributeModel(string name, string prefix, string value)
        {
            Name = name;
            Prefix = prefix;
            Value = value;
        }

        /// <summary>
        /// The attribute name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The attribute prefix
        /// </summary>
        public string Prefix { get; }

        /// <summary>
        /// The attribute value
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Comparison is exact and case-sensitive.
        /// </summary>
        public bool IsOmitted => "omit".Equals(Prefix);
        
        public override string ToString()
        {
            return $"Name: {Name}, Prefix: {Prefix}, Value: {Value}";
        }
    }
}
