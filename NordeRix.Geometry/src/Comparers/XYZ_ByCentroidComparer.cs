using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Comparers
{
    /// <summary>Orders points by their angle about a centre and normal, counted from a start direction.</summary>
    public class XYZ_ByCentroidComparer : IComparer<XYZ>
    {
        private readonly XYZ _centre;
        private readonly XYZ _normal;
        private readonly XYZ _start;

        public XYZ_ByCentroidComparer(XYZ centre, XYZ normal, XYZ startDirection)
        {
            _centre = centre;
            _normal = normal.Normalize();
            _start = startDirection;
        }

        public int Compare(XYZ x, XYZ y) => Angle(x).CompareTo(Angle(y));

        private double Angle(XYZ point)
        {
            XYZ v = point - _centre;
            double angle = Math.Atan2(_start.CrossProduct(v).DotProduct(_normal), _start.DotProduct(v));
            return angle < -1e-9 ? angle + 2 * Math.PI : angle;
        }
    }
}
