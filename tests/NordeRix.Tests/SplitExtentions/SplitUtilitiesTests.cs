using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.SplitExtentions.Utilities;
using Xunit;

namespace NordeRix.Tests.SplitExtentions
{
    public class SplitUtilitiesTests
    {
        [Theory]
        [InlineData("FromStart", 3, new[] { 3.0, 6, 9 })]
        [InlineData("FromEnd", 3, new[] { 1.0, 4, 7 })]
        [InlineData("FromBoth", 3, new[] { 3.0, 7 })]
        [InlineData("FromMiddle", 3, new[] { 2.0, 5, 8 })]
        [InlineData("InMiddle", 3, new[] { 0.5, 3.5, 6.5, 9.5 })]
        [InlineData("InHalf", 3, new[] { 5.0 })]
        [InlineData("Maximal", 3, new[] { 2.5, 5, 7.5 })]
        [InlineData("FromStart", 0, new double[0])]
        public void EachLayoutCutsTheCurveIntoPiecesCoveringIt(string layout, double spacing, double[] cuts)
        {
            Curve line = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));

            var pieces = layout == "FromStart" ? SplitUtilities.GetSplitedCurveBySpacingFromStart(line, spacing, 0)
                : layout == "FromEnd" ? SplitUtilities.GetSplitedCurveBySpacingFromEnd(line, spacing, 0)
                : layout == "FromBoth" ? SplitUtilities.GetSplitedCurveBySpacingFromBoth(line, spacing, 0)
                : layout == "FromMiddle" ? SplitUtilities.GetSplitedCurveBySpacingFromMiddle(line, spacing)
                : layout == "InMiddle" ? SplitUtilities.GetSplitedCurveBySpacingInMiddle(line, spacing)
                : layout == "InHalf" ? SplitUtilities.GetSplitedCurveBySpacingInHalf(line)
                : SplitUtilities.GetSplitedCurveByMaximalSpacing(line, spacing);

            Assert.Equal(new[] { 0.0 }.Concat(cuts).Concat(new[] { 10.0 }).Select(x => System.Math.Round(x, 9)),
                pieces.Select(p => p.GetEndPoint(0).X).Concat(new[] { pieces.Last().GetEndPoint(1).X }).Select(x => System.Math.Round(x, 9)));
            Assert.All(pieces.Skip(1).Zip(pieces, (next, previous) => next.GetEndPoint(0).DistanceTo(previous.GetEndPoint(1))), gap => Assert.Equal(0, gap, 9));
        }
    }
}
