using Autodesk.Revit.DB;
using NordeRix.ElementUtils;

namespace NordeRix.CompoundStructureExtensions.Classes
{
    /// <summary>A layer of a wall with the line along its middle.</summary>
    public class CompoundStructureLayerInfo
    {
        public CompoundStructureLayer Layer { get; set; }
        public Curve CenterCurve { get; set; }
        public bool IsInCoreBoundary { get; set; }

        /// <summary>The layer's face away from the normal.</summary>
        public Curve GetInteriorCurve(XYZ normal) => WallCurves.Offset(CenterCurve, normal, -Layer.Width / 2);

        /// <summary>The layer's face towards the normal.</summary>
        public Curve GetExteriorCurve(XYZ normal) => WallCurves.Offset(CenterCurve, normal, Layer.Width / 2);
    }
}
