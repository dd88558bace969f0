/*
 * Contract for writing a whole project's changes and exposing the log file path.
 */
using UiPath.ConversionTool.Models;

namespace UiPath.ConversionTool.Contracts
{
    interface ILogger
    {
        string LogFilePath { get; }
        void Write(ProjectChanges changes);
    }
}
