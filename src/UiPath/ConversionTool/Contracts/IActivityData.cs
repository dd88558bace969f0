/*
 * The shared shape of Change and Warning: activity type, display name and property name.
 */
namespace UiPath.ConversionTool.Contracts
{
    internal interface IActivityData
    {
        string ActivityType { get; set; }
        string DisplayName { get; set; }
        string PropertyName { get; set; }
    }
}
