/*
 * Tests ToSafeXaml character replacement and case-sensitive UiNodeAttribute equality.
 */
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace UiPath.ConversionTool.Tests
{
    public class UIAutomationNextTests
    {
        [Fact]
        public void SafeXamlKeepsCharactersOutsideTheBasicPlane()
        {
            Assert.Equal("a\U0001F600b?c", "a\U0001F600b\u0001c".ToSafeXaml("?"));
        }

        [Fact]
        public void AttributeEqualsAnAttributeByExactName()
        {
            // "ID" is not equal to Id, so equality uses the exact name. Comparing with null gives
            // false.
            Assert.False(UiNodeAttribute.Id.Equals(UiNodeAttribute.From("ID")));
            Assert.True(UiNodeAttribute.Id.Equals(UiNodeAttribute.From("id")));
            Assert.False(UiNodeAttribute.Id.Equals((UiNodeAttribute)null));
        }
    }
}
