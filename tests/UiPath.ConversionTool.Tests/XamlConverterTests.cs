/*
 * Each test writes Main.xaml, runs XamlConverter's Convert and then Save, and reloads the saved
 * XML to check one attribute. The tests cover selector rewriting, expression and string-view
 * selectors, BrowserType values, display names and KillProcess names for IE to Chrome.
 */
using System;
using System.Security;
using System.Xml;
using UiPath.ConversionTool.Base.Enums;
using UiPath.ConversionTool.Base.Models;
using UiPath.ConversionTool.Models;
using UiPath.ConversionTool.Services;
using Xunit;

namespace UiPath.ConversionTool.Tests
{
    /// <summary>
    /// Converts one workflow file from IE to Chrome, with the settings the window gives, and reads
    /// back what was saved.
    /// </summary>
    public class XamlConverterTests : IDisposable
    {
        private readonly ProjectFolder _project = new ProjectFolder();

        public void Dispose() => _project.Dispose();

        /// <summary>
        /// Convert has to run before Save so the changes reach the file. These settings leave out
        /// the object repository and logging, and only ReplaceNullBrowserType varies.
        /// </summary>
        private (XamlConverter Converter, XmlDocument Saved) Convert(string body, string members = "", string defaults = "", bool replaceNullBrowserType = true)
        {
            var path = _project.Write("Main.xaml", ProjectFolder.Workflow(body, members, defaults));
            var settings = new Settings
            {
                Folder = _project.Root,
                SourceBrowser = "IE",
                DestinationBrowser = "Chrome",
                ReplaceNullBrowserType = replaceNullBrowserType
            };
            var converter = new XamlConverter(new InputFile(path, FileType.Xaml), settings);
            converter.Convert();
            converter.Save();
            var saved = new XmlDocument();
            saved.Load(path);
            return (converter, saved);
        }

        /// <summary>
        /// This reads the first element with that tag and throws if the element or the attribute is
        /// missing.
        /// </summary>
        private static string Attribute(XmlDocument document, string element, string attribute) =>
            document.GetElementsByTagName(element)[0].Attributes[attribute].Value;

        /// <summary>
        /// For example, `aaname=' Go '` becomes `visibleInnerText='Go'` after trimming, an html
        /// node without app gains `app='chrome.exe'`, and `check:innertext` is left alone. The
        /// IEFrame window selector stays unchanged but gives one warning.
        /// </summary>
        [Theory]
        [InlineData("<html app='iexplore.exe' title='a' />", "<html app='chrome.exe' title='a' />", false)]
        [InlineData("<html /><webctrl aaname=' Go ' tag='A' />", "<html app='chrome.exe' /><webctrl visibleInnerText='Go' tag='A' />", false)]
        [InlineData("<html app='iexplore.exe' /><webctrl innertext='x' check:innertext='y' />", "<html app='chrome.exe' /><webctrl visibleInnerText='x' check:innertext='y' />", false)]
        [InlineData("<wnd app='iexplore.exe' cls='IEFrame' />", "<wnd app='iexplore.exe' cls='IEFrame' />", true)]
        [InlineData("<html app='firefox.exe' title='a' />", "<html app='firefox.exe' title='a' />", false)]
        public void SelectorIsRewrittenOnlyForTheSourceBrowser(string selector, string expected, bool warned)
        {
            // The selector is escaped so its quotes and angle brackets fit inside the attribute,
            // and XmlDocument unescapes them on read.
            var (converter, saved) = Convert($@"<ui:Target Selector=""{SecurityElement.Escape(selector)}"" />");

            Assert.Equal(expected, Attribute(saved, "ui:Target", "Selector"));
            // The IEFrame case should give exactly one warning, and the other cases none.
            Assert.Equal(warned, converter.Warnings.Count == 1);
        }

        /// <summary>
        /// `name` is either an InArgument with the default "Home" or a String variable of the
        /// sequence, and both forms should give the same result.
        /// </summary>
        [Theory]
        [InlineData(@"<x:Property Name=""name"" Type=""InArgument(x:String)"" />", @"this:Main.name=""Home""", "")]
        [InlineData("", "", @"<Sequence.Variables><Variable x:TypeArguments=""x:String"" Name=""name"" Default=""Home"" /></Sequence.Variables>")]
        public void ExpressionSelectorStaysAnExpressionOverTheSameName(string members, string defaults, string variables)
        {
            // The brackets mark an expression. Only the app inside the format string changes, and
            // the `{0}` and `name` parts stay as they are.
            const string selector = "[String.Format(\"<html app='iexplore.exe' title='{0}' />\", name)]";

            var (_, saved) = Convert(variables + $@"<ui:Target Selector=""{SecurityElement.Escape(selector)}"" />", members, defaults);

            Assert.Equal("[String.Format(\"<html app='chrome.exe' title='{0}' />\", name)]", Attribute(saved, "ui:Target", "Selector"));
        }

        [Fact]
        public void StringViewSelectorOverAVariableBecomesAnExpression()
        {
            // The `{{name}}` placeholder in the string view refers to the variable, so the saved
            // selector becomes a String.Format expression with `{0}`.
            const string selector = "[<html app='iexplore.exe' title='{{name}}' />]";
            const string variables = @"<Sequence.Variables><Variable x:TypeArguments=""x:String"" Name=""name"" Default=""Home"" /></Sequence.Variables>";

            var (_, saved) = Convert(variables + $@"<ui:Target Selector=""{SecurityElement.Escape(selector)}"" />");

            Assert.Equal("[String.Format(\"<html app='chrome.exe' title='{0}' />\", name)]", Attribute(saved, "ui:Target", "Selector"));
        }

        /// <summary>
        /// IE in plain form or as the expression `[BrowserType.IE]` becomes Chrome. `{x:Null}` is
        /// replaced only when ReplaceNullBrowserType is on, and Firefox stays as it is.
        /// </summary>
        [Theory]
        [InlineData("IE", true, "Chrome")]
        [InlineData("[BrowserType.IE]", true, "Chrome")]
        [InlineData("{x:Null}", true, "Chrome")]
        [InlineData("{x:Null}", false, "{x:Null}")]
        [InlineData("Firefox", true, "Firefox")]
        public void BrowserTypeOfTheSourceBecomesTheDestination(string browserType, bool replaceNullBrowserType, string expected)
        {
            var (_, saved) = Convert($@"<ui:OpenBrowser BrowserType=""{browserType}"" />", replaceNullBrowserType: replaceNullBrowserType);

            Assert.Equal(expected, Attribute(saved, "ui:OpenBrowser", "BrowserType"));
        }

        /// <summary>
        /// The IE word and iexplore.exe in display names become Chrome and chrome.exe. A
        /// KillProcess name of iexplore, with or without ".exe", becomes chrome, and other names
        /// are kept.
        /// </summary>
        [Theory]
        [InlineData("ui:BrowserScope", "DisplayName", "Attach IE: Home", "Attach Chrome: Home")]
        [InlineData("ui:BrowserScope", "DisplayName", "IE: Home", "Chrome: Home")]
        [InlineData("ui:BrowserScope", "DisplayName", "Close 'iexplore.exe'", "Close 'chrome.exe'")]
        [InlineData("ui:KillProcess", "ProcessName", "iexplore", "chrome")]
        [InlineData("ui:KillProcess", "ProcessName", "iexplore.exe", "chrome")]
        [InlineData("ui:KillProcess", "ProcessName", "notepad", "notepad")]
        public void DisplayNameAndKillProcessNameTheDestination(string element, string attribute, string value, string expected)
        {
            // The value is escaped because one display name contains quotes.
            var (_, saved) = Convert($@"<{element} {attribute}=""{SecurityElement.Escape(value)}"" />");

            Assert.Equal(expected, Attribute(saved, element, attribute));
        }
    }
}
