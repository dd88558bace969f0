/*
 * Lowercase prefixes for the matching, fuzzy-level and omit attribute settings.
 */
namespace UiPath.UIAutomationNext.Models
{
    static class AttributePrefix
    {
        public const string Matching = "matching";
        public const string FuzzyLevel = "fuzzylevel";
        public const string Omit = "omit";
    }
}
