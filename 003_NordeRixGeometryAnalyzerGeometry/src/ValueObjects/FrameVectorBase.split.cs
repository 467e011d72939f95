using Autodesk.Revit.DB;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class FrameVectorBase
    {
        /// <summary>Up the wall, from its base to its top.</summary>
        public XYZ BottomToTop => XYZ.BasisZ;
    }
}
