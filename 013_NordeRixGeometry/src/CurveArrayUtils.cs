using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class CurveArrayUtils
    {
        public static CurveArray GetCurveArray(List<Curve> curves)
        {
            CurveArray result = new CurveArray();
            curves.ForEach(result.Append);
            return result;
        }

        public static List<Curve> ToList(CurveArray curves)
        {
            List<Curve> result = new List<Curve>();
            foreach (Curve curve in curves)
            {
                result.Add(curve);
            }

            return result;
        }
    }
}
