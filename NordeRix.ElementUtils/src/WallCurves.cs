using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils
{
    /// <summary>Curves of a wall in plan: its centre line and curves beside it.</summary>
    internal static class WallCurves
    {
        /// <summary>The curve moved sideways by the distance towards the side (a line moved, an arc's radius changed).</summary>
        internal static Curve Offset(Curve curve, XYZ side, double distance)
        {
            if (curve is Arc arc)
            {
                XYZ middle = arc.Evaluate(0.5, true);
                double outward = (middle - arc.Center).DotProduct(side) > 0 ? 1 : -1;
                return Arc.Create(arc.Center, arc.Radius + outward * distance, arc.GetEndParameter(0), arc.GetEndParameter(1), arc.XDirection, arc.YDirection);
            }
            return curve.CreateTransformed(Transform.CreateTranslation(side.Normalize() * distance));
        }

        /// <summary>The middle of the wall's layers, whatever its location line.</summary>
        internal static Curve CentreLine(Wall wall)
        {
            Curve location = ((LocationCurve)wall.Location).Curve;
            var locationLine = (WallLocationLine)wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM).AsInteger();
            return Offset(location, wall.Orientation, -wall.WallType.GetCompoundStructure().GetOffsetForLocationLine(locationLine));
        }
    }
}
