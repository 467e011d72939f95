using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.Geometry.Comparers
{
    /// <summary>Orders points by how far along the direction they lie.</summary>
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        public XYZ_ByDirectionComparer(XYZ direction)
        {
            _direction = direction;
        }

        /// <summary>Reversed, the points farthest along the direction come first.</summary>
        public XYZ_ByDirectionComparer(XYZ direction, bool reversed)
        {
            _direction = reversed ? direction.Negate() : direction;
        }

        public int Compare(XYZ x, XYZ y) => x.DotProduct(_direction).CompareTo(y.DotProduct(_direction));
    }
}
