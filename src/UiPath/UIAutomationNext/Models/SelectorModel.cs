using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Represents a selector model. It basically represents a list of <see cref="SelectorTagModel"/>
    /// </summary>
    internal class SelectorModel
    {
        private readonly List<SelectorTagModel> _tags;

        internal SelectorModel(IEnumerable<SelectorTagModel>? tags)
        {
            // Tags are cloned so later edits to this model do not change the caller's tag objects.
            _tags = (tags?.Select(t => t.Clone()) ?? Enumerable.Empty<SelectorTagModel>()).ToList();
        }
        
        /// <summary>
        /// The selector in plain text
        /// </summary>
        public string AsText => ToXml();

        /// <summary>
        /// Indicates if selector has index
        /// </summary>
        public bool HasIndex => Tags.Any(t => t.Contains(UiNodeAttribute.Index));

        public IReadOnlyList<SelectorTagModel> Tags => _tags;
        
        /// <summary>
        /// Converts a selector model into xml
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public string ToXml(SelectorToXmlOptions options = SelectorToXmlOptions.IncludeOmittedAttributes) => SelectorService.ToXml(Tags, options);

        /// <summary>
        /// Converts to a xml, but skips some number of tags
        /// </summary>
        /// <param name="skipTagsCount"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public string ToPartialXml(int skipTagsCount, SelectorToXmlOptions options = SelectorToXmlOptions.IncludeOmittedAttributes)
        {
            // Skipping more tags than exist gives an empty string.
            return SelectorService.ToXml(Tags.Skip(skipTagsCount).ToArray(), options);
        }

        /// <summary>
        /// Indicates if an attribute is used in the selector
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public bool IsAttributeUsed(UiNodeAttribute attribute)
        {
            return Tags.Any(t => t.Contains(attribute));
        }

        public override string ToString()
        {
            // TagPerLine alone drops omitted attributes from this text.
            return ToXml(SelectorToXmlOptions.TagPerLine);
        }
    }
}
