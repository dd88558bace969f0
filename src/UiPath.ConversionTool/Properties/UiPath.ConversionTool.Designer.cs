using System.Globalization;
using System.Reflection;
using System.Resources;

namespace UiPath.ConversionTool.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class UiPath_ConversionTool
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UiPath_ConversionTool()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UiPath.ConversionTool.Properties.UiPath.ConversionTool", typeof(UiPath_ConversionTool).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string Browsers
        {
            get
            {
                return ResourceManager.GetString("Browsers", resourceCulture);
            }
        }

        public static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CanOverwriteBackupFiles
        {
            get
            {
                return ResourceManager.GetString("CanOverwriteBackupFiles", resourceCulture);
            }
        }

        public static string CanOverwriteBackupFilesTooltip
        {
            get
            {
                return ResourceManager.GetString("CanOverwriteBackupFilesTooltip", resourceCulture);
            }
        }

        public static string ConversionOpenLogFileError
        {
            get
            {
                return ResourceManager.GetString("ConversionOpenLogFileError", resourceCulture);
            }
        }

        public static string ConversionProgressInfo
        {
            get
            {
                return ResourceManager.GetString("ConversionProgressInfo", resourceCulture);
            }
        }

        public static string ConversionResultSuccess
        {
            get
            {
                return ResourceManager.GetString("ConversionResultSuccess", resourceCulture);
            }
        }

        public static string ConversionResultSuccessNoChanges
        {
            get
            {
                return ResourceManager.GetString("ConversionResultSuccessNoChanges", resourceCulture);
            }
        }

        public static string CreateBackupFiles
        {
            get
            {
                return ResourceManager.GetString("CreateBackupFiles", resourceCulture);
            }
        }

        public static string CreateBackupFilesTooltip
        {
            get
            {
                return ResourceManager.GetString("CreateBackupFilesTooltip", resourceCulture);
            }
        }

        public static string DestinationBrowser
        {
            get
            {
                return ResourceManager.GetString("DestinationBrowser", resourceCulture);
            }
        }

        public static string EnableLogging
        {
            get
            {
                return ResourceManager.GetString("EnableLogging", resourceCulture);
            }
        }

        public static string EnableLoggingTooltip
        {
            get
            {
                return ResourceManager.GetString("EnableLoggingTooltip", resourceCulture);
            }
        }

        public static string Error
        {
            get
            {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string General
        {
            get
            {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }

        public static string IncludeObjectRepositoryItems
        {
            get
            {
                return ResourceManager.GetString("IncludeObjectRepositoryItems", resourceCulture);
            }
        }

        public static string IncludeObjectRepositoryItemsTooltip
        {
            get
            {
                return ResourceManager.GetString("IncludeObjectRepositoryItemsTooltip", resourceCulture);
            }
        }

        public static string IncludeSubfolders
        {
            get
            {
                return ResourceManager.GetString("IncludeSubfolders", resourceCulture);
            }
        }

        public static string IncludeSubfoldersTooltip
        {
            get
            {
                return ResourceManager.GetString("IncludeSubfoldersTooltip", resourceCulture);
            }
        }

        public static string Information
        {
            get
            {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }

        public static string InvalidFolder
        {
            get
            {
                return ResourceManager.GetString("InvalidFolder", resourceCulture);
            }
        }

        public static string OpenLogFile
        {
            get
            {
                return ResourceManager.GetString("OpenLogFile", resourceCulture);
            }
        }

        public static string OpenLogFileTooltip
        {
            get
            {
                return ResourceManager.GetString("OpenLogFileTooltip", resourceCulture);
            }
        }

        public static string PreviewChanges
        {
            get
            {
                return ResourceManager.GetString("PreviewChanges", resourceCulture);
            }
        }

        public static string PreviewChangesTooltip
        {
            get
            {
                return ResourceManager.GetString("PreviewChangesTooltip", resourceCulture);
            }
        }

        public static string ProjectFolder
        {
            get
            {
                return ResourceManager.GetString("ProjectFolder", resourceCulture);
            }
        }

        public static string ReplaceNullBrowserType
        {
            get
            {
                return ResourceManager.GetString("ReplaceNullBrowserType", resourceCulture);
            }
        }

        public static string ReplaceNullBrowserTypeTooltip
        {
            get
            {
                return ResourceManager.GetString("ReplaceNullBrowserTypeTooltip", resourceCulture);
            }
        }

        public static string ReplaceWithVisibleInnerText
        {
            get
            {
                return ResourceManager.GetString("ReplaceWithVisibleInnerText", resourceCulture);
            }
        }

        public static string ReplaceWithVisibleInnerTextTooltip
        {
            get
            {
                return ResourceManager.GetString("ReplaceWithVisibleInnerTextTooltip", resourceCulture);
            }
        }

        public static string SelectProjectFolderDescription
        {
            get
            {
                return ResourceManager.GetString("SelectProjectFolderDescription", resourceCulture);
            }
        }

        public static string SettingRequired
        {
            get
            {
                return ResourceManager.GetString("SettingRequired", resourceCulture);
            }
        }

        public static string SourceBrowser
        {
            get
            {
                return ResourceManager.GetString("SourceBrowser", resourceCulture);
            }
        }

        public static string Start
        {
            get
            {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }

        public static string Title
        {
            get
            {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
