using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class LineUtils
    {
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
    }
}
