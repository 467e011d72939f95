using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;

namespace NordeRix.Geometry
{
    public static class CurveArrayUtils
    {
        public static CurveArray GetCurveArray(List<Curve> curves) => curves.GetCurveArray();

        public static List<Curve> ToList(CurveArray curves) => curves.ToList();
    }
}
