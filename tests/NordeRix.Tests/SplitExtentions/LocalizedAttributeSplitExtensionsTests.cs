using NordeRix.SplitExtentions.HelperClasses;
using Xunit;

namespace NordeRix.Tests.SplitExtentions
{
    [Collection("Localization")]
    public class LocalizedAttributeSplitExtensionsTests
    {
        [Fact]
        public void DescriptionWrapsTheTextOfAnUnknownKeyDefaultInPrefixAndPostfix()
        {
            Assert.Equal("(Spacing) mm", new LocalizedAttributeSplitExtensions("noSuchKey", "Spacing", "(", ") mm").Description);
            Assert.Equal("Spacing", new LocalizedAttributeSplitExtensions("noSuchKey", "Spacing").Description);
        }
    }
}
