/*
 * An immutable pair of a file's path and its kind, set once through the constructor and never
 * changed afterward.
 */
using UiPath.ConversionTool.Base.Enums;

namespace UiPath.ConversionTool.Base.Models
{
    public class InputFile
    {
        public InputFile(string filePath, FileType fileType)
        {
            FilePath = filePath;
            FileType = fileType;
        }
        
        public string FilePath { get; }
        public FileType FileType { get; }
    }
}
