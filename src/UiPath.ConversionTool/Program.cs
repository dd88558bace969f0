using System;
using UiPath.ConversionTool.Models;
using UiPath.ConversionTool.Services;
using UiPath.Shared.Globalization;

namespace UiPath.ConversionTool
{
    /// <summary>
    /// Represents entry point that can be used to convert the browser settings of a specified UiPath Studio project.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// STA is required because the WPF window and the Windows Forms folder dialog both need a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // A readable settings file passed as the first argument runs the conversion unattended
            // without progress reporting and never shows the window; otherwise the window opens.
            var settings = Settings.FromFile(Program.GetSettingsFilePath(args));
            if (settings is not null)
            {
                new Converter(settings).Convert(null);
                return;
            }

            // The language is applied only before the window opens, so unattended runs keep the
            // default culture.
            new LanguageResolver().ApplyLanguage();

            MainWindow window = new();
            window.ShowDialog();
        }

        public static string? GetSettingsFilePath(string[] args) => args is null || (args.Length == 0) ? null : args[0];
    }
}
