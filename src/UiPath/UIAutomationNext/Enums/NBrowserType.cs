/*
 * Browser kinds with fixed numbers; IE is 0, so it is the default.
 */
namespace UiPath.UIAutomationNext.Enums
{
    public enum NBrowserType
    {
        None = -1,
        IE = 0,
        Firefox = 1,
        Chrome = 2,
        Edge = 3,
        Custom = 4
    }
}
