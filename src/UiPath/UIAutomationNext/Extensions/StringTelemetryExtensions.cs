/*
 * Replaces a string with the decimal text of its non-randomized hash, so equal inputs give equal
 * tokens and null gives "0".
 */
#region Usings
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
#endregion

namespace UiPath.UIAutomationNext.Extensions
{
    [ExcludeFromCodeCoverage]
    internal static class StringTelemetryExtensions
    {
        public static string Anonymize(this string value)
        {
            return value.GetNonRandomizedHashCode().ToString();
        }
    }
}
