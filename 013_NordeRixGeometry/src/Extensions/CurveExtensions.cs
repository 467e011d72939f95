using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Extensions
{
    public static partial class CurveExtensions
    {
        /// <summary>Unit vector from the start to the end of the curve.</summary>
        public static XYZ Direction(this Curve curve) => curve.GetVectorOfCurve();

        public static XYZ EndPoint(this Curve curve, int index) => curve.GetEndPoint(index);

        /// <summary>
        /// The curve moved onto the plane: a line by its projected ends, any other curve moved square
        /// to the plane by the distance of its middle point (exact for curves parallel to the plane).
        /// </summary>
        public static Curve CurveProjectionOnPlane(this Curve curve, Plane plane)
        {
            if (curve is Line line && line.IsBound)
            {
                return Line.CreateBound(line.GetEndPoint(0).GetOnPlane(plane), line.GetEndPoint(1).GetOnPlane(plane));
            }
            XYZ middle = curve.Evaluate(0.5, true);
            return curve.CreateTransformed(Transform.CreateTranslation(middle.GetOnPlane(plane) - middle));
        }

        public static CurveArray GetCurveArray(this List<Curve> curves)
        {
            var array = new CurveArray();
            curves.ForEach(array.Append);
            return array;
        }

        public static CurveArray GetCurvesTransformed(this CurveArray curves, Transform transform) =>
            curves.Select(c => c.CreateTransformed(transform)).ToList().GetCurveArray();

        /// <summary>Each array transformed; null stays null.</summary>
        public static List<CurveArray> GetCurvesTransformed(this List<CurveArray> curveArrays, Transform transform) =>
            curveArrays?.Select(a => a.GetCurvesTransformed(transform)).ToList();

        /// <summary>The lowest Z the curves reach.</summary>
        public static double FindSmallestZ(this CurveArray curves) => curves.SelectMany(c => c.Tessellate()).Min(p => p.Z);

        /// <summary>The highest Z the curves reach.</summary>
        public static double FindBiggestZ(this CurveArray curves) => curves.SelectMany(c => c.Tessellate()).Max(p => p.Z);
    }
}
