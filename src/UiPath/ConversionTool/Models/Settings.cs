/*
 * Holds the conversion options, loaded from a JSON file. The boolean options default to true
 * unless marked otherwise. Browsers are set as names, and each name setter immediately parses the
 * name into an NBrowserType, which is exposed read-only. Because the parsed types have no setters,
 * they are filled only through these name setters, including during deserialization.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using UiPath.UIAutomationNext.Enums;


namespace UiPath.ConversionTool.Models
{
    public class Settings
    {
        /// <summary>
        /// Holds the parsed form of SourceBrowser. It starts as 0, which is IE, until a name is
        /// assigned.
        /// </summary>
        private NBrowserType _sourceBrowserType;
        private NBrowserType _destinationBrowserType;
        private string _sourceBrowser;
        private string _destinationBrowser;

        public string Folder { get; set; }
        public bool IncludeObjectRepository { get; set; }
        public bool IncludeSubfolders { get; set; } = true;
        public bool CreateBackupFiles { get; set; } = true;
        public bool CanOverwriteBackupFiles { get; set; } = true;
        public bool ReplaceNullBrowserType { get; set; } = true;
        public bool ReplaceWithVisibleInnerText { get; set; } = true;
        public bool ConvertKillProcess { get; set; } = true;
        public bool EnableLogging { get; set; }
        public bool PreviewChanges { get; set; }

        public string SourceBrowser
        {
            get
            {
                return _sourceBrowser;
            }
            set
            {
                _sourceBrowser = value;
                // Parsing happens on every assignment, so the type always follows the latest name.
                UpdateSourceBrowserType();
            }
        }

        public string DestinationBrowser
        {
            get
            {
                return _destinationBrowser;
            }
            set
            {
                _destinationBrowser = value;
                UpdateDestinationBrowserType();
            }
        }

        /// <summary>
        /// This property has no setter, so JSON cannot set it directly. It only follows
        /// SourceBrowser.
        /// </summary>
        public NBrowserType SourceBrowserType
        {
            get { return _sourceBrowserType; }
        }

        public NBrowserType DestinationBrowserType
        {
            get { return _destinationBrowserType; }
        }

        /// <summary>
        /// Returns null when the file does not exist. Options missing from the JSON keep the
        /// defaults set in their declarations.
        /// </summary>
        public static Settings FromFile(string filePath)
        {
            if (!File.Exists(filePath))
                return null;

            var content = File.ReadAllText(filePath);
            return JsonConvert.DeserializeObject<Settings>(content);
        }

        private void UpdateSourceBrowserType()
        {
            // Parsing ignores case and also accepts numbers, so "chrome" and "2" both give Chrome.
            // When parsing fails, including on null, Enum.TryParse writes the default value 0,
            // which is IE.
            Enum.TryParse(_sourceBrowser, true, out _sourceBrowserType);
        }

        private void UpdateDestinationBrowserType()
        {
            Enum.TryParse(_destinationBrowser, true, out _destinationBrowserType);
        }
    }
}
