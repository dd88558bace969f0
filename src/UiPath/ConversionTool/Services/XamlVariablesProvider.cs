/*
 * Resolves the default value of a variable or argument that is visible from a given XAML node. The
 * first lookup with a usable name walks from the node up through its ancestors once. It gathers
 * string and Int32 variables declared in enclosing Sequence elements, and finally the workflow's
 * input arguments at the document root. The results are cached in a dictionary keyed by lowercase
 * name. The walk runs from the innermost scope outward and only the first entry per name is kept,
 * so a variable in a nearer scope hides an outer one or an argument with the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UiPath.ConversionTool.Contracts;

namespace UiPath.ConversionTool.Services
{
    internal class XamlVariablesProvider : IVariablesProvider
    {
        private readonly XmlNode _node;
        private readonly Dictionary<string, Variable> _variables;
        /// <summary>
        /// Set before the first walk, so the walk runs at most once per instance.
        /// </summary>
        private bool _isLoaded;

        private class Variable
        {
            public string Name { get; set; }
            public string Value { get; set; }
            /// <summary>
            /// True only for entries built from workflow arguments.
            /// </summary>
            public bool IsArgument { get; set; }

            public override string ToString() => $"Name: {Name}, Value: {Value}, IsArgument: {IsArgument}";
        }

        public XamlVariablesProvider(XmlNode node)
        {
            _node = node;
            _variables = new Dictionary<string, Variable>();
        }

        public bool TryGetDefaultValue(string variableName, out string value)
        {
            // These names return null without loading anything. An unknown name instead returns an
            // empty string, so callers can tell the two false cases apart.
            if (string.IsNullOrWhiteSpace(variableName) || variableName == "{x:Null}")
            {
                value = null;
                return false;
            }

            EnsureVariables();

            // Names match regardless of case. A variable declared as "Url" is found by "url" or
            // "URL".
            if (_variables.TryGetValue(variableName.ToLowerInvariant(), out var variable))
            {
                value = variable.Value;
                return true;
            }

            value = string.Empty;
            return false;
        }

        private void EnsureVariables()
        {
            if (_isLoaded)
                return;

            _isLoaded = true;

            foreach (var v in GetVariables(_node))
            {
                // The first occurrence wins. If an inner Sequence and an outer Sequence both
                // declare "count", the inner one's value is kept.
                if (!_variables.ContainsKey(v.Name.ToLowerInvariant()))
                    _variables[v.Name.ToLowerInvariant()] = v;
            }
        }

        private static IEnumerable<Variable> GetVariables(XmlNode scope)
        {
            while (scope != null)
            {
                // Only Sequence elements are treated as scopes. Variables declared in any other
                // container are not seen.
                if (scope.NodeType == XmlNodeType.Element && scope.Name == "Sequence")
                {
                    var variablesNode = scope.OfType<XmlNode>().FirstOrDefault(n => n.Name == "Sequence.Variables");
                    if (variablesNode != null)
                        foreach (XmlNode v in variablesNode.ChildNodes)
                        {
                            if (v.Name == "Variable" && TryGetVariable(v, out var variable))
                                yield return variable;
                        }
                }

                // Only the document node has no parent, so arguments are read once, after every
                // enclosing Sequence.
                if (scope.ParentNode == null)
                {
                    // root
                    foreach (var v in GetArguments(scope))
                        yield return v;
                }

                // Because this is an iterator, the walk runs lazily as EnsureVariables enumerates
                // it.
                scope = scope.ParentNode;
            }
        }

        private static IEnumerable<Variable> GetArguments(XmlNode root)
        {
            // Expects the first element under the root to be the activity element holding the
            // Members block and the argument default attributes; a declaration or comment before it
            // is passed over.
            var activityNode = root.OfType<XmlNode>().FirstOrDefault(n => n.NodeType == XmlNodeType.Element);
            // Matches any prefix, such as x:Members.
            var membersNode = activityNode.OfType<XmlNode>().FirstOrDefault(n => n.Name.EndsWith(":Members"));

            if (membersNode == null)
                yield break;

            foreach (var property in membersNode.OfType<XmlNode>())
            {
                // A property is skipped when it has no Name attribute or is not a Property
                // element.
                if (!property.Name.EndsWith(":Property") || property.Attributes == null || !TryGetVariableName(property, out var name))
                    continue;

                var typeAttr = property.Attributes.OfType<XmlAttribute>().FirstOrDefault(a => a.Name == "Type");
                // Only input arguments are read; other argument kinds are passed over.
                if (typeAttr == null || !typeAttr.Value.StartsWith("InArgument("))
                    continue;

                // For example, "InArgument(x:String)" passes, while "InArgument(x:Boolean)" is
                // skipped.
                if (!typeAttr.Value.EndsWith(":String)") && !typeAttr.Value.EndsWith(":Int32)"))
                    continue;

                // The default comes from an attribute of the activity element. For example, an
                // argument named In_Count with this:Main.In_Count="5" gets "5". Without such an
                // attribute, the value is empty, but the argument is still returned.
                var attr = activityNode.Attributes?.OfType<XmlAttribute>()
                    .FirstOrDefault(a => a.Name.StartsWith("this:") && a.Name.EndsWith("." + name));

                yield return new Variable
                {
                    Name = name,
                    Value = attr == null ? string.Empty : attr.Value,
                    IsArgument = true
                };
            }
        }

        /// <summary>
        /// Returns false for variables that are not string or Int32, or that have no Name. It also
        /// returns false when the Variable.Default child holds no typed Literal with a Value
        /// attribute.
        /// </summary>
        private static bool TryGetVariable(XmlNode node, out Variable variable)
        {
            variable = null;

            if (!IsStringOrInt(node))
                return false;

            if (!TryGetVariableName(node, out var name))
                return false;

            // A Default attribute takes precedence over a Variable.Default child element.
            var defaultAttr = node.Attributes?.OfType<XmlAttribute>().FirstOrDefault(a => a.Name == "Default");
            if (defaultAttr != null)
            {
                variable = new Variable
                {
                    Name = name,
                    Value = defaultAttr.Value
                };
                return true;
            }

            var valueNode = node.OfType<XmlNode>().FirstOrDefault(n => n.Name == "Variable.Default");
            // A variable with no default at all is still found, with an empty value.
            if (valueNode == null)
            {
                variable = new Variable
                {
                    Name = name,
                    Value = string.Empty
                };

                return true;
            }

            var literalNode = valueNode.OfType<XmlNode>().FirstOrDefault(n => n.Name == "Literal");
            // The Literal must carry its own string or Int32 type argument. A missing Literal
            // fails here, because a null node is not string or Int32.
            if (!IsStringOrInt(literalNode))
                return false;

            var litAttr = literalNode?.Attributes?.OfType<XmlAttribute>().FirstOrDefault(a => a.Name == "Value");
            if (litAttr == null)
                return false;

            variable = new Variable
            {
                Name = name,
                Value = litAttr.Value
            };
            return true;
        }

        private static bool IsStringOrInt(XmlNode node)
        {
            // Any attribute ending in ":TypeArguments" counts, so x:TypeArguments="x:String" or
            // "x:Int32" passes. A missing attribute or a null node gives false.
            var typeAttr = node?.Attributes?.OfType<XmlAttribute>().FirstOrDefault(a => a.Name.EndsWith(":TypeArguments"));
            return typeAttr?.Value.EndsWith(":String") == true || typeAttr?.Value.EndsWith(":Int32") == true;
        }

        private static bool TryGetVariableName(XmlNode node, out string name)
        {
            // A Name attribute with an empty value still counts as found.
            var nameAttr = node?.Attributes?.OfType<XmlAttribute>().FirstOrDefault(a => a.Name == "Name");
            name = nameAttr?.Value;
            return nameAttr != null;
        }
    }
}
