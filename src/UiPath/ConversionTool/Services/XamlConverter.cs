/*
 * Rewrites browser-related attributes in a workflow or object repository XML document so that
 * activities aimed at one browser target another. Convert has XamlParser load the file and call
 * NodeConverter on every node. A chain of handlers edits matching elements in place, and the first
 * handler that claims an element stops the rest. Each edit is recorded as a Change, and each
 * suspect selector as a Warning, through AddChange or AddWarning. Object repository files that
 * were changed also get their content hash blanked and their sibling .hash file queued for backup
 * and deletion. Save writes the document kept by Convert, so it must be called after Convert, and
 * the Changes, Warnings and FilesToBackup lists are never cleared between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using UiPath.ConversionTool.Base.Enums;
using UiPath.ConversionTool.Base.Models;
using UiPath.ConversionTool.Contracts;
using UiPath.ConversionTool.Enums;
using UiPath.ConversionTool.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.ConversionTool.Services
{
    internal class XamlConverter
    {
        private readonly InputFile _inputFile;
        private readonly Settings _settings;
        private readonly SelectorService _selectorService;
        /// <summary>
        /// Set by Convert and read by Save; it stays null when loading throws, and Save then writes
        /// nothing.
        /// </summary>
        private XmlDocument _xmlDocument;
        /// <summary>
        /// Cached by GetNamespaceManager and reset at the start of every Convert.
        /// </summary>
        private XmlNamespaceManager _xmlNamespaceManager;

        public List<Change> Changes { get; } = new List<Change>();
        public List<Warning> Warnings { get; } = new List<Warning>();
        /// <summary>
        /// Holds the input path from the constructor plus, for changed object repository files, the
        /// .hash path found by Convert.
        /// </summary>
        public List<string> FilesToBackup { get; } = new List<string>();

        public XamlConverter(InputFile inputFile, Settings settings)
        {
            _inputFile = inputFile;
            _settings = settings;
            _selectorService = new SelectorService();

            // Always need to backup the input file itself
            FilesToBackup.Add(inputFile.FilePath);
        }

        /// <summary>
        /// Returns true when at least one change or warning is held, counting entries left from any
        /// earlier call, since the lists are not cleared here.
        /// </summary>
        public bool Convert()
        {
            _xmlDocument = null;
            _xmlNamespaceManager = null;

            try
            {
                _xmlDocument = XamlParser.Load(_inputFile, NodeConverter);
                // The hash is touched only when conversion produced changes, so an untouched
                // repository file keeps its hash and its .hash file.
                if(IsObjectRepositoryFile && Changes.Count > 0)
                {
                    // Only the root element is checked for ContentHash, and blanking it adds its
                    // own Change.
                    UpdateContentHash(_xmlDocument.DocumentElement);
                    var hashFileLocation = GetObjectRepositoryHashFile();
                    if(hashFileLocation != null)
                    {
                        // The deletion is only recorded here; the file is removed later by Save.
                        Changes.Add(new Change
                        {
                            Type = ChangeType.DeleteHashFile,
                            ActivityType = "ObjectRepositoryHashFile",
                            FileToDelete = ".hash"
                        });
                        FilesToBackup.Add(hashFileLocation);
                    }
                }
            }
            catch (Exception e)
            {
                // Logged at error level and rethrown so the caller still sees the failure.
                e.Trace(TraceEventType.Error);
                throw;
            }

            return (Changes.Count > 0 || Warnings.Count > 0);
        }

        public void Save()
        {
            XamlParser.Save(_inputFile, _xmlDocument);
            RemoveObjectRepositoryHashFileIfRequired();
        }

        protected bool IsObjectRepositoryFile => _inputFile.FileType != FileType.Xaml;

        /// <summary>
        /// The order of checks matters because ConvertActivityWithSelector claims every remaining
        /// "ui:" element, so ui:BrowserScope, ui:OpenBrowser and ui:KillProcess must be tested
        /// before it. For example, a ui:KillProcess never gets its Selector rewritten, because
        /// ConvertKillProcess returns true even when conversion is disabled.
        /// </summary>
        private void NodeConverter(XmlNode node)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                return;
            }

            if (ConvertBrowserScope(node))
            {
                return;
            }

            if (ConvertApplicationCard(node))
            {
                return;
            }
            if (ConvertTargetApp(node))
            {
                return;
            }

            if (ConvertKillProcess(node))
            {
                return;
            }

            if (ConvertActivityWithSelector(node))
            {
                return;
            }

            if (ConvertTarget(node))
            {
                return;
            }

            // Last in the chain, so its return value is not needed.
            ConvertTargetAnchorable(node);
        }

        /// <summary>
        /// BrowserScope gets selector, browser type and display name updates, while OpenBrowser
        /// only has its BrowserType rewritten.
        /// </summary>
        private bool ConvertBrowserScope(XmlNode node)
        {
            if (node.Name == "ui:BrowserScope")
            {
                UpdateSelector(node);
                UpdateBrowserType(node);
                UpdateDisplayName(node);

                return true;
            }

            if (node.Name == "ui:OpenBrowser")
            {
                UpdateBrowserType(node);

                return true;
            }

            return false;
        }

        private bool ConvertTarget(XmlNode node)
        {
            if (node.Name != "ui:Target")
            {
                return false;
            }

            // isTarget makes the change show up under the property name "Target.Selector".
            UpdateSelector(node, isTarget: true);

            return true;
        }

        private bool ConvertActivityWithSelector(XmlNode node)
        {
            // ui:Target is excluded so that ConvertTarget handles it and records the "Target."
            // prefix.
            if (!node.Name.StartsWith("ui:") || node.Name == "ui:Target")
            {
                return false;
            }

            UpdateSelector(node);

            return true;
        }

        private bool ConvertApplicationCard(XmlNode node)
        {
            if (node.Name != "uix:NApplicationCard")
            {
                return false;
            }

            UpdateDisplayName(node);

            return true;
        }

        private bool ConvertTargetApp(XmlNode node)
        {
            // Object repository content uses the bare element name "TargetApp", while workflow
            // files use "uix:TargetApp".
            if (node.Name != GetNameToCheck("TargetApp"))
            {
                return false;
            }

            UpdateSelector(node);
            UpdateBrowserType(node);

            return true;
        }

        private bool ConvertTargetAnchorable(XmlNode node)
        {
            if (node.Name != GetNameToCheck("TargetAnchorable"))
            {
                return false;
            }

            // UpdateSelector returns true whenever the attribute is present, even if unchanged, so
            // the full and fuzzy selectors and anchors are handled only on elements that carry a
            // ScopeSelectorArgument.
            if (UpdateSelector(node, "ScopeSelectorArgument", isTarget: true))
            {
                UpdateSelector(node, "FullSelectorArgument", isTarget: true);
                UpdateSelector(node, "FuzzySelectorArgument", isTarget: true);

                // Matches the condition under which TryUpdateSelector rewrites text attributes, so
                // anchors are only revisited when that rewrite can apply.
                if (_settings.ReplaceWithVisibleInnerText && _settings.SourceBrowserType == NBrowserType.IE)
                {
                    try
                    {
                        // The grandchildren of the first child are treated as anchors, and their
                        // changes are recorded under "Anchor.". Any exception is logged and
                        // swallowed, so the target edits made above are kept.
                        var nodeList = node.FirstChild?.FirstChild?.ChildNodes;
                        if (nodeList != null)
                        {
                            foreach (var child in nodeList.OfType<XmlNode>())
                            {
                                UpdateSelector(child, "FullSelectorArgument", isAnchor: true);
                                UpdateSelector(child, "FuzzySelectorArgument", isAnchor: true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        e.Trace(TraceEventType.Error);
                    }

                }
            }

            return true;
        }

        private string GetNameToCheck(string input)
        {
            if (IsObjectRepositoryFile)
            {
                return input;
            }

            return "uix:" + input;
        }

        private bool ConvertKillProcess(XmlNode node)
        {
            if (node.Name != "ui:KillProcess")
            {
                return false;
            }

            // Returns true even when skipping, so the element is not passed on to
            // ConvertActivityWithSelector.
            if (node.Attributes == null || !_settings.ConvertKillProcess)
            {
                return true;
            }

            foreach (var attribute in node.Attributes.OfType<XmlAttribute>())
            {
                if (attribute.Name == "ProcessName")
                {
                    var original = attribute.Value;
                    var sourceBrowserAppName = GetBrowserAppName(_settings.SourceBrowserType);
                    // The app name always ends in ".exe", so comparing against original + ".exe"
                    // also catches names written without it. For example, with source Chrome,
                    // "Chrome" becomes "Chrome.exe", which equals "chrome.exe" ignoring case.
                    if (sourceBrowserAppName.Equals(original, StringComparison.OrdinalIgnoreCase)
                        || sourceBrowserAppName.Equals(original + ".exe", StringComparison.OrdinalIgnoreCase))
                    {
                        var destinationBrowserAppName = GetBrowserAppName(_settings.DestinationBrowserType);
                        // Written without the extension; for example, Edge gives "msedge.exe",
                        // which is trimmed to "msedge".
                        if (destinationBrowserAppName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                        {
                            destinationBrowserAppName = destinationBrowserAppName.Substring(0, destinationBrowserAppName.Length - 4);
                        }
                        AddChange(node, new Change
                        {
                            Type = ChangeType.KillProcess,
                            Original = attribute.Value,
                            PropertyName = attribute.Name,
                            Value = destinationBrowserAppName
                        });
                        attribute.Value = destinationBrowserAppName;
                        // Stops after the first matching ProcessName attribute.
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the named attribute exists, whether it changed, only produced a
        /// warning, or needed nothing. It returns false when the element has no attributes or lacks
        /// that attribute. isAnchor takes precedence over isTarget when building the recorded
        /// property name.
        /// </summary>
        private bool UpdateSelector(XmlNode node, string selectorProperty = "Selector", bool isTarget = false, bool isAnchor = false)
        {
            if (node.Attributes == null)
            {
                return false;
            }

            // Used to resolve variables when the selector is an expression rather than a literal
            // selector.
            var variablesProvider = new XamlVariablesProvider(node);
            foreach (var attribute in node.Attributes.OfType<XmlAttribute>())
            {
                if (attribute.Name != selectorProperty)
                {
                    continue;
                }

                var propertyName = (isAnchor ? "Anchor."
                                    : isTarget ? "Target."
                                    : string.Empty) + attribute.Name;
                // A failed update is reported only when TryUpdateSelector flagged it; selectors
                // that simply need no change are ignored silently.
                if (!TryUpdateSelector(attribute.Value, variablesProvider, out var updatedSelector, out var isWarning))
                {
                    if (isWarning)
                    {
                        AddWarning(node, new Warning
                        {
                            Value = attribute.Value,
                            PropertyName = propertyName
                        });
                    }
                }
                else
                {
                    AddChange(node, new Change
                    {
                        Type = ChangeType.Selector,
                        Original = attribute.Value,
                        PropertyName = propertyName,
                        Value = updatedSelector
                    });
                    // Only the value changes, not the attribute collection, and the method returns
                    // right after, so the enumeration is not disturbed.
                    attribute.Value = updatedSelector;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the first BrowserType attribute is examined, and it is rewritten only when
        /// TryUpdateBrowserType matches it.
        /// </summary>
        private void UpdateBrowserType(XmlNode node)
        {
            if (node.Attributes == null)
            {
                return;
            }

            foreach (var attribute in node.Attributes.OfType<XmlAttribute>())
            {
                if (attribute.Name != "BrowserType")
                {
                    continue;
                }

                if (TryUpdateBrowserType(attribute.Value, out var updatedBrowser))
                {
                    AddChange(node, new Change
                    {
                        Type = ChangeType.BrowserType,
                        Original = attribute.Value,
                        PropertyName = attribute.Name,
                        Value = updatedBrowser
                    });
                    attribute.Value = updatedBrowser;
                }

                break;
            }
        }

        private void UpdateDisplayName(XmlNode node)
        {
            if (node.Attributes == null)
            {
                return;
            }

            foreach (XmlAttribute attribute in node.Attributes)
            {
                if (attribute.Name != "DisplayName")
                {
                    continue;
                }

                var original = attribute.Value;
                // Three attempts run in order, each only if the previous one left the name
                // unchanged. First, the source browser name preceded by a space and followed by a
                // colon is replaced.
                var updated = original.ReplaceFirst(
                    string.Format(" {0}:", _settings.SourceBrowserType),
                    string.Format(" {0}:", _settings.DestinationBrowserType),
                    StringComparison.CurrentCulture);
                // Second, a name that starts with the browser name has no leading space, so the
                // first pattern could not match it. For example, "Chrome: Login" with destination
                // Edge becomes "Edge: Login".
                if (original == updated && original.StartsWith($"{_settings.SourceBrowserType}:"))
                {
                    updated = original.ReplaceFirst(
                        $"{_settings.SourceBrowserType}:",
                        $"{_settings.DestinationBrowserType}:",
                        StringComparison.CurrentCulture);
                }
                if (original == updated)
                {
                    // Third, only app names preceded by a single quote are swapped, for every
                    // occurrence; for example, "'iexplore.exe" becomes "'msedge.exe" when
                    // converting IE to Edge.
                    updated = original.Replace("'" + GetBrowserAppName(_settings.SourceBrowserType), "'" + GetBrowserAppName(_settings.DestinationBrowserType));
                }
                if (original == updated)
                {
                    return;
                }

                AddChange(node, new Change
                {
                    Type = ChangeType.DisplayName,
                    Original = attribute.Value,
                    PropertyName = attribute.Name,
                    Value = updated
                });
                // In preview mode the change is still listed, but the attribute keeps its old
                // value; this is the only edit that checks PreviewChanges.
                if(!_settings.PreviewChanges)
                {
                    attribute.Value = updated;
                }

                break;
            }
        }

        /// <summary>
        /// Blanks the root's ContentHash in object repository files and records it as a change.
        /// </summary>
        private void UpdateContentHash(XmlNode node)
        {
            if(!IsObjectRepositoryFile || node?.Attributes == null)
            {
                return;
            }

            foreach (var attribute in node.Attributes.OfType<XmlAttribute>())
            {
                if (attribute.Name != "ContentHash")
                {
                    continue;
                }

                var updated = string.Empty;
                AddChange(node, new Change
                {
                    Type = ChangeType.ContentHash,
                    Original = attribute.Value,
                    PropertyName = attribute.Name,
                    Value = updated
                });
                attribute.Value = updated;

                break;
            }
        }

        /// <summary>
        /// Parses the selector, expanding variable expressions when direct parsing fails. It then
        /// points html tags at the destination browser and, for an IE source, may swap text
        /// attributes for visible inner text. Finally it serializes the model back to the input's
        /// form. It returns true only when something changed. isWarning is set when nothing changed
        /// but a wnd tag names the source browser's app.
        /// </summary>
        internal bool TryUpdateSelector(string selector, IVariablesProvider variablesProvider, out string updated, out bool isWarning)
        {
            updated = null;
            isWarning = false;

            if (string.IsNullOrWhiteSpace(selector))
            {
                return false;
            }

            // Remembered so the brackets can be put back around the rewritten selector.
            var multiline = selector.StartsWith("[") && selector.EndsWith("]");
            var wasExpanded = false;
            if (!_selectorService.TryCreate(selector, out var model))
            {
                if (TryExpandSelector(selector, variablesProvider, out var stringView))
                {
                    _selectorService.TryCreate(stringView, out model);
                    wasExpanded = true;
                }
            }

            // Still null when neither direct parsing nor expansion produced a model.
            if (model == null)
            {
                return false;
            }

            var hasChanges = false;
            var shouldConvert = true;

            // shouldConvert ends up reflecting the last html tag seen. For example, with a
            // matching chrome.exe tag followed by a firefox.exe tag, it ends false and the
            // inner-text rewrite is skipped. With no html tags, it stays true. For an IE source, a
            // missing or empty app counts as a match.
            foreach (var htmlTag in model.Tags.Where(t => t.Tag == "html"))
            {
                var htmlAppAttribute = htmlTag.Attributes.FirstOrDefault(a => a.Name == UiNodeAttribute.Application && !a.IsOmitted);
                if (!IsTargetApplicationName(_settings.SourceBrowserType, htmlAppAttribute?.Value))
                {
                    shouldConvert = false;
                    continue;
                }

                htmlTag.RemoveAttribute(UiNodeAttribute.Application);
                htmlTag.AddAttribute(UiNodeAttribute.Application, GetBrowserAppName(_settings.DestinationBrowserType));

                hasChanges = true;
                shouldConvert = true;
            }

            if (shouldConvert && _settings.ReplaceWithVisibleInnerText && _settings.SourceBrowserType == NBrowserType.IE)
            {
                foreach (var webCtrlTag in model.Tags.Where(t => t.Tag == "webctrl"))
                {
                    // Copied to an array because attributes are removed from the tag inside the
                    // loop.
                    var textAttributes = webCtrlTag.Attributes
                        .Where(a => a.Name.Equals(UiNodeAttribute.ActiveAccessibilityName, StringComparison.OrdinalIgnoreCase) || a.Name.Equals(UiNodeAttribute.InnerText, StringComparison.OrdinalIgnoreCase)).ToArray();

                    foreach (var attribute in textAttributes)
                    {
                        // Attributes with prefix "check" on innerText are kept as they are.
                        if ("check".Equals(attribute.Prefix, StringComparison.OrdinalIgnoreCase)
                            && attribute.Name.Equals(UiNodeAttribute.InnerText, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        webCtrlTag.RemoveAttribute(attribute);

                        // A prefixed attribute keeps its prefix on the new visible inner text
                        // attribute, while an unprefixed value is trimmed.
                        if (!string.IsNullOrWhiteSpace(attribute.Prefix))
                        {
                            webCtrlTag.AddAttribute(UiNodeAttribute.HtmlVisibleInnerText, attribute.Prefix, attribute.Value);
                        }
                        else
                        {
                            var value = attribute.Value?.Trim();
                            webCtrlTag.AddAttribute(UiNodeAttribute.HtmlVisibleInnerText, value);
                        }

                        hasChanges = true;
                    }
                }
            }

            if(hasChanges)
            {
                // Omitted attributes are kept in the output so the rewrite does not drop them.
                var xml = model.ToXml(SelectorToXmlOptions.IncludeOmittedAttributes);
                if (wasExpanded)
                {
                    // If the expanded form cannot be turned back into an expression, the whole
                    // update is abandoned without a warning.
                    if(!ArgumentStringViewHelper.TryStringViewToExpression(xml, variablesProvider, out var expression))
                    {
                        return false;
                    }
                    xml = expression;
                }
                if (multiline)
                {
                    xml = "[" + xml + "]";
                }

                updated = xml;
                return true;
            }

            // Only the first wnd tag is checked, and passing false means an empty app does not
            // count, so IE selectors without an app produce no warning.
            var wndTag = model.Tags.FirstOrDefault(t => t.Tag == "wnd");
            if(wndTag != null)
            {
                var wndAppAttribute = wndTag.Attributes.FirstOrDefault(a => a.Name == UiNodeAttribute.Application && !a.IsOmitted);

                if (IsTargetApplicationName(_settings.SourceBrowserType, wndAppAttribute?.Value, false))
                {
                    isWarning = true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same test as the html loop in TryUpdateSelector, but true as soon as any html tag
        /// matches.
        /// </summary>
        private bool IsUpdateRequired(SelectorModel model)
        {
            if(model == null)
            {
                return false;
            }

            foreach (var htmlTag in model.Tags.Where(t => t.Tag == "html"))
            {
                var htmlAppAttribute = htmlTag.Attributes.FirstOrDefault(a => a.Name == UiNodeAttribute.Application && !a.IsOmitted);
                if (IsTargetApplicationName(_settings.SourceBrowserType, htmlAppAttribute?.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the unresolved string view, not the resolved text. Variables are resolved only
        /// to check that the result would need an update. When the selector converts from an
        /// expression, both the string view itself and its resolved form must parse and need an
        /// update.
        /// </summary>
        private bool TryExpandSelector(string selector, IVariablesProvider variablesProvider, out string stringView)
        {
            stringView = null;
            
            if (string.IsNullOrWhiteSpace(selector))
            {
                return false;
            }

            if (selector.StartsWith("[") && selector.EndsWith("]"))
            {
                selector = selector.Substring(1, selector.Length - 2);
            }

            if (ArgumentStringViewHelper.TryExpressionToStringView(selector, variablesProvider, out var expressionView))
            {
                if (!_selectorService.TryCreate(expressionView, out var withoutExpanding) || !IsUpdateRequired(withoutExpanding))
                {
                    return false;
                }

                selector = expressionView;
            }

            var stringViewResolved = ArgumentStringViewHelper.StringViewToStringViewResolved(selector, variablesProvider);

            if (_selectorService.TryCreate(stringViewResolved, out var expanded) && IsUpdateRequired(expanded))
            {
                stringView = selector;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the plain source name, the "[BrowserType.X]" form, or "{x:Null}" when
        /// ReplaceNullBrowserType is set. In every case DestinationBrowser is written as it is.
        /// </summary>
        private bool TryUpdateBrowserType(string browser, out string updated)
        {
            if (_settings.SourceBrowser == browser
                || $"[BrowserType.{_settings.SourceBrowser}]" == browser
                || (browser == "{x:Null}" && _settings.ReplaceNullBrowserType))
            {
                updated = _settings.DestinationBrowser;
                return true;
            }

            updated = null;
            return false;
        }

        /// <summary>
        /// Runs from Save after the document is written. Any failure is logged and not rethrown, so
        /// saving still counts as done.
        /// </summary>
        private void RemoveObjectRepositoryHashFileIfRequired()
        {
            if(!IsObjectRepositoryFile || Changes.Count == 0)
            {
                return;
            }

            try
            {
                System.IO.File.Delete(GetObjectRepositoryHashFile());
            }
            catch(Exception e)
            {
                e.Trace(TraceEventType.Error);
            }
        }

        /// <summary>
        /// Returns the .hash path in the input file's directory only when that file exists, and
        /// null otherwise, in which case Convert records no deletion.
        /// </summary>
        private string GetObjectRepositoryHashFile()
        {
            if(!IsObjectRepositoryFile)
            {
                return null;
            }

            var directory = new System.IO.FileInfo(_inputFile.FilePath).Directory;
            if(directory == null)
            {
                return null;
            }

            var hashFile = System.IO.Path.Combine(directory.FullName, ".hash");

            return System.IO.File.Exists(hashFile) ? hashFile : null;
        }

        private void AddChange(XmlNode node, Change change)
        {
            FillActivityData(node, change);

            Changes.Add(change);
        }

        private void AddWarning(XmlNode node, Warning warning)
        {
            FillActivityData(node, warning);

            Warnings.Add(warning);
        }

        /// <summary>
        /// Object repository files are labelled by the repository item rather than by an element.
        /// For workflow files, the walk climbs from the edited element through "ui:" and "uix:"
        /// ancestors until one has a DisplayName. ActivityType is left as the last element visited.
        /// The walk stops at the first ancestor outside those prefixes.
        /// </summary>
        private void FillActivityData(XmlNode node, IActivityData activityData)
        {
            if (_inputFile is ObjectRepositoryContentFile orInputFile)
            {
                activityData.ActivityType = "ObjectRepository" + orInputFile.Type;
                activityData.DisplayName = orInputFile.DisplayName;

                return;
            }

            while (node != null)
            {
                var name = node.Name;
                if (!name.StartsWith("ui:") && !name.StartsWith("uix:"))
                {
                    break;
                }

                activityData.ActivityType = node.Name;

                var displayNameAttribute = node.Attributes?.OfType<XmlAttribute>()
                    .FirstOrDefault(a => a.Name == "DisplayName");
                if (displayNameAttribute != null)
                {
                    activityData.DisplayName = displayNameAttribute.Value;
                    break;
                }

                node = node.ParentNode;
                if (node?.Name != null)
                {
                    // Leaving a uix:Target whose parent name ends in ":list" skips that parent, so
                    // the walk resumes at the grandparent.
                    if (name.Equals("uix:Target"))
                    {
                        if (node.Name.EndsWith(":list", StringComparison.OrdinalIgnoreCase))
                        {
                            node = node.ParentNode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Built once and cached until the next Convert resets it.
        /// </summary>
        private XmlNamespaceManager GetNamespaceManager(XmlNode node)
        {
            if (_xmlNamespaceManager == null)
            {
                var xmlNamespaceManager = new XmlNamespaceManager(node.OwnerDocument.NameTable);
                xmlNamespaceManager.AddNamespace("uix", "http://schemas.uipath.com/workflow/activities/uix");
                xmlNamespaceManager.AddNamespace("scg", "clr-namespace:System.Collections.Generic;assembly=mscorlib");

                _xmlNamespaceManager = xmlNamespaceManager;
            }

            return _xmlNamespaceManager;
        }

        /// <summary>
        /// Names are compared exactly and case-sensitively, and unknown browser types never match.
        /// For IE with allowEmptyApp, a null or empty app counts as a match.
        /// </summary>
        private static bool IsTargetApplicationName(NBrowserType browserType, string app, bool allowEmptyApp = true)
        {
            if (browserType == NBrowserType.IE)
            {
                if (string.IsNullOrEmpty(app) && allowEmptyApp)
                {
                    return true;
                }

                return app == "iexplore.exe";
            }

            if (browserType == NBrowserType.Chrome)
            {
                return app == "chrome.exe";
            }
            
            if (browserType == NBrowserType.Firefox)
            {
                return app == "firefox.exe";
            }
            
            if (browserType == NBrowserType.Edge)
            {
                return app == "msedge.exe";
            }

            return false;
        }

        /// <summary>
        /// Returns null for browser types other than the four listed.
        /// </summary>
        private static string GetBrowserAppName(NBrowserType browserType)
        {
            switch(browserType)
            {
                case NBrowserType.IE:
                    return "iexplore.exe";
                case NBrowserType.Chrome:
                    return "chrome.exe";
                case NBrowserType.Firefox:
                    return "firefox.exe";
                case NBrowserType.Edge:
                    return "msedge.exe";
            }

            return null;
        }
    }
}
