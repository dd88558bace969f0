/*
 * An immutable progress report: the current file's index and the total file count.
 */
namespace UiPath.ConversionTool.Models
{
    public class ProgressInfo
    {
        public ProgressInfo(int index, int count)
        {
            FileIndex = index;
            FileCount = count;
        }

        public int FileIndex { get; }
        public int FileCount { get; }
    }
}
