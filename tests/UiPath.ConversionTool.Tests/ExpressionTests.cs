/*
 * Tests the XamlVariablesProvider scope lookup and ArgumentStringViewHelper's conversion between
 * an expression and its string view. Each test loads a workflow whose root declares a String
 * InArgument `name` with the default "argument".
 */
using System.Xml;
using UiPath.ConversionTool.Services;
using Xunit;

namespace UiPath.ConversionTool.Tests
{
    public class ExpressionTests
    {
        private static XmlDocument Load(string body)
        {
            var document = new XmlDocument();
            document.LoadXml(ProjectFolder.Workflow(body, @"<x:Property Name=""name"" Type=""InArgument(x:String)"" />", @"this:Main.name=""argument"""));
            return document;
        }

        [Fact]
        public void ExpressionGoesToItsViewAndBackUnchanged()
        {
            // The provider is built on the target element, so it only sees arguments and variables
            // that are in scope there.
            var provider = new XamlVariablesProvider(Load("<ui:Target />").GetElementsByTagName("ui:Target")[0]);
            // The `{0}` placeholder bound to `name` becomes `{{name}}` in the view, and the
            // escaped `{{a}}` becomes a literal `{a}`. Converting back gives the exact same text.
            const string expression = "String.Format(\"{{a}} <html title='{0}' />\", name)";

            Assert.True(ArgumentStringViewHelper.TryExpressionToStringView(expression, provider, out var view));
            Assert.Equal("{a} <html title='{{name}}' />", view);
            Assert.True(ArgumentStringViewHelper.TryStringViewToExpression(view, provider, out var back));
            Assert.Equal(expression, back);
        }

        [Fact]
        public void InnerVariableHidesOuterOnesAndOnlyStringOrInt32AreFound()
        {
            // The outer sequence declares `name` (String), `item` (Object) and `count` (Int32,
            // whose default is a nested Literal). The inner sequence declares `name` again.
            var document = Load(@"<Sequence.Variables>
      <Variable x:TypeArguments=""x:String"" Name=""name"" Default=""outer"" />
      <Variable x:TypeArguments=""x:Object"" Name=""item"" Default=""x"" />
      <Variable x:TypeArguments=""x:Int32"" Name=""count""><Variable.Default><Literal x:TypeArguments=""x:Int32"" Value=""3"" /></Variable.Default></Variable>
    </Sequence.Variables>
    <Sequence DisplayName=""Inner"">
      <Sequence.Variables><Variable x:TypeArguments=""x:String"" Name=""name"" Default=""inner"" /></Sequence.Variables>
      <ui:Target />
    </Sequence>
    <ui:Target />");
            var targets = document.GetElementsByTagName("ui:Target");
            // The targets are in document order, so [0] is the target inside "Inner" and [1] is
            // the outer one.
            var inner = new XamlVariablesProvider(targets[0]);
            var outer = new XamlVariablesProvider(targets[1]);

            // The lookup with "Name" finds `name`, so matching ignores case. The inner variable
            // wins over both the outer variable and the argument.
            Assert.True(inner.TryGetDefaultValue("Name", out var innerName));
            Assert.Equal("inner", innerName);
            // The outer target gets the outer variable's default, not the argument default
            // "argument".
            Assert.True(outer.TryGetDefaultValue("name", out var outerName));
            Assert.Equal("outer", outerName);
            // The Int32 default is read from the nested Literal's Value and comes back as the
            // string "3".
            Assert.True(outer.TryGetDefaultValue("count", out var count));
            Assert.Equal("3", count);
            // The Object-typed variable is not found, because only String and Int32 defaults are
            // found.
            Assert.False(outer.TryGetDefaultValue("item", out _));
        }
    }
}
