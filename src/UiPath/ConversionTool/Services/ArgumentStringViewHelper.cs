using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UiPath.ConversionTool.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.ConversionTool.Services
{
    // The logic from here focuses on transforming argument expressions into a more simplified and humane one, the main focus is on the UI so that users
    // better understand what is being displayed in the UI. Unfortunately the logic is a bit inconsistent and the names
    // are sligthly different than those used in the backend activities and expressions. The following needs to be understood
    // in order to follow the logic: predefined variables, custom variables, foreach variable, folder path variable, file path, csv (or any delimited) file,
    // assets, the difference between "path", "current folder path", "sub folder path", the term "file name" refers to the name without extensions,
    // but sometimes is used for folders as well, longer name - name + extension (could also be folder name and extension).
    internal static class ArgumentStringViewHelper
    {
        /// <summary>
        /// In the view, a variable is written as {{name}}. Literal braces in the view are doubled
        /// here, just as String.Format does when it escapes them.
        /// </summary>
        const string StartDelimiter = "{{";
        const string EndDelimiter = "}}";

        const string TextExpressionStart = "String.Format(\"";
        const string TextExpressionTextToVarsSeparator = "\"";
        const string TextExpressionVarsSeparator = ", ";
        const string TextExpressionEnd = ")";

        // Converts expression -> string view
        public static bool TryExpressionToStringView(string expression, IVariablesProvider provider, out string asView)
        {
            asView = null;

            // cover expression transformation to Replace function
            if (!expression.StartsWith(TextExpressionStart) || !expression.EndsWith(TextExpressionEnd))
            {
                if (provider != null && provider.TryGetDefaultValue(expression, out var defaultValue))
                {
                    asView = defaultValue;
                    return true;
                }

                return false;
            }

            var text = expression.Substring(TextExpressionStart.Length);
            text = text.Substring(0, text.Length - TextExpressionEnd.Length);

            //find the last occurence of the text/vars separator
            var expTextVarsSepIdx = text.LastIndexOf(TextExpressionTextToVarsSeparator, StringComparison.OrdinalIgnoreCase);
            if (expTextVarsSepIdx == -1)
            {
                return false;
            }

            var expText = text.Substring(0, expTextVarsSepIdx);
            try
            {
                var vars = text.Substring(expTextVarsSepIdx + TextExpressionTextToVarsSeparator.Length);
                if (!vars.StartsWith(TextExpressionVarsSeparator))
                {
                    return false;
                }

                vars = vars.Substring(TextExpressionVarsSeparator.Length);
                // Each argument name is rendered as {{name}} and substituted into the format text,
                // so String.Format("Hi {0}", x) becomes "Hi {{x}}". An argument that itself
                // contains ", " is split apart, and a format error is traced and returns false.
                var varsArray = vars.Split(new[] { TextExpressionVarsSeparator }, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 0; i < varsArray.Length; i++)
                {
                    varsArray[i] = GetNameWithDelimiters(varsArray[i]);
                }

                expText = string.Format(expText, varsArray);
            }
            catch (Exception ex)
            {
                ex.Trace();
                return false;
            }

            asView = expText;

            return true;
        }

        // Converts string view -> expression
        public static bool TryStringViewToExpression(string view, IVariablesProvider provider, out string expression)
        {
            expression = view;

            if (string.IsNullOrWhiteSpace(view))
            {
                return true;
            }

            // Only names the provider knows count as variables. Distinct gives each name one
            // index, so "{{a}} {{a}}" maps both to {0}.
            var vars = ParseVariables(view, provider).Distinct().ToArray();
            if (vars.Length == 0)
            {
                return true;
            }

            // Escape/Double non-delimiter { } characters
            var textExp = new StringBuilder(view);
            // Every brace is doubled, delimiters included, which turns "{{a}}" into "{{{{a}}}}".
            // The escaped form of each variable is then replaced by "{i}".
            StringFormatEscape(textExp);

            // Replace all variable occurences with their index
            var varsExpressionPart = new StringBuilder();
            for (int i = 0; i < vars.Length; i++)
            {
                var varName = vars[i];
                varsExpressionPart.Append(TextExpressionVarsSeparator + varName);
                var varWithDelim = GetNameWithDelimiters(varName);
                // The variable is escaped the same way so that it matches the doubled text built
                // above.
                varWithDelim = StringFormatEscape(varWithDelim); // in case the variable itself contains { }
                var index = string.Format("{{{0}}}", i);
                textExp = textExp.Replace(varWithDelim, index);
            }

            // Construct the final expression
            expression = TextExpressionStart + textExp + TextExpressionTextToVarsSeparator + varsExpressionPart + TextExpressionEnd;

            return true;
        }
        public static string StringViewToStringViewResolved(string input, IVariablesProvider variablesProvider)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }
            // The lazy match takes the shortest {{...}}. Names without a default value keep their
            // braces.
            var result = Regex.Replace(input, @"{{(.*?)}}", match =>
            {
                if (match?.Groups == null ||
                    match.Groups.Count < 2)
                {
                    return match?.Value;
                }
                if (!TryGetVariableValueAsString(match.Groups[1].Value, variablesProvider, out string value))
                {
                    return match.Value;
                }
                return value;
            });

            return result;
        }
        #region private members
        private static string GetNameWithDelimiters(string varName)
        {
            return StartDelimiter + varName + EndDelimiter;
        }
        private static bool TryGetVariableValueAsString(string varName, IVariablesProvider variablesProvider, out string varValue)
        {
            varValue = string.Empty;
            if (string.IsNullOrWhiteSpace(varName) ||
                variablesProvider == null ||
                !variablesProvider.TryGetDefaultValue(varName, out string value))
            {
                return false;
            }
            varValue = value;
            return true;
        }
        /// <summary>
        /// Lazy enumeration; a null provider throws on first use. An unclosed "{{" ends the scan.
        /// After a name the scan continues from its start, not past "}}".
        /// </summary>
        private static IEnumerable<string> ParseVariables(string text, IVariablesProvider provider)
        {
            int index = 0;
            while (true)
            {
                index = text.IndexOf(StartDelimiter, index, StringComparison.OrdinalIgnoreCase);
                if (index < 0) yield break;

                index += StartDelimiter.Length;

                var idxEnd = text.IndexOf(EndDelimiter, index, StringComparison.OrdinalIgnoreCase);
                if (idxEnd < 0) yield break;

                var varName = text.Substring(index, idxEnd - index);

                if (provider.TryGetDefaultValue(varName, out var defaultValue))
                {
                    yield return varName;
                }
            }
        }
        private static void StringFormatEscape(StringBuilder sbInput)
        {
            sbInput.Replace("{", StartDelimiter).Replace("}", EndDelimiter);
        }

        private static string StringFormatEscape(string input)
        {
            return input.Replace("{", StartDelimiter).Replace("}", EndDelimiter);
        }
        #endregion
    }
}
