/*
 * Tests that Settings.FromFile reads a JSON file and maps browser names, and that LanguageResolver
 * falls back to English when there is no satellite assembly.
 */
using System.Globalization;
using UiPath.ConversionTool.Models;
using UiPath.Shared.Globalization;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace UiPath.ConversionTool.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsFileIsReadWhenItExistsAndParsesBrowserNames()
        {
            using var project = new ProjectFolder();
            // A missing file gives null rather than an exception.
            Assert.Null(Settings.FromFile(project.PathOf("missing.json")));

            var settings = Settings.FromFile(project.Write("settings.json", @"{""SourceBrowser"": ""chrome"", ""DestinationBrowser"": ""Netscape""}"));

            // "chrome" matches whatever its case, and the unknown name "Netscape" maps to IE.
            Assert.Equal(NBrowserType.Chrome, settings.SourceBrowserType);
            Assert.Equal(NBrowserType.IE, settings.DestinationBrowserType);
        }

        [Fact]
        public void LanguageWithoutSatelliteAssemblyFallsBackToEnglish()
        {
            // ApplyLanguage changes the culture settings, so all four values are saved here and
            // restored in finally to keep other tests unaffected.
            var culture = CultureInfo.CurrentCulture;
            var uiCulture = CultureInfo.CurrentUICulture;
            var defaultCulture = CultureInfo.DefaultThreadCurrentCulture;
            var defaultUiCulture = CultureInfo.DefaultThreadCurrentUICulture;
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");

                // When "de" is asked for, the test expects true, an "en" UI culture and the
                // invariant culture for formatting.
                Assert.True(new LanguageResolver(() => "de").ApplyLanguage());

                Assert.Equal("en", CultureInfo.CurrentUICulture.Name);
                Assert.Equal(CultureInfo.InvariantCulture, CultureInfo.CurrentCulture);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = uiCulture;
                CultureInfo.DefaultThreadCurrentCulture = defaultCulture;
                CultureInfo.DefaultThreadCurrentUICulture = defaultUiCulture;
            }
        }
    }
}
