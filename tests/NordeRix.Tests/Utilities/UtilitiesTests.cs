using System.IO;
using NordeRix.LoggingUtility;
using NordeRix.Utilities;
using Xunit;

namespace NordeRix.Tests.Utilities
{
    public class UtilitiesTests
    {
        [Fact]
        public void DoublesCompareWithinTheTolerance()
        {
            Assert.True(1.0.IsDoublesEqual(1.0 + 1e-7));
            Assert.False(1.0.IsDoublesEqual(1.0 + 1e-5));
            Assert.True((1.0 - 1e-7).IsMoreOrEqual(1.0));
            Assert.False(0.9.IsMoreOrEqual(1.0));
            Assert.True((1.0 + 1e-7).IsLessOrEqual(1.0));
            Assert.Equal(DoubleUtilities.RoundTruncateSplitWall(0.1 + 0.2), DoubleUtilities.RoundTruncateSplitWall(0.3));
            Assert.True(CollectionUtils.IsNullOrEmptyIList(null) && new int[0].IsNullOrEmptyIList() && !new[] { 1 }.IsNullOrEmptyIList());
        }
    }
}
