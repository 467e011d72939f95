using Autodesk.Revit.DB;
using NordeRix.Geometry;
using Xunit;

namespace NordeRix.Tests.Geometry
{
    public class LineComparerTests
    {
        private static readonly LineComparer Comparer = new LineComparer();

        [Fact]
        public void LinesWithTheSameEndsInOrderAreEqualWithTheSameHash()
        {
            Line line = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));
            Line same = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));

            Assert.True(Comparer.Equals(line, same));
            Assert.Equal(Comparer.GetHashCode(line), Comparer.GetHashCode(same));
        }

        [Fact]
        public void ReversedOrOtherLinesAreNotEqual()
        {
            Line line = Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0));

            Assert.False(Comparer.Equals(line, Line.CreateBound(new XYZ(10, 0, 0), new XYZ(0, 0, 0))));
            Assert.False(Comparer.Equals(line, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 1, 0))));
        }

        [Fact]
        public void UnboundLineHashFallsBackToTheObject()
        {
            Line line = Line.CreateUnbound(XYZ.Zero, XYZ.BasisX);

            Assert.Equal(line.GetHashCode(), Comparer.GetHashCode(line));
        }
    }
}
