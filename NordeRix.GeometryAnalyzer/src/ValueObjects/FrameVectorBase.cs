using Autodesk.Revit.DB;
using NordeRix.Geometry;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    /// <summary>Builds the profile directions of a wall.</summary>
    public class FrameVectorBase
    {
        private readonly Wall _wall;

        public FrameVectorBase(Wall wall)
        {
            _wall = wall;
        }

        /// <summary>Up the wall, from its base to its top.</summary>
        public XYZ BottomToTop => XYZ.BasisZ;

        /// <summary>
        /// N is the given normal, Top is up, and Right lies square to both, pointing from the wall's
        /// start towards its end.
        /// </summary>
        public PV GetPV(XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ right = XYZ.BasisZ.CrossProduct(n).Normalize();
            if (right.DotProduct(LocationUtils.GetVectorOfElementLocationLine(_wall)) < 0)
            {
                right = right.Negate();
            }
            return new PV { Right = right, Left = right.Negate(), Top = XYZ.BasisZ, N = n };
        }
    }
}
