using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using NordeRix.Geometry.Models;
using NordeRix.GeometryAnalyzer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    /// <summary>The planes that close an element in on each side, each facing outwards.</summary>
    public class BoundingPlanes : BoundingPlanesBase
    {
        /// <summary>True when the side, top and bottom planes are all there.</summary>
        public bool NotEmpty => Left != null && Right != null && Top != null && Bottom != null;

        /// <summary>
        /// The plane facing the given way; when exact is false, the one facing nearest to it.
        /// Null when exact and none does.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal, bool exact = true)
        {
            XYZ n = normal.Normalize();
            var planes = Positioned().Select(p => p.Item2);
            return exact ? planes.FirstOrDefault(p => p.Normal.AreEqual(n)) : planes.OrderByDescending(p => p.Normal.DotProduct(n)).FirstOrDefault();
        }

        /// <summary>
        /// Of the planes parallel to the given one, the nearest to its origin, with its position;
        /// null and Undefined when none is parallel.
        /// </summary>
        public Plane FindNearestParallelPlaneToPlane(Plane plane, ref BoundingPlanePosition position)
        {
            var nearest = Positioned().Where(p => Math.Abs(Math.Abs(p.Item2.Normal.DotProduct(plane.Normal)) - 1) < 1e-9)
                .OrderBy(p => Math.Abs((plane.Origin - p.Item2.Origin).DotProduct(p.Item2.Normal))).FirstOrDefault();
            position = nearest?.Item1 ?? BoundingPlanePosition.Undefined;
            return nearest?.Item2;
        }

        /// <summary>The plane of the position; null for Undefined, Face or a plane that is not there.</summary>
        internal Plane GetPlane(BoundingPlanePosition position) => Positioned().FirstOrDefault(p => p.Item1 == position)?.Item2;

        private IEnumerable<Tuple<BoundingPlanePosition, Plane>> Positioned() =>
            new[]
            {
                Tuple.Create(BoundingPlanePosition.Left, Left), Tuple.Create(BoundingPlanePosition.Right, Right),
                Tuple.Create(BoundingPlanePosition.Top, Top), Tuple.Create(BoundingPlanePosition.Bottom, Bottom),
                Tuple.Create(BoundingPlanePosition.Front, Front), Tuple.Create(BoundingPlanePosition.Back, Back),
            }.Where(p => p.Item2 != null);
    }
}
