/*
 * Holds the application names that identify each browser. All are executable file names except the
 * Safari and custom-browser entries.
 */
namespace UiPath.UIAutomationCore.Services
{
    static class BrowserHelper
    {
        public const string EdgeAppName = "msedge.exe";
        public const string ChromeAppName = "chrome.exe";
        public const string FirefoxAppName = "firefox.exe";
        public const string SafariAppName = "Safari";
        public const string InternetExplorerAppName = "iexplore.exe";
        public const string CustomBrowserAppName = "custom_browser";
    }
}
