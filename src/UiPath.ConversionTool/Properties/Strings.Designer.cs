namespace UiPath.ConversionTool.Properties
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class Strings : global::UiPath.ConversionTool.Properties.UiPath_ConversionTool
    {
    }
}
