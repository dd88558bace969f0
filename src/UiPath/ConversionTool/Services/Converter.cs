/*
 * Finds XAML workflows and, when enabled, object repository ".content" files under the configured
 * folder, runs each through a XamlConverter, and records what changed. Convert drives the loop:
 * GetFilesToConvert lists the inputs and leaves out anything under the backup folder.
 * ProcessXamlFile then converts each file, backs up the files the converter names before saving,
 * and adds a FileChanges entry to the shared ProjectChanges. After the loop, all the accumulated
 * changes go to the logger in a single write. In preview mode, changes are recorded but nothing is
 * backed up or saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UiPath.ConversionTool.Base.Enums;
using UiPath.ConversionTool.Base.Models;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Models;

namespace UiPath.ConversionTool.Services
{
    public class Converter
    {
        private const string BackupFolder = ".conversion_backup";

        private readonly Settings _settings;
        private readonly ILogger _logger;
        private readonly ProjectChanges _projectChanges;

        public Converter(Settings settings)
        {
            _settings = settings;
            _logger = new Logger(settings);
            _projectChanges = new ProjectChanges(new Statistics());
        }

        public string LogFilePath => _logger.LogFilePath;

        public bool Convert(Action<ProgressInfo> progressReport = null)
        {
            var files = GetFilesToConvert().ToArray();
            // Progress starts at 0 of N and then reports i + 1 after each file, so a run over 3
            // files reports 0/3, 1/3, 2/3 and 3/3.
            progressReport?.Invoke(new ProgressInfo(0, files.Length));
            for (var i = 0; i < files.Length; i++)
            {
                ProcessXamlFile(files[i]);
                progressReport?.Invoke(new ProgressInfo(i + 1, files.Length));
            }

            _logger.Write(_projectChanges);
            // The result is true only when at least one recorded file has a non-empty change list.
            // Files whose conversion returned false are never recorded, so they don't count.
            return _projectChanges.FileChanges.Any(c => c.Changes.Any());
        }

        private void ProcessXamlFile(InputFile inputFile)
        {
            var xamlConverter = new XamlConverter(inputFile, _settings);
            // A false result means nothing is recorded, backed up or saved for this file.
            if (!xamlConverter.Convert())
            {
                return;
            }

            // Backups are taken before Save, so the copies hold the content from before
            // conversion. Preview mode writes nothing, so it needs no backup.
            if (_settings.CreateBackupFiles && !_settings.PreviewChanges)
            {
                foreach (var backup in xamlConverter.FilesToBackup)
                {
                    CreateBackup(backup);
                }
            }

            var fileChanges = new FileChanges
            {
                FilePath = GetRelativeFilePath(inputFile.FilePath),
                Changes = xamlConverter.Changes,
                Warnings = xamlConverter.Warnings
            };
            // Statistics are derived from the fully populated entry, so this must come after the
            // initializer.
            fileChanges.Statistics = Statistics.From(fileChanges);
            _projectChanges.Add(fileChanges);

            if (!_settings.PreviewChanges)
            {
                xamlConverter.Save();
            }
        }

        internal void CreateBackup(string filePath)
        {
            try
            {
                var backupFile = GetBackupFile(filePath);
                File.Copy(filePath, backupFile, true);
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                // The exception is rethrown after tracing, so a failed backup stops
                // ProcessXamlFile before Save and leaves Convert through the exception.
                throw;
            }
        }

        private string GetBackupFile(string filePath)
        {
            var backupFilePath = Path.Combine(Path.Combine(_settings.Folder, BackupFolder), GetRelativeFilePath(filePath));
            var backupDirectory = Path.GetDirectoryName(backupFilePath);
            if (!Directory.Exists(backupDirectory))
            {
                Directory.CreateDirectory(backupDirectory);
            }

            // When overwriting is allowed, the first pass returns the unnumbered path even if it
            // exists. Otherwise the counter rises until a free name is found: b.xaml, then b
            // (1).xaml, then b (2).xaml.
            var i = 0;
            while (true)
            {
                var numString = i > 0 ? $" ({i})" : string.Empty;
                // The counter goes in front of the extension. For "a/b.xaml" and i = 2 it gives
                // "a/b (2).xaml", and for "a/.content" it gives "a/ (2).content".
                var numberedPath = backupFilePath.Insert(backupFilePath.Length - Path.GetExtension(backupFilePath).Length, numString);
                if (_settings.CanOverwriteBackupFiles)
                {
                    return numberedPath;
                }
                if (!File.Exists(numberedPath))
                {
                    return numberedPath;
                }

                i++;
            }
        }

        internal IEnumerable<InputFile> GetFilesToConvert()
        {
            var searchOption = _settings.IncludeSubfolders
                ? SearchOption.AllDirectories
                : SearchOption.TopDirectoryOnly;
            IEnumerable<InputFile> files = Directory.GetFiles(_settings.Folder, "*.xaml", searchOption)
                .Select(f => new InputFile(f, FileType.Xaml));

            var objectRepositoryContentFiles = GetObjectRepositoryContentFiles();
            foreach (var file in files.Concat(objectRepositoryContentFiles))
            {
                // Backups sit under the root's backup folder, so this prefix check keeps earlier
                // backups from being converted again on a later run.
                if (!GetRelativeFilePath(file.FilePath).StartsWith(BackupFolder))
                {
                    yield return file;
                }
            }
        }

        internal string GetRelativeFilePath(string filePath)
        {
            try
            {
                var rootFolder = Path.GetFullPath(_settings.Folder);
                // The root prefix is cut off by length: for root C:\p and file C:\p\a\b.xaml this
                // gives "\a\b.xaml", which the trim turns into "a\b.xaml". If the file path is
                // shorter than the root, Substring throws and the catch returns the path
                // unchanged.
                return Path.GetFullPath(filePath).Substring(rootFolder.Length)
                    .TrimStart(Path.DirectorySeparatorChar);
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return filePath;
            }
        }

        /// <summary>
        /// Maps each repository item kind to the folder names a ".content" file's parent directory
        /// may have.
        /// </summary>
        private static readonly IDictionary<FileType, string[]> s_objectRepoDirectories =
            new Dictionary<FileType, string[]>
            {
                {FileType.ObjectRepositoryScreen, new [] {"TargetApp", "ObjectRepositoryScreenData"}},
                {FileType.ObjectRepositoryElement, new [] {"TargetAnchorable", "ObjectRepositoryTargetData"}}
            };

        private IEnumerable<InputFile> GetObjectRepositoryContentFiles()
        {
            if (!_settings.IncludeObjectRepository)
            {
                return Enumerable.Empty<InputFile>();
            }

            var objectRepositoryFolder = _settings.Folder;
            // Without subfolders, only the ".objects" folder under the root is searched. With
            // subfolders, the whole root is searched. In both cases the search below that folder
            // is recursive.
            if (!_settings.IncludeSubfolders)
            {
                objectRepositoryFolder = Path.Combine(objectRepositoryFolder, ".objects");
            }
            if (!Directory.Exists(objectRepositoryFolder))
            {
                return Enumerable.Empty<InputFile>();
            }

            // The pattern matches files named exactly ".content".
            return Directory.GetFiles(objectRepositoryFolder, ".content", SearchOption.AllDirectories)
                .Select(f =>
                {
                    try
                    {
                        var contentDirectory = new FileInfo(f).Directory;
                        foreach (var item in s_objectRepoDirectories)
                        {
                            // Folder names are compared without regard to case, and the first
                            // matching kind wins.
                            if (item.Value.Any(s => s.Equals(contentDirectory?.Name, StringComparison.OrdinalIgnoreCase)))
                            {
                                // Metadata is read from ".metadata" two levels above the content
                                // folder, e.g. for X\Item\TargetApp\.content it reads X\.metadata.
                                var contentDirectoryParent = contentDirectory?.Parent?.Parent;
                                ObjectRepositoryMetadataFile metadata = null;
                                if (contentDirectoryParent != null)
                                {
                                    var metadataFilePath = Path.Combine(contentDirectoryParent.FullName, ".metadata");
                                    if (File.Exists(metadataFilePath))
                                    {
                                        metadata = JsonConvert.DeserializeObject<ObjectRepositoryMetadataFile>(
                                            File.ReadAllText(metadataFilePath));
                                    }
                                }

                                // When no metadata file exists, the name and type are passed as
                                // null.
                                return new ObjectRepositoryContentFile(f, metadata?.Name, metadata?.Type,
                                    item.Key);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures here, such as unreadable JSON, are traced, and the file is
                        // skipped through the null return below.
                        ex.Trace(TraceEventType.Error);
                    }

                    // A file whose folder matches no kind also becomes null and is filtered out.
                    return null;
                })
                .Where(f => f != null)
                .ToArray();
        }
    }
}
