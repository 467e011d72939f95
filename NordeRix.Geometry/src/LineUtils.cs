using Autodesk.Revit.DB;
using System;

namespace NordeRix.Geometry
{
    public static class LineUtils
    {
        /// <summary>The host's shortest curve length (feet), set at start-up.</summary>
        public static double ShortCurveTolerance { get; set; } = 0.00256;

        /// <summary>
        /// Two bound lines are equal when their start points and their end points coincide, in that
        /// order: a reversed line is another line.
        /// </summary>
        public static bool AreLinesEqual(Line line1, Line line2)
        {
            if (line1 == null || line2 == null)
            {
                return ReferenceEquals(line1, line2);
            }
            return CurveUtils.GetEndPoint(line1, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(line2, 0))
                && CurveUtils.GetEndPoint(line1, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(line2, 1));
        }

        public static Line NewLineBound(XYZ start, XYZ end) => Line.CreateBound(start, end);

        public static Line NewLineUnbound(XYZ origin, XYZ direction) => Line.CreateUnbound(origin, direction);

        public static XYZ GetEndPoint(Line line, int index) => line.GetEndPoint(index);

        /// <summary>True when the start-to-end directions of the two curves are square to each other.</summary>
        public static bool IsLinesPerpendicular(Curve curve1, Curve curve2) =>
            Math.Abs(curve1.GetVectorOfCurve().DotProduct(curve2.GetVectorOfCurve())) < PointUtils.Tolerance;
    }
}
