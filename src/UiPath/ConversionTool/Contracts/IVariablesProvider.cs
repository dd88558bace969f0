/*
 * Contract for looking up a variable's default value by name, using the try pattern.
 */
namespace UiPath.ConversionTool.Contracts
{
    interface IVariablesProvider
    {
        bool TryGetDefaultValue(string variableName, out string value);
    }
}
