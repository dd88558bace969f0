/*
 * Tests run Converter over a temporary ProjectFolder that holds an IE workflow and an object
 * repository screen. They then check the converted files, the `.conversion_backup` folder, the
 * progress reports and the JSON log. xUnit creates a new instance for each test, so every test
 * gets its own folder, and Dispose deletes it. Most tests start from IeToChrome and change one
 * flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UiPath.ConversionTool.Models;
using UiPath.ConversionTool.Services;
using Xunit;

namespace UiPath.ConversionTool.Tests
{
    /// <summary>
    /// Runs Converter over a project folder, as the window's buttons and the unattended start do.
    /// </summary>
    public class ConverterTests : IDisposable
    {
        /// <summary>
        /// The converter writes this log in the project root when logging is on, and the tests
        /// parse its `FileChanges` array.
        /// </summary>
        private const string Log = "UiPath.ConversionTool_log.json";

        private readonly ProjectFolder _project = new ProjectFolder();

        public void Dispose() => _project.Dispose();

        /// <summary>
        /// This returns a new object on each call, so a test can change one flag without affecting
        /// other Converter instances.
        /// </summary>
        private Settings IeToChrome() => new Settings
        {
            Folder = _project.Root,
            SourceBrowser = "IE",
            DestinationBrowser = "Chrome",
            IncludeObjectRepository = true,
            EnableLogging = true
        };

        [Fact]
        public void PreviewChangesWritesOnlyTheLog()
        {
            _project.WriteIeProject();
            var workflow = _project.Read("Main.xaml");
            var content = _project.Read(ProjectFolder.Screen + ".content");
            var settings = IeToChrome();
            // With preview on, the test expects the workflow and screen files to stay unchanged,
            // the `.hash` file to stay, no backup folder and only the log to be written.
            settings.PreviewChanges = true;
            var progress = new List<ProgressInfo>();

            // Convert still returns true in preview, because changes are found even though they
            // are not saved.
            Assert.True(new Converter(settings).Convert(progress.Add));

            Assert.Equal(workflow, _project.Read("Main.xaml"));
            Assert.Equal(content, _project.Read(ProjectFolder.Screen + ".content"));
            Assert.True(_project.Exists(ProjectFolder.Screen + ".hash"));
            Assert.False(Directory.Exists(_project.PathOf(".conversion_backup")));
            Assert.True(_project.Exists(Log));
            // Progress goes from 0 of 2 to 2 of 2, because the project has two files to convert:
            // Main.xaml and the screen `.content`.
            Assert.Equal((0, 2), (progress[0].FileIndex, progress[0].FileCount));
            Assert.Equal((2, 2), (progress[^1].FileIndex, progress[^1].FileCount));
        }

        [Fact]
        public void StartWithNothingForTheSourceBrowserReportsNoChanges()
        {
            // The only selector targets firefox.exe, so nothing matches IE, and Convert returns
            // false because it found no changes.
            _project.Write("Main.xaml", ProjectFolder.Workflow(@"<ui:Target Selector=""&lt;html app='firefox.exe' /&gt;"" />"));

            Assert.False(new Converter(IeToChrome()).Convert());
        }

        [Fact]
        public void RepositoryChangesCarryTheTypeAndNameFromMetadata()
        {
            _project.WriteIeProject();

            new Converter(IeToChrome()).Convert();

            // This picks the log entry for the screen file by its `.content` ending.
            var changes = JObject.Parse(_project.Read(Log))["FileChanges"]
                .Single(f => ((string)f["FilePath"]).EndsWith(".content"))["Changes"];
            // The logged original is the hash "abc" that WriteIeProject wrote into ContentHash.
            Assert.Contains(changes, c => (string)c["Type"] == "ContentHash" && (string)c["Original"] == "abc");
            Assert.Contains(changes, c => (string)c["Type"] == "DeleteHashFile");
            // Every change except the hash file deletion carries ObjectRepositoryScreen and the
            // name "Home", which match the `.metadata` Type "Screen" and Name "Home".
            Assert.All(changes.Where(c => (string)c["Type"] != "DeleteHashFile"), c =>
            {
                Assert.Equal("ObjectRepositoryScreen", (string)c["ActivityType"]);
                Assert.Equal("Home", (string)c["DisplayName"]);
            });
        }

        /// <summary>
        /// The expected paths are joined with '|' and sorted ordinally. The backup copy and the
        /// `Unknown` data folder never appear, and IncludeSubfolders decides whether
        /// `Sub/Other.xaml` and the `Extra` target data are listed.
        /// </summary>
        [Theory]
        [InlineData(true, ".objects/App/Home/.data/ObjectRepositoryScreenData/.content|Extra/.data/ObjectRepositoryTargetData/.content|Main.xaml|Sub/Other.xaml")]
        [InlineData(false, ".objects/App/Home/.data/ObjectRepositoryScreenData/.content|Main.xaml")]
        public void FilesToConvertSkipBackupsAndUnknownFolders(bool includeSubfolders, string expected)
        {
            _project.WriteIeProject();
            _project.Write("Sub/Other.xaml", ProjectFolder.Workflow(""));
            _project.Write(".conversion_backup/Main.xaml", ProjectFolder.Workflow(""));
            _project.Write(".objects/App/Home/.data/Unknown/.content", "<TargetApp />");
            _project.Write("Extra/.data/ObjectRepositoryTargetData/.content", "<TargetAnchorable />");
            var settings = IeToChrome();
            settings.IncludeSubfolders = includeSubfolders;
            var converter = new Converter(settings);

            // Separators are turned into '/' so the comparison also holds with Windows paths.
            var files = converter.GetFilesToConvert().Select(f => converter.GetRelativeFilePath(f.FilePath).Replace('\\', '/'));

            // Ordinal order puts '.' before the capital letters, so `.objects/...` sorts before
            // `Extra/...`, which sorts before `Main.xaml` and then `Sub/...`.
            Assert.Equal(expected.Split('|'), files.OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void SecondBackupIsNumberedWhenOverwritingIsOff()
        {
            _project.WriteIeProject();
            var first = _project.Read("Main.xaml");
            var settings = IeToChrome();
            settings.CanOverwriteBackupFiles = false;
            new Converter(settings).Convert();
            // This is built from the original IE text and not from the converted file, so the
            // second run still has an IE selector to convert.
            var second = first.Replace("title='Home'", "title='Next'");
            _project.Write("Main.xaml", second);

            new Converter(settings).Convert();

            // The first backup is kept as it was, and the second one gets the " (1)" suffix before
            // its extension.
            Assert.Equal(first, _project.Read(".conversion_backup/Main.xaml"));
            Assert.Equal(second, _project.Read(".conversion_backup/Main (1).xaml"));
        }

        [Fact]
        public void LogIsWrittenAfreshAndOnlyWhenEnabled()
        {
            _project.WriteIeProject();
            var settings = IeToChrome();
            // With logging off, no log file is written.
            settings.EnableLogging = false;
            new Converter(settings).Convert();
            Assert.False(_project.Exists(Log));

            // The first run converted the project, so it is rewritten here to give the second run
            // something to change. A log with an empty `FileChanges` array is already in place.
            _project.WriteIeProject();
            _project.Write(Log, "{\"FileChanges\": []}");
            new Converter(IeToChrome()).Convert();

            // The log ends with two entries, one for each changed file.
            Assert.Equal(2, JObject.Parse(_project.Read(Log))["FileChanges"].Count());
        }
    }
}
