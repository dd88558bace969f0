/*
 * Writes the project's change summary as indented JSON to a fixed-name file in the configured
 * folder, or does nothing when logging is off. The path is fixed at construction, and any log left
 * from an earlier run is deleted at that point.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Models;

namespace UiPath.ConversionTool.Services
{
    internal class Logger : ILogger
    {
        private readonly string _logFile;

        public Logger(Settings settings)
        {
            _logFile = GetLogFile(settings);
        }

        public string LogFilePath => _logFile;

        public void Write(ProjectChanges changes)
        {
            // A null path means logging is disabled or setup failed, so Write silently does
            // nothing.
            if (_logFile == null)
            {
                return;
            }

            // The text is appended, but the old file was deleted at construction. One Write per
            // Logger therefore leaves a single JSON document, while a second Convert on the same
            // Converter would append a second one.
            File.AppendAllText(_logFile, JsonConvert.SerializeObject(changes, Formatting.Indented));
        }

        private static string GetLogFile(Settings settings)
        {
            if (!settings.EnableLogging)
            {
                return null;
            }

            try
            {
                var logFilePath = Path.Combine(settings.Folder, "UiPath.ConversionTool_log.json");
                if (File.Exists(logFilePath))
                {
                    File.Delete(logFilePath);
                }

                return logFilePath;
            }
            catch (Exception ex)
            {
                // A failure to delete is traced and turns logging off by returning null, instead
                // of throwing from the constructor.
                ex.Trace(TraceEventType.Error);
                return null;
            }
        }
    }
}
