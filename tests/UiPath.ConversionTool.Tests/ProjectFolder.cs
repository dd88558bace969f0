using System;
using System.IO;

namespace UiPath.ConversionTool.Tests
{
    /// <summary>
    /// A project folder in a temp directory that the tests fill with small workflow and object
    /// repository files; it is deleted when the test ends.
    /// </summary>
    internal sealed class ProjectFolder : IDisposable
    {
        public const string Screen = ".objects/App/Home/.data/ObjectRepositoryScreenData/";

        public string Root { get; } = Directory.CreateTempSubdirectory("conversion").FullName;

        public string PathOf(string relativePath) => Path.Combine(Root, relativePath);

        public string Read(string relativePath) => File.ReadAllText(PathOf(relativePath));

        public bool Exists(string relativePath) => File.Exists(PathOf(relativePath));

        public string Write(string relativePath, string content)
        {
            var path = PathOf(relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// A workflow whose root activity holds the given members and argument defaults, around
        /// one Sequence with the given body.
        /// </summary>
        public static string Workflow(string body, string members = "", string defaults = "") =>
            $@"<Activity x:Class=""Main"" {defaults} xmlns=""http://schemas.microsoft.com/netfx/2009/xaml/activities"" xmlns:this=""clr-namespace:"" xmlns:ui=""http://schemas.uipath.com/workflow/activities"" xmlns:uix=""http://schemas.uipath.com/workflow/activities/uix"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
  <x:Members>{members}</x:Members>
  <Sequence DisplayName=""Main"">{body}</Sequence>
</Activity>";

        /// <summary>
        /// Writes Main.xaml with an IE browser scope, and an object repository screen with its
        /// .hash and .metadata.
        /// </summary>
        public void WriteIeProject()
        {
            Write("Main.xaml", Workflow(@"<ui:BrowserScope BrowserType=""IE"" DisplayName=""Attach IE: Home"" Selector=""&lt;html app='iexplore.exe' title='Home' /&gt;"" />"));
            Write(Screen + ".content", @"<TargetApp ContentHash=""abc"" BrowserType=""IE"" Selector=""&lt;html app='iexplore.exe' title='Home' /&gt;"" xmlns=""http://schemas.uipath.com/workflow/activities/uix"" />");
            Write(Screen + ".hash", "abc");
            Write(".objects/App/Home/.metadata", @"{""Name"": ""Home"", ""Type"": ""Screen""}");
        }

        public void Dispose() => Directory.Delete(Root, true);
    }
}
