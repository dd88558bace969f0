/*
 * Provides string helpers for XML-safe text, URL and file-path checks, display formatting, base64
 * and stream conversion, stable hashing and identifier building. Many of them turn null or blank
 * input into null, empty, false or the input itself. GetDomainWithPath, GetFavIconUrl,
 * ConvertToRectangle and WithArguments catch exceptions, trace them and return a fallback instead
 * of throwing. The static suffix and host-fragment lists and one shared RectangleConverter back
 * the check and conversion methods.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class StringExtensions
    {
        private const int MaxPropertyNameLength = 50;
        private const string LocalFile = nameof(LocalFile);

        private static RectangleConverter _rectangleConverter = new RectangleConverter();
        private static readonly string[] s_imageFileExtensions = new[] { ".png", ".jpg", ".jpeg", ".bmp", ".tiff" };
        private static readonly string[] s_textFileExtensions = new[] { ".txt", ".json" };
        /// <summary>
        /// IsCloudUrl matches these fragments anywhere in a URL, ignoring case, not only at the end
        /// of the host.
        /// </summary>
        private static readonly string[] s_cvCloudUrls = new string[] { ".uipath.com", "alpha.vision-alpha.example/cv", "cv-dev.vision-dev.example", ".uipath.us", ".uipath-dev.com" };
        public static string ToSafeXaml(this string input, string replaceWith = null)
        {
            if (string.IsNullOrWhiteSpace(input)) return input;

            var result = input;

            // Remove invalid chars
            if (result.Any(ch => !XmlConvert.IsXmlChar(ch)))
            {
                var sb = new StringBuilder(result.Length);
                // This flag tells whether the previous character was already replaced, so a run of
                // invalid characters yields one replacement and not one per character.
                var replaced = false;

                for (var i = 0; i < result.Length; i++)
                {
                    var ch = result[i];
                    if (XmlConvert.IsXmlChar(ch))
                    {
                        sb.Append(ch);
                        replaced = false;
                    }
                    // A character outside the basic plane is a valid surrogate pair, kept whole.
                    else if (i + 1 < result.Length && XmlConvert.IsXmlSurrogatePair(result[i + 1], ch))
                    {
                        sb.Append(ch).Append(result[++i]);
                        replaced = false;
                    }
                    else if (replaceWith != null && !replaced)
                    {
                        sb.Append(replaceWith);
                        replaced = true;
                    }
                }

                result = sb.ToString();

                if (string.IsNullOrWhiteSpace(result)) return null;
            }

            return result;
        }

        /// <summary>
        /// Scans from the end and returns the index of the last character the predicate accepts, or
        /// -1 when none does or the input is null.
        /// </summary>
        public static int LastIndexOf(this string input, Func<char, bool> predicate)
        {
            if (input == null) return -1;

            for (var i = input.Length - 1; i >= 0; i--)
            {
                if (predicate(input[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Trims whitespace, then strips one pair of enclosing double quotes, so ' "abc" ' becomes
        /// abc. A lone quote stays, since the length must be at least 2. Null input throws at Trim.
        /// </summary>
        public static string Unquote(this string input)
        {
            var retVal = input.Trim();
            if (retVal.Length >= 2 && retVal.StartsWith("\"") && retVal.EndsWith("\""))
            {
                return retVal.Substring(1, retVal.Length-2);
            }

            return retVal;
        }

        /// <summary>
        /// Replaces only the first match under the given comparison, which is current-culture by
        /// default: ("a-b-c", "-", "+") gives "a+b-c". With no match the input is returned; a match
        /// at position 0 uses a null prefix, which concatenates as empty.
        /// </summary>
        public static string ReplaceFirst(this string input, string toReplace, string replacement, StringComparison comparison = StringComparison.CurrentCulture)
        {
            if (input == null)
                return input;

            var pos = input.IndexOf(toReplace, comparison);
            if (pos == -1)
                return input;

            return (pos > 0 ? input.Substring(0, pos) : null)
                + replacement
                + input.Substring(pos + toReplace.Length);
        }

        public static bool IsLocalFileUrl(this string url)
        {
            return url?.StartsWith("file:///", StringComparison.OrdinalIgnoreCase) == true;
        }

        public static string GetLocalFileUrl(this string url)
        {
            return IsLocalFileUrl(url) ? url.Substring("file:///".Length) : null;
        }

        public static bool IsPdfFile(this string filePath)
        {
            return filePath?.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) == true;
        }

        /// <summary>
        /// These are case-insensitive suffix checks against the lists above, so "scan.JPG" counts
        /// as an image, while a name without an extension and null both return false.
        /// </summary>
        public static bool IsTextFile(this string filePath)
        {
            return filePath != null && s_textFileExtensions.Any(ext => filePath.EndsWith(ext, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsImageFile(this string filePath)
        {
            return filePath != null && s_imageFileExtensions.Any(ext => filePath.EndsWith(ext, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsCloudUrl(this string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            return s_cvCloudUrls.Any(s => url.IndexOf(s, StringComparison.OrdinalIgnoreCase) != -1);
        }

        public static string GetDomainWithPath(this string url, int pathCount = -1)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            try
            {
                var uriBuilder = new UriBuilder(url);
                var uri = uriBuilder.Uri;
                var result = uri.DnsSafeHost;

                if (result.StartsWith("www."))
                {
                    result = result.Substring(4);
                }

                if (string.IsNullOrEmpty(result))
                {
                    return string.Empty;
                }

                var noOfSegments = pathCount == -1? uri.Segments.Length : Math.Min(pathCount + 1, uri.Segments.Length);
                for (var i = 0; i < noOfSegments; i++)
                {
                    result += uri.Segments[i];
                }

                result = result.TrimEnd('/');
                return result;
            }
            catch (Exception ex)
            {
                ex.Trace();
                return string.Empty;
            }
        }

        public static string GetDomainWithPathOrLocalFile(this string url, int pathCount = -1)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            if (url.IsLocalFileUrl())
            {
                return LocalFile;
            }

            return url.GetDomainWithPath(pathCount);
        }

        // Enable telemetry filtering
        public static unsafe int GetNonRandomizedHashCode(this string value)
        {
            if (value == null)
                return 0;

            // Reads characters through the pointer until a zero character, relying on the
            // terminator that fixed gives a string; an embedded '\0' ends the hash early.
            // Even-indexed characters feed hash1 and odd-indexed ones hash2: each step multiplies
            // by 33 with a shift and add, then XORs the character (+ binds tighter than ^), and
            // arithmetic wraps on overflow. For "a", hash1 = 177573 XOR 97 = 177604 and hash2
            // stays 5381. Unlike string.GetHashCode, the result depends only on the characters.
            fixed (char* src = value)
            {
                var hash1 = 5381;
                var hash2 = hash1;
                var ptr = src;

                int c;
                while ((c = *ptr) != 0)
                {
                    hash1 = (hash1 << 5) + hash1 ^ c;

                    c = ptr[1];
                    if (c == 0)
                        break;

                    hash2 = (hash2 << 5) + hash2 ^ c;
                    ptr += 2;
                }

                return hash1 + hash2 * 1566083941;
            }
        }

        /// <summary>
        /// Returns ten asterisks by default, so the mask does not reveal the length; passing null
        /// for constantLength makes the mask as long as the password. Null or empty input is
        /// returned unchanged.
        /// </summary>
        public static string ToPasswordMask(this string password, int? constantLength = 10)
        {
            if (password?.Length > 0)
            {
                return new string('*', constantLength ?? password.Length);
            }

            return password;
        }

        public static string ToItalic(this string value)
        {
            return "<i>" + value + "</i>";
        }

        public static string ToBold(this string value)
        {
            return "<b>" + value + "</b>";
        }

        /// <summary>
        /// Uses the value as a composite-format template. If formatting throws, as "{0} of {1}"
        /// does with one argument, the exception is traced and the template is returned
        /// unformatted.
        /// </summary>
        public static string WithArguments(this string value, params object[] args)
        {
            try
            {
                return string.Format(value, args);
            }
            catch (Exception ex)
            {
                ex.Trace();
            }

            return value;
        }

        public static string ToBase64(this string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        public static string FromBase64(this string base64Value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64Value));
        }

        public static string GetFavIconUrl(this string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return null;

            try
            {
                var uri = new Uri(input, UriKind.Absolute);
                return (uri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped) + "/favicon.ico").ToLowerInvariant();
            }
            catch (Exception ex)
            {
                ex.Trace();
                return null;
            }
        }

        /// <summary>
        /// Parses four comma-separated integers in invariant culture as x, y, width and height:
        /// "10, 20, 30, 40" gives a rectangle at (10, 20) sized 30 by 40. Unparsable text is traced
        /// and yields null.
        /// </summary>
        public static Rectangle? ConvertToRectangle(this string input)
        {
            if (string.IsNullOrEmpty(input)) return null;

            try
            {
                return (Rectangle)_rectangleConverter.ConvertFromString(null, CultureInfo.InvariantCulture, input);
            }
            catch (Exception ex)
            {
                ex.Trace();
                return null;
            }
        }

        public static MemoryStream ToMemoryStream(this string input)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(input));
        }

        /// <summary>
        /// Splits on runs of characters other than ASCII letters and digits and title-cases each
        /// word. Words after the first are added only while the total stays within maxLength; the
        /// first word is always kept and is later cut to maxLength. For example, "3 big red-apples"
        /// gives "3BigRedApples", then "_3BigRedApples" because it starts with a digit. Input with
        /// no letters or digits returns null, and a maxLength of 0 or less keeps only the first
        /// word, untruncated.
        /// </summary>
        public static string ToPropertyName(this string name, int maxLength = MaxPropertyNameLength)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;

            // Split into words
            var words = Regex.Split(name, @"[^A-Za-z0-9]+");

            var propertyName = new StringBuilder();
            foreach (var word in words)
            {
                if (string.IsNullOrWhiteSpace(word)) continue;

                var newWord = word.Substring(0, 1).ToUpper() + word.Substring(1).ToLower();
                var propertyNameLength = propertyName.Length + newWord.Length;
                if (propertyName.Length > 0)
                {
                    if (propertyNameLength > maxLength) break;
                }
                propertyName.Append(newWord);
            }

            // Make sure it doesn't start with a digit.
            if (propertyName.Length > 0 && char.IsNumber(propertyName[0]))
            {
                propertyName.Insert(0, '_');
            }

            // Lastly, make sure we have a name.
            var answer = propertyName.ToString();
            if (string.IsNullOrWhiteSpace(answer))
                return null;

            //Lastly, limit everything to maxLength characters (need to handle the case of the user giving us the strings for a really high amount of indicators)
            if (maxLength > 0)
                answer = answer.Substring(0, Math.Min(answer.Length, maxLength));

            return answer;
        }
    }    
}
