/*
 * Lowercase names of two attribute matching modes: regex and fuzzy.
 */
namespace UiPath.UIAutomationNext.Models
{
    static class AttributeMatchingType
    {
        public const string Regex = "regex";
        public const string Fuzzy = "fuzzy";
    }
}
