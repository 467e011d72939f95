/*
 * Lets Revit Line objects serve as keys in hashed collections, deciding equality through LineUtils
 * and hashing from both endpoints' text.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace NordeRix.Geometry
{
    public class LineComparer : IEqualityComparer<Line>
    {
        public bool Equals(Line x, Line y) => LineUtils.AreLinesEqual(x, y);
        public int GetHashCode (Line obj)
        {
            try
            {
                return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
            }
            catch { }
            // If reading either endpoint throws, the line's own hash is used instead.
            return obj.GetHashCode();
        }
    }
}
