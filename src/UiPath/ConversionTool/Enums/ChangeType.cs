/*
 * Labels what kind of edit a Change records; Change serializes it by name, and Statistics counts
 * some kinds.
 */
namespace UiPath.ConversionTool.Enums
{
    enum ChangeType
    {
        Selector,
        BrowserType,
        KillProcess,
        VariableDefault,
        CvElementType,
        CvDescriptor,
        Category,
        LocalServerDependency,
        ContentHash,
        DeleteHashFile,
        DisplayName
    }
}
