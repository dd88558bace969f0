/*
 * An object-repository input file that adds a display name and a type label. When no type is
 * given, the file kind's enum name is used in its place.
 */
using System;
using UiPath.ConversionTool.Base.Enums;

namespace UiPath.ConversionTool.Base.Models
{
    internal class ObjectRepositoryContentFile: InputFile
    {
        public ObjectRepositoryContentFile(string filePath, string displayName, string type, FileType fileType) : base(filePath, fileType)
        {
            DisplayName = displayName;
            // A null type becomes the enum name, so FileType.ObjectRepositoryScreen gives
            // "ObjectRepositoryScreen"; an empty string is kept as given.
            Type = type ?? fileType.ToString();
        }

        public string DisplayName { get; }
        public string Type { get; }
    }
}
