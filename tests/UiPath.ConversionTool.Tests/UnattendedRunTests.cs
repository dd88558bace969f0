/*
 * Runs a conversion from a settings file, the way the unattended start does. It then checks the
 * converted workflow and screen, the backups of the original files and the log.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.ConversionTool.Models;
using UiPath.ConversionTool.Services;
using Xunit;

namespace UiPath.ConversionTool.Tests
{
    public class UnattendedRunTests
    {
        [Fact]
        public void SettingsFileConvertsWorkflowAndScreenToChrome()
        {
            using var project = new ProjectFolder();
            project.WriteIeProject();
            var originalWorkflow = project.Read("Main.xaml");
            // Serializing the anonymous object gives JSON property names that match Settings.
            var settingsPath = project.Write("settings.json", JsonConvert.SerializeObject(new
            {
                Folder = project.Root,
                SourceBrowser = "IE",
                DestinationBrowser = "Chrome",
                IncludeObjectRepository = true,
                EnableLogging = true
            }));

            // What Program.Main does with a settings file as its first argument.
            var settings = Settings.FromFile(settingsPath);
            // A null progress callback means nothing is reported while converting.
            new Converter(settings).Convert(null);

            var workflow = project.Read("Main.xaml");
            Assert.Contains("app='chrome.exe'", workflow);
            Assert.Contains(@"BrowserType=""Chrome""", workflow);
            Assert.Contains(@"DisplayName=""Attach Chrome: Home""", workflow);
            var content = project.Read(ProjectFolder.Screen + ".content");
            Assert.Contains("app='chrome.exe'", content);
            // The screen's ContentHash is emptied and its `.hash` file is removed.
            Assert.Contains(@"ContentHash=""""", content);
            Assert.False(project.Exists(ProjectFolder.Screen + ".hash"));

            // The backup folder mirrors the project's relative paths and keeps the original files,
            // including the deleted `.hash`.
            Assert.Equal(originalWorkflow, project.Read(".conversion_backup/Main.xaml"));
            Assert.Contains("iexplore.exe", project.Read(".conversion_backup/" + ProjectFolder.Screen + ".content"));
            Assert.Equal("abc", project.Read(".conversion_backup/" + ProjectFolder.Screen + ".hash"));

            var log = JObject.Parse(project.Read("UiPath.ConversionTool_log.json"));
            var logged = log["FileChanges"].Select(f => ((string)f["FilePath"]).Replace('\\', '/'));
            // Only the two converted files are logged, and ordinal order puts the `.objects` path
            // before Main.xaml.
            Assert.Equal(new[] { ProjectFolder.Screen + ".content", "Main.xaml" }, logged.OrderBy(p => p, StringComparer.Ordinal));
        }
    }
}
