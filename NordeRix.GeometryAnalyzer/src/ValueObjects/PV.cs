using Autodesk.Revit.DB;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    /// <summary>The directions of a profile's plane: along it (Right, Left), up (Top) and its normal (N).</summary>
    public class PV
    {
        public XYZ Right { get; set; }
        public XYZ Left { get; set; }
        public XYZ Top { get; set; }
        public XYZ N { get; set; }
    }
}
