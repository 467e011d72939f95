using NordeRix.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    public class AdditionalCalculatedParamInfoUtilsTests
    {
        [Fact]
        public void GuidTestsMatchOnlyTheExactUppercaseUid()
        {
            Assert.True(AdditionalCalculatedParamInfoUtils.ByConfigParamGuid.IsByConfigParam());
            Assert.True(AdditionalCalculatedParamInfoUtils.CalculatedSortMarkParamGuid.IsCalculatedSortMarkParamGuid());
            Assert.False(AdditionalCalculatedParamInfoUtils.CreateSharedParamGuid.ToLowerInvariant().IsCreateSharedParamGuid());
            Assert.False(AdditionalCalculatedParamInfoUtils.ByConfigParamGuid.IsCreateSharedParamGuid());
            Assert.False(((string)null).IsByConfigParam());
        }
    }
}
