/*
 * Collects conversion options from the window, validates them, and runs a Converter on a
 * thread-pool task while the UI stays responsive. Execute builds settings through TryGetSettings
 * and IsSettingsValid, shows the loading overlay, awaits ExecuteAsync, and reports the boolean
 * result in a message box. Progress callbacks arrive on the worker thread and are marshalled to
 * the dispatcher by ProgressUpdated. When the result is true, the log file may be opened through
 * the shell, with Notepad as the fallback. Changing the source browser toggles whether the
 * inner-text option is visible.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using UiPath.ConversionTool.Models;
using UiPath.ConversionTool.Properties;
using UiPath.ConversionTool.Services;
using WinForms = System.Windows.Forms;

namespace UiPath.ConversionTool
{
    public partial class MainWindow
    {
        /// <summary>
        /// Program used to open the log when the shell cannot open it.
        /// </summary>
        private const string NotepadExe = "notepad.exe";

        public MainWindow()
        {
            this.InitializeComponent();
            this.SourceBrowser.ItemsSource = new string[]
            {
                "IE",
                "Edge",
                "Firefox",
                "Chrome"
            };
            this.DestinationBrowser.ItemsSource = new string[]
            {
                "Chrome",
                "Firefox",
                "Edge"
            };
            // The handler is attached on the next line, so this initial selection does not run
            // UpdateInnerTextVisibility. The checkbox keeps its XAML visibility until the user
            // changes the selection.
            this.SourceBrowser.SelectedValue = "IE";
            this.SourceBrowser.SelectionChanged += (_, _) => this.UpdateInnerTextVisibility();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            using FolderBrowserDialog folderBrowserDialog = new()
            {
                // Project folder
                Description = UiPath_ConversionTool.SelectProjectFolderDescription,
                ShowNewFolderButton = false
            };
            var folder = this.Folder.Text;
            // The dialog starts at the typed folder only if that folder exists; otherwise it
            // starts at the user's Personal folder.
            if (!string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder))
            {
                folderBrowserDialog.SelectedPath = folder;
            }
            else
            {
                folderBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // Only OK writes the choice back; cancelling leaves the text box unchanged.
            if (folderBrowserDialog.ShowDialog() == WinForms.DialogResult.OK)
            {
                this.Folder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void CancelClick(object sender, RoutedEventArgs e) => this.Close();

        private void ApplyClick(object sender, RoutedEventArgs e) => this.Execute(false);

        private void PreviewClick(object sender, RoutedEventArgs e) => this.Execute(true);

        /// <summary>
        /// Validation failures return before the overlay is shown, so the finally block only runs
        /// once the overlay is visible.
        /// </summary>
        private async void Execute(bool previewMode)
        {
            if (!this.TryGetSettings(previewMode, out var settings))
            {
                return;
            }
            try
            {
                this.LoadingContainer.Visibility = Visibility.Visible;
                var converter = new Converter(settings);
                var result = await this.ExecuteAsync(converter);
                // A true result shows the success message and may open the log; false shows the
                // no-changes message and the log is not opened.
                if (result)
                {
                    ShowInfo(UiPath_ConversionTool.ConversionResultSuccess);
                    this.ShowLogFile(converter);
                }
                else
                {
                    ShowInfo(UiPath_ConversionTool.ConversionResultSuccessNoChanges);
                }
            }
            catch (Exception exception)
            {
                // Shows the full exception text, including the stack trace.
                ShowWarning(exception.ToString());
            }
            finally
            {
                this.LoadingContainer.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The callback runs on the worker thread, which is why ProgressUpdated goes through the
        /// dispatcher.
        /// </summary>
        private Task<bool> ExecuteAsync(Converter converter) => Task.Run(() => converter.Convert(info => this.ProgressUpdated(info)));

        private void ProgressUpdated(ProgressInfo info)
        {
            // Invoke is synchronous, so the worker waits until the UI has applied each update.
            this.Dispatcher.Invoke(
                () =>
                {
                    this.ProgressBarLabel.Content = string.Format(
                        UiPath_ConversionTool.ConversionProgressInfo,
                        info.FileIndex,
                        info.FileCount);
                    // An index of 0 resets the range: with FileCount 40, the range becomes 0 to 40
                    // and index 10 fills a quarter of the bar.
                    if (info.FileIndex == 0)
                    {
                        this.ProgressBar.Minimum = 0;
                        this.ProgressBar.Maximum = info.FileCount;
                    }

                    this.ProgressBar.Value = info.FileIndex;
                });
            // Pauses the worker for 3 ms on every callback, so 1000 callbacks add at least 3
            // seconds to the run.
            Thread.Sleep(3);
        }

        private bool TryGetSettings(bool previewMode, out Settings settings)
        {
            // A null IsChecked (indeterminate state) counts as true for every option.
            settings = new Settings
            {
                Folder = this.Folder.Text,
                IncludeSubfolders = this.IncludeSubfolders.IsChecked ?? true,
                IncludeObjectRepository = this.IncludeObjectRepositoryItems.IsChecked ?? true,
                SourceBrowser = this.SourceBrowser.SelectedValue as string,
                DestinationBrowser = this.DestinationBrowser.SelectedValue as string,
                ReplaceNullBrowserType = this.ReplaceNullBrowserType.IsChecked ?? true,
                ReplaceWithVisibleInnerText = this.ReplaceWithVisibleInnerText.IsChecked ?? true,
                CreateBackupFiles = this.CreateBackupFiles.IsChecked ?? true,
                CanOverwriteBackupFiles = this.CanOverwriteBackupFiles.IsChecked ?? true,
                EnableLogging = this.EnableLogging.IsChecked ?? true,
                PreviewChanges = previewMode,
            };

            return IsSettingsValid(settings);
        }

        private void ShowLogFile(Converter converter)
        {
            // `!= true` covers both an unchecked and an indeterminate checkbox.
            if (this.OpenLogFile.IsChecked != true || string.IsNullOrWhiteSpace(converter.LogFilePath))
            {
                return;
            }

            try
            {
                // Shell execution opens the log with its associated application; a Win32Exception
                // leads to the Notepad attempt.
                Process.Start(new ProcessStartInfo(converter.LogFilePath) { UseShellExecute = true });
            }
            catch (Win32Exception)
            {
                try
                {
                    Process.Start(NotepadExe, converter.LogFilePath);
                }
                catch (Exception)
                {
                    ShowWarning(string.Format(UiPath_ConversionTool.ConversionOpenLogFileError, converter.LogFilePath));
                }
            }
            catch (Exception)
            {
                ShowWarning(string.Format(UiPath_ConversionTool.ConversionOpenLogFileError, converter.LogFilePath));
            }
        }

        /// <summary>
        /// Checks run in order: folder empty, folder missing, destination empty. The first failure
        /// warns and returns false, and the source browser is never checked.
        /// </summary>
        private static bool IsSettingsValid(Settings settings)
        {
            if (string.IsNullOrWhiteSpace(settings.Folder))
            {
                ShowWarning(string.Format(UiPath_ConversionTool.SettingRequired, UiPath_ConversionTool.ProjectFolder));
                return false;
            }

            if (!Directory.Exists(settings.Folder))
            {
                ShowWarning(UiPath_ConversionTool.InvalidFolder);
                return false;
            }

            if (string.IsNullOrWhiteSpace(settings.DestinationBrowser))
            {
                ShowWarning(string.Format(UiPath_ConversionTool.SettingRequired, UiPath_ConversionTool.DestinationBrowser));
                return false;
            }

            return true;
        }

        private static void ShowWarning(string message, string title = null) =>
            System.Windows.MessageBox.Show(message, title ?? UiPath_ConversionTool.Error, MessageBoxButton.OK, MessageBoxImage.Warning);

        private static void ShowInfo(string message, string title = null) =>
            System.Windows.MessageBox.Show(message, title ?? UiPath_ConversionTool.Information, MessageBoxButton.OK, MessageBoxImage.Information);

        private void UpdateInnerTextVisibility()
        {
            var source = this.SourceBrowser.SelectedValue as string;
            // Hidden keeps the checkbox's layout space, unlike Collapsed.
            this.ReplaceWithVisibleInnerText.Visibility = source == "IE" ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
