using NordeRix.Utilities;
using Xunit;

namespace NordeRix.Tests.Utilities
{
    public class UtilitiesTests
    {
        [Fact]
        public void DoublesCompareWithinTheTolerance()
        {
            Assert.True(1.0.IsDoublesEqual(1.0 + 1e-6));
            Assert.False(1.0.IsDoublesEqual(1.0 + 1e-4));
            Assert.True((1.0 - 1e-6).IsMoreOrEqual(1.0));
            Assert.False(0.9.IsMoreOrEqual(1.0));
            Assert.True((1.0 + 1e-6).IsLessOrEqual(1.0));
            Assert.Equal(3, DoubleUtilities.RoundTruncateSplitWall(2.9999999999));
            Assert.Equal(1.234568, DoubleUtilities.RoundTruncateSplitWall(1.2345678));
            Assert.True(CollectionUtils.IsNullOrEmptyIList(null) && new int[0].IsNullOrEmptyIList() && !new[] { 1 }.IsNullOrEmptyIList());
        }
    }
}
