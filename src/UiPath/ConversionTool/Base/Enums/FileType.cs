/*
 * Enumerates the kinds of input file: XAML workflows and object-repository elements and screens.
 */
namespace UiPath.ConversionTool.Base.Enums
{
    public enum FileType
    {
        Xaml,
        ObjectRepositoryElement,
        ObjectRepositoryScreen,
    }
}
