using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>Vectors are equal when they are parallel, in the same or the opposite direction.</summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private const double Tolerance = 1e-9;

        public bool Equals(XYZ vector1, XYZ vector2)
        {
            if (vector1 == null || vector2 == null || vector1.IsZeroLength() || vector2.IsZeroLength())
            {
                return ReferenceEquals(vector1, vector2);
            }
            return vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength() < Tolerance;
        }

        /// <summary>The hash of the unit vector turned to point the same way for both directions.</summary>
        public int GetHashCode(XYZ vector)
        {
            if (vector == null || vector.IsZeroLength())
            {
                return 0;
            }
            XYZ unit = vector.Normalize();
            double first = Math.Abs(unit.X) > Tolerance ? unit.X : Math.Abs(unit.Y) > Tolerance ? unit.Y : unit.Z;
            if (first < 0)
            {
                unit = unit.Negate();
            }
            return (Math.Round(unit.X, 6), Math.Round(unit.Y, 6), Math.Round(unit.Z, 6)).GetHashCode();
        }
    }
}
