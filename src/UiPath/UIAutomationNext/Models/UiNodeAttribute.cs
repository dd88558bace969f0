/*
 * Wraps the name of a UI node attribute as a typed value and publishes the known names as static
 * instances, each holding exactly the text shown. The implicit conversion lets an instance stand
 * wherever a string is expected, yielding that text. Equality follows two rules: Equals(object)
 * and GetHashCode compare names ordinally and case-sensitively, so instances work as hash keys,
 * while Equals(string) ignores case. From makes an instance for any other name, and it equals a
 * static one when the texts match exactly.
 */
using System;

namespace UiPath.UIAutomationNext.Models
{
    internal class UiNodeAttribute
    {
        /// <summary>
        /// A field's name and its stored text can differ; comparisons and the string conversion use
        /// only the stored text, such as "aaname" here, never the field name.
        /// </summary>
        public static readonly UiNodeAttribute ActiveAccessibilityName = new UiNodeAttribute("aaname");
        public static readonly UiNodeAttribute ActiveAccessibilityState = new UiNodeAttribute("aastate");

        public static readonly UiNodeAttribute Application = new UiNodeAttribute("app");
        public static readonly UiNodeAttribute ApplicationId = new UiNodeAttribute("appid");
        public static readonly UiNodeAttribute AppPath = new UiNodeAttribute("apppath");
        public static readonly UiNodeAttribute CommandLineArguments = new UiNodeAttribute("appcmdline");

        public static readonly UiNodeAttribute AutomationId = new UiNodeAttribute("automationid");

        /// <summary>
        /// These names are stored in mixed case, so From("acrobatdocumentfilepath") is a different
        /// key under Equals(object) and GetHashCode, though Equals(string) with that text returns
        /// true.
        /// </summary>
        public static readonly UiNodeAttribute AcrobatDocumentFilePath = new UiNodeAttribute("AcrobatDocumentFilePath");
        public static readonly UiNodeAttribute AcrobatDocumentPageNum = new UiNodeAttribute("AcrobatDocumentPageNum");

        /// <summary>
        /// ClassName ("cls") and WebClass ("class") are separate names: ClassName.Equals("class")
        /// is false, while WebClass.Equals("CLASS") is true.
        /// </summary>
        public static readonly UiNodeAttribute ClassName = new UiNodeAttribute("cls");
        public static readonly UiNodeAttribute WebClass = new UiNodeAttribute("class");

        public static readonly UiNodeAttribute ContentEditable = new UiNodeAttribute("contenteditable");

        /// <summary>
        /// The hyphen belongs to the stored text; the type does not split or interpret it.
        /// </summary>
        public static readonly UiNodeAttribute AriaRole = new UiNodeAttribute("aria-role");
        public static readonly UiNodeAttribute AriaRowCount = new UiNodeAttribute("aria-rowcount");
        public static readonly UiNodeAttribute AriaRowIndex = new UiNodeAttribute("aria-rowindex");
        public static readonly UiNodeAttribute AriaLabelledBy = new UiNodeAttribute("aria-labelledby");

        public static readonly UiNodeAttribute Id = new UiNodeAttribute("id");
        public static readonly UiNodeAttribute UiPathCustomId = new UiNodeAttribute("uipath_custom_id");
        public static readonly UiNodeAttribute Disabled = new UiNodeAttribute("disabled");
        public static readonly UiNodeAttribute ReadOnly = new UiNodeAttribute("readonly");
        public static readonly UiNodeAttribute DriverVersion = new UiNodeAttribute("driverVersion");
        public static readonly UiNodeAttribute RemoteDriverVersions = new UiNodeAttribute("remoteDriverVersions");

        /// <summary>
        /// HtmlTag is stored as "tag", not "htmltag"; the field name's prefix does not carry into
        /// the value.
        /// </summary>
        public static readonly UiNodeAttribute HtmlTag = new UiNodeAttribute("tag");
        public static readonly UiNodeAttribute HtmlIsLeaf = new UiNodeAttribute("isleaf");
        public static readonly UiNodeAttribute HtmlPlaceholder = new UiNodeAttribute("placeholder");
        public static readonly UiNodeAttribute HtmlVisibleInnerText = new UiNodeAttribute("visibleInnerText");
        public static readonly UiNodeAttribute AutoAnchor = new UiNodeAttribute("uipath-autoanchor");
        public static readonly UiNodeAttribute DomExtractor = new UiNodeAttribute("uipath-domextractor");
        public static readonly UiNodeAttribute TopLayer = new UiNodeAttribute("uipath-topLayer");
        public static readonly UiNodeAttribute Popup = new UiNodeAttribute("uipath-popup");

        public static readonly UiNodeAttribute IsMDIChild = new UiNodeAttribute("isMDIChild");
        public static readonly UiNodeAttribute IsMinimized = new UiNodeAttribute("isMinimized");
        public static readonly UiNodeAttribute SapScriptingStatus =new UiNodeAttribute("sapScriptingStatus");
        public static readonly UiNodeAttribute IsBlockedIEModeTabInEdge = new UiNodeAttribute("isBlockedIEModeTabInEdge");
        public static readonly UiNodeAttribute IsIEWithProtectedMode = new UiNodeAttribute("isIEWithProtectedMode");
        public static readonly UiNodeAttribute IsBrowserExtensionNeeded = new UiNodeAttribute("isBrowserExtensionNeeded");
        public static readonly UiNodeAttribute IsBrowserExtensionInstalled = new UiNodeAttribute("isBrowserExtensionInstalled");
        public static readonly UiNodeAttribute RequiresUpdatedExtensionForMultipleProfiles = new UiNodeAttribute("requiresUpdatedExtensionForMultipleProfiles");
        public static readonly UiNodeAttribute IsBrowserTabContentInaccessible = new UiNodeAttribute("isBrowserTabContentInaccessible");
        public static readonly UiNodeAttribute IsExtensionWorkingForBrowserWindow = new UiNodeAttribute("isExtensionWorkingForBrowserWindow");
        public static readonly UiNodeAttribute IsBrowserFileUrlError = new UiNodeAttribute("isBrowserFileUrlError");
        public static readonly UiNodeAttribute CanLoadDriverInBrowserExtension = new UiNodeAttribute("canLoadDriverInBrowserExtension");
        public static readonly UiNodeAttribute DriverVersionsEmbeddedInBrowserExtension = new UiNodeAttribute("driverVersionsEmbeddedInBrowserExtension");
        public static readonly UiNodeAttribute BrowserName = new UiNodeAttribute("browserName");
        public static readonly UiNodeAttribute InnerText = new UiNodeAttribute("innerText");
        public static readonly UiNodeAttribute InnerHtml = new UiNodeAttribute("innerhtml");
        /// <summary>
        /// IsTabActive ("isbrowsertabactive") and IsTabActiveInWindow ("isActive") are different
        /// names, despite their similar field names.
        /// </summary>
        public static readonly UiNodeAttribute IsTabActive = new UiNodeAttribute("isbrowsertabactive");
        public static readonly UiNodeAttribute IsBrowserWindow = new UiNodeAttribute("isbrowser");
        public static readonly UiNodeAttribute SupportsMultipageScraping = new UiNodeAttribute("supportsMultipageScraping");
        public static readonly UiNodeAttribute HtmlWindowName = new UiNodeAttribute("htmlwindowname");

        /// <summary>
        /// This name starts with a capital letter, unlike its neighbours; because hashing is
        /// case-sensitive, a name built as "isJavaWindow" would not find this key.
        /// </summary>
        public static readonly UiNodeAttribute IsJavaWindow = new UiNodeAttribute("IsJavaWindow");
        public static readonly UiNodeAttribute IsRemoteApplication = new UiNodeAttribute("isremoteapp");
        public static readonly UiNodeAttribute IsCustomRemoteApplication = new UiNodeAttribute("isCustomRemoteApp");
        public static readonly UiNodeAttribute IsRemoteElement = new UiNodeAttribute("isRemoteElement");
        public static readonly UiNodeAttribute IsRemotePluginInstalled = new UiNodeAttribute("isRemotePluginInstalled");
        public static readonly UiNodeAttribute IsRemoteRuntimeRunning = new UiNodeAttribute("isRemoteRuntimeRunning");
        public static readonly UiNodeAttribute IsValidRemoteRuntimeVersion = new UiNodeAttribute("isValidRemoteRuntimeVersion");
        public static readonly UiNodeAttribute IsValidRemoteDriverVersion = new UiNodeAttribute("isValidRemoteDriverVersion");        
        public static readonly UiNodeAttribute IsUiPathJavaBridgeEnabled = new UiNodeAttribute("IsUiPathJavaBridgeEnabled");
        public static readonly UiNodeAttribute JREPath = new UiNodeAttribute("jrepath");

        public static readonly UiNodeAttribute Name = new UiNodeAttribute("name");
        public static readonly UiNodeAttribute VirtualName = new UiNodeAttribute("virtualname");

        public static readonly UiNodeAttribute Position = new UiNodeAttribute("position");
        public static readonly UiNodeAttribute Size = new UiNodeAttribute("size");

        public static readonly UiNodeAttribute Role = new UiNodeAttribute("role");

        public static readonly UiNodeAttribute ScaleFactor = new UiNodeAttribute("scaleFactor");
        public static readonly UiNodeAttribute DisplayDpiScaleFactor = new UiNodeAttribute("displayDpiScaleFactor");

        public static readonly UiNodeAttribute TabId = new UiNodeAttribute("tabId");

        /// <summary>
        /// Text and FullText are distinct names; neither Equals overload treats "text" as matching
        /// "fulltext".
        /// </summary>
        public static readonly UiNodeAttribute Text = new UiNodeAttribute("text");
        public static readonly UiNodeAttribute FullText = new UiNodeAttribute("fulltext");
        public static readonly UiNodeAttribute HRef = new UiNodeAttribute("href");
        public static readonly UiNodeAttribute Alt = new UiNodeAttribute("alt");
        public static readonly UiNodeAttribute Src = new UiNodeAttribute("src");
        public static readonly UiNodeAttribute Title = new UiNodeAttribute("title");

        /// <summary>
        /// Index is stored as "idx", so Index.Equals("index") is false.
        /// </summary>
        public static readonly UiNodeAttribute Index = new UiNodeAttribute("idx");
        public static readonly UiNodeAttribute TableRow = new UiNodeAttribute("tableRow");
        public static readonly UiNodeAttribute TableCol = new UiNodeAttribute("tableCol");
        public static readonly UiNodeAttribute Type = new UiNodeAttribute("type");

        public static readonly UiNodeAttribute CssSelector = new UiNodeAttribute("css-selector");
        public static readonly UiNodeAttribute Url = new UiNodeAttribute("url");
        public static readonly UiNodeAttribute FavIconUrl = new UiNodeAttribute("favIconUrl");

        public static readonly UiNodeAttribute UiSystemName = new UiNodeAttribute("subsystem");
        public static readonly UiNodeAttribute WindowHandle = new UiNodeAttribute("hwnd");
        public static readonly UiNodeAttribute WindowStyle = new UiNodeAttribute("wndStyles");
        public static readonly UiNodeAttribute WindowExStyle = new UiNodeAttribute("wndExtStyles");
        public static readonly UiNodeAttribute ProcessId = new UiNodeAttribute("pid");
        
        /// <summary>
        /// The field is named For with a capital because lowercase for is a C# keyword; its stored
        /// text is still the lowercase "for".
        /// </summary>
        public static readonly UiNodeAttribute For = new UiNodeAttribute("for");
        public static readonly UiNodeAttribute Checked = new UiNodeAttribute("checked");
        public static readonly UiNodeAttribute Items = new UiNodeAttribute("items");
        public static readonly UiNodeAttribute SelectedItems = new UiNodeAttribute("selecteditems");

        /// <summary>
        /// Holds "ui5-", the text that each following Ui5 name starts with, such as "ui5-colLabel".
        /// The type offers no prefix test, and Equals between this instance and that name is false.
        /// </summary>
        public static readonly UiNodeAttribute Ui5Prefix = new UiNodeAttribute("ui5-");
        public static readonly UiNodeAttribute Ui5ColumnLabel = new UiNodeAttribute("ui5-colLabel");
        public static readonly UiNodeAttribute Ui5CellColumn = new UiNodeAttribute("ui5-tableCol");
        public static readonly UiNodeAttribute Ui5CellRow = new UiNodeAttribute("ui5-tableRow");
        public static readonly UiNodeAttribute Ui5Class = new UiNodeAttribute("ui5-class");
        public static readonly UiNodeAttribute Ui5Label = new UiNodeAttribute("ui5-label");

        /// <summary>
        /// Follows the same pattern as Ui5Prefix: "sapweb-" begins each of the next five names, and
        /// the field after them does not share it.
        /// </summary>
        public static readonly UiNodeAttribute SapWebPrefix = new UiNodeAttribute("sapweb-");
        public static readonly UiNodeAttribute SAPWebControlClass = new UiNodeAttribute("sapweb-lscls");
        public static readonly UiNodeAttribute SAPWebId = new UiNodeAttribute("sapweb-id");
        public static readonly UiNodeAttribute SAPWebCellColumn = new UiNodeAttribute("sapweb-tableCol");
        public static readonly UiNodeAttribute SAPWebCellRow = new UiNodeAttribute("sapweb-tableRow");
        public static readonly UiNodeAttribute SAPWebColumnTooltip = new UiNodeAttribute("sapweb-coltooltip");
        public static readonly UiNodeAttribute UiPathWebAutomationFramework = new UiNodeAttribute("uipath-web-automation-framework");

        public static readonly UiNodeAttribute IsSapWindow = new UiNodeAttribute("isSapWinGuiSession");

        public static readonly UiNodeAttribute SelectedItem = new UiNodeAttribute("selectedItem");        

        /// <summary>
        /// This name is all upper case. Equals(string) matches it in any case, but Equals(object)
        /// needs the same upper-case text.
        /// </summary>
        public static readonly UiNodeAttribute WebScrapingCustomId = new UiNodeAttribute("TEXT_CAPTURE_X_CUSTOM_ID");
        public static readonly UiNodeAttribute WebScrapingTopContainerId = new UiNodeAttribute("data-uipath-top-container");
        public static readonly UiNodeAttribute WebScrapingCommonParentId = new UiNodeAttribute("data-uipath-common-parent");

        /// <summary>
        /// RowCount ("rowCount") and AriaRowCount ("aria-rowcount") differ in both text and case,
        /// so neither Equals overload matches one against the other.
        /// </summary>
        public static readonly UiNodeAttribute RowCount = new UiNodeAttribute("rowCount");
        public static readonly UiNodeAttribute ColumnCount = new UiNodeAttribute("columnCount");

        public static readonly UiNodeAttribute DataExtractResultName = new UiNodeAttribute("data-extract-result-name");

        /// <summary>
        /// Field names here differ from their stored text ("windowId", "isActive",
        /// "indexInWindow"); matching always uses the stored text.
        /// </summary>
        public static readonly UiNodeAttribute BrowserWindowId = new UiNodeAttribute("windowId");
        public static readonly UiNodeAttribute IsTabActiveInWindow = new UiNodeAttribute("isActive");
        public static readonly UiNodeAttribute BrowserTabIndexInWindow = new UiNodeAttribute("indexInWindow");

        /// <summary>
        /// Stored as "statusMessage": Equals(string) with "StatusMessage" matches it, but
        /// Equals(object) with From("StatusMessage") does not.
        /// </summary>
        public static readonly UiNodeAttribute SAPTransaction = new UiNodeAttribute("sapTransaction");
        public static readonly UiNodeAttribute SAPStatusbarMessageText = new UiNodeAttribute("statusMessage");
        public static readonly UiNodeAttribute SAPStatusbarMessageNumber = new UiNodeAttribute("statusMessageNumber");

        /// <summary>
        /// Returns AttributeName, so a static instance can be passed directly where a string is
        /// required; a null attribute throws instead of converting to null.
        /// </summary>
        public static implicit operator string(UiNodeAttribute attribute)
        {
            return attribute.AttributeName;
        }

        /// <summary>
        /// Creates a new instance on every call without reusing the static ones; From("cls") is a
        /// different reference from ClassName but equals it under both Equals overloads.
        /// </summary>
        public static UiNodeAttribute From(string name)
        {
            return new UiNodeAttribute(name);
        }

        /// <summary>
        /// Being private, new names come only through the static fields or From.
        /// </summary>
        private UiNodeAttribute(string name)
        {
            AttributeName = name;
        }

        /// <summary>
        /// Set once at construction and never changed, which keeps GetHashCode stable while an
        /// instance is used as a key.
        /// </summary>
        public string AttributeName { get; }

        /// <summary>
        /// Returns the same text as the implicit conversion, so formatting and interpolation show
        /// the stored name.
        /// </summary>
        public override string ToString()
        {
            return AttributeName;
        }

        public override bool Equals(object obj)
        {
            // Needs the other object to be a UiNodeAttribute whose name is identical under
            // ordinal, case-sensitive comparison; a string passed as object is not a
            // UiNodeAttribute and fails this check.
            return (obj as UiNodeAttribute)?.AttributeName == AttributeName;
        }

        public bool Equals(string str)
        {
            // Compares with the stored name ignoring case, so ClassName.Equals("CLS") is true; a
            // null name matches only a null string.
            return AttributeName?.Equals(str, StringComparison.OrdinalIgnoreCase) ?? (str == null);
        }

        /// <summary>
        /// Without this overload an attribute argument would convert to string and take the
        /// case-insensitive overload above; it compares as Equals(object) does.
        /// </summary>
        public bool Equals(UiNodeAttribute attribute)
        {
            return Equals((object)attribute);
        }

        public override int GetHashCode()
        {
            // Uses the name's case-sensitive string hash, consistent with Equals(object), and a
            // null name hashes to 0.
            return AttributeName?.GetHashCode() ?? 0;
        }
    }
}
