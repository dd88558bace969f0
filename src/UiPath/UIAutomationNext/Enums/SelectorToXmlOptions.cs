/*
 * Bit flags for turning a selector into XML. UiDefault combines both flags for a value of 3, and
 * XamlDefault is 2.
 */
using System;

namespace UiPath.UIAutomationNext.Enums
{
    [Flags]
    enum SelectorToXmlOptions
    {
        None = 0,

        TagPerLine = 1 << 0,
        IncludeOmittedAttributes = 1 << 1,

        UiDefault = TagPerLine | IncludeOmittedAttributes,
        XamlDefault = IncludeOmittedAttributes
    }
}
