/*
 * Converts selector text, a run of XML tags with optionally prefixed attributes, to tag models and
 * back, and anonymizes attribute values. Parsing and serializing both use a root that declares
 * each known prefix as a namespace whose URI equals the prefix, so prefixes survive the round
 * trip. The Try methods trace failures and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// A service for manipulating selectors
    /// </summary>
    internal class SelectorService
    {
        private const string RootAttributes =
            "xmlns='' xmlns:omit='omit' xmlns:matching='matching' xmlns:fuzzylevel='fuzzylevel' xmlns:casesensitive='casesensitive' xmlns:check='check'";

        /// <summary>
        /// Attribute names whose values TryAnonymize leaves unchanged.
        /// </summary>
        private static readonly HashSet<string> s_attributesWithOriginalValue = new HashSet<string>
        {
            "idx",
            "app",
            "tag",
            "class",
            "cls",
            "aastate",
            "javastate",
            "role"
        };

        public const string FuzzyChecksPrefix = "check";
        
        /// <summary>
        /// Tries to create a model from a xml selector
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool TryCreate(string selector, out SelectorModel? model)
        {
            model = null;

            try
            {
                // GetTags is lazy, but the SelectorModel constructor materializes it with ToList,
                // so XML and content errors are raised here, inside the try.
                model = Create(selector);
                return true;
            }
            catch (Exception ex)
            {
                ex.Trace();
                return false;
            }
        }

        /// <summary>
        /// Tries to anonymize a selector
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool TryAnonymize(string selector, out SelectorModel? model)
        {
            if (!TryCreate(selector, out model))
                return false;

            // ToArray snapshots each tag's attributes, so the loop does not read the live
            // dictionary while ReplaceAttribute rewrites it; prefixes are kept.
            model!.Tags.ForEach(tag =>
            {
                tag.Attributes.ToArray().ForEach(att =>
                {
                    if (!s_attributesWithOriginalValue.Contains(att.Name))
                        tag.ReplaceAttribute(att.Name, att.Prefix, att.Value.Anonymize());
                });
            });

            return true;
        }

        public string Anonymize(string selector)
        {
            // Unparsable input is returned unchanged.
            if (!TryAnonymize(selector, out SelectorModel? model))
                return selector;

            return model!.AsText;
        }

        public bool AttributeKeepsOriginalValue(string? attribute)
        {
            // The name is compared after lower-casing.
            return s_attributesWithOriginalValue.Contains(attribute?.ToLowerInvariant());
        }

        /// <summary>
        /// Creates a model from a xml selector
        /// </summary>
        /// <param name="selector"></param>
        /// <returns></returns>
        public SelectorModel Create(string selector) => new SelectorModel(GetTags(selector));

        /// <summary>
        /// Converts a selector model into xml
        /// </summary>
        /// <param name="tags"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        internal static string ToXml(IReadOnlyCollection<SelectorTagModel> tags, SelectorToXmlOptions options = SelectorToXmlOptions.UiDefault)
        {
            // An empty list yields an empty string, not a bare root element.
            if (tags.Count == 0)
                return string.Empty;

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml($"<root {RootAttributes}/>");

            tags.ForEach(t =>
            {
                var tagElem = xmlDoc.CreateElement(t.Tag);
                t.Attributes.Where(a => !a.IsOmitted || options.HasFlag(SelectorToXmlOptions.IncludeOmittedAttributes)).ForEach(a =>
                {
                    // The second argument is a namespace URI; because the root declares
                    // xmlns:omit='omit' and the like, the writer emits the matching prefix, e.g.
                    // omit:id.
                    var newAtt = xmlDoc.CreateAttribute(a.Name, a.Prefix);
                    newAtt.Value = a.Value;
                    tagElem.SetAttributeNode(newAtt);
                });

                xmlDoc.DocumentElement!.AppendChild(tagElem);
            });

            // TagPerLine puts each tag on its own line; otherwise the tags are concatenated.
            var separator = options.HasFlag(SelectorToXmlOptions.TagPerLine) ? Environment.NewLine : string.Empty;
            return FormatString(xmlDoc, separator);
        }

        private static string FormatString(XmlDocument? doc, string separator)
        {
            var sBuilder = new StringBuilder();
            var xmlSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = true,
                IndentChars = "",
                NewLineChars = separator,
                NewLineHandling = NewLineHandling.Replace
            };
            using (var xWriter = XmlWriter.Create(sBuilder, xmlSettings))
            {
                doc!.Save(xWriter);
            }

            var str = sBuilder.ToString();
            // The first '>' closes the root start tag, so everything up to it is dropped.
            // Apostrophes in values are escaped before double quotes become single quotes;
            // XmlWriter already writes quotes inside values as &quot;, so afterwards every single
            // quote is a delimiter.
            return str
                .Substring(str.IndexOf('>') + 1) // remove xml version element
                .TrimStart()          // remove tabs
                .Replace("</root>", "")
                .Replace("'", "&apos;") // replace ' with &apos;
                .Replace('"', '\'');
        }

        private static IEnumerable<SelectorTagModel> GetTags(string selector)
        {
            if (string.IsNullOrWhiteSpace(selector))
                yield break;

            // A null resolver keeps LoadXml from resolving external entities.
            var xmlDoc = new XmlDocument {XmlResolver = null};

            // Wrapping lets sibling tags parse as one document and makes the prefixes resolvable.
            // Example: <wnd app='a.exe' omit:title='x'/> yields tag wnd with (app, no prefix,
            // a.exe) and (title, omit, x).
            selector = $"<root {RootAttributes}>" + selector + "</root>";

            xmlDoc.LoadXml(selector);

            if (xmlDoc.DocumentElement == null)
                yield break;

            // Any non-whitespace text between tags is rejected with InvalidOperationException.
            if (!string.IsNullOrWhiteSpace(xmlDoc.DocumentElement.InnerText))
                throw new InvalidOperationException();

            foreach (var xmlTag in xmlDoc.DocumentElement!.ChildNodes.OfType<XmlElement>())
            {
                // Text inside a tag is rejected too; nested child elements are not read.
                if (!string.IsNullOrWhiteSpace(xmlTag.InnerText))
                    throw new InvalidOperationException();

                var tagAttributes = new SelectorTagModel(xmlTag.Name);

                foreach (XmlAttribute xmlAtt in xmlTag.Attributes)
                {
                    var name = xmlAtt.Name;
                    var prefix = string.Empty;

                    // Unprefixed attributes get an empty prefix, which AttributeKey normalizes to
                    // null, so the no-prefix lookups find them.
                    if (!string.IsNullOrEmpty(xmlAtt.Prefix))
                    {
                        name = xmlAtt.LocalName;
                        prefix = xmlAtt.Prefix;
                    }

                    tagAttributes.AddAttribute(name, prefix, xmlAtt.Value);
                }

                yield return tagAttributes;
            }
        }
    }
}
