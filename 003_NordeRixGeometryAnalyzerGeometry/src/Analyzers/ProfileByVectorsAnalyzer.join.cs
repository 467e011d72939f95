using Autodesk.Revit.DB;
using NordeRix.GeometryAnalyzer.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.GeometryAnalyzer.Analyzers
{
    public static partial class ProfileByVectorsAnalyzer
    {
        /// <summary>
        /// One profile for each separate region of the solid's section nearest the plane: the faces
        /// parallel to the plane there, moved onto it, without curves shorter than the tolerance.
        /// </summary>
        public static List<ProfileByVectors> GetPosibleProfilesFromSolid(Solid solid, Plane plane, PV pv, double tolerance)
        {
            var faces = solid.Faces.OfType<PlanarFace>().Where(f => Math.Abs(Math.Abs(f.FaceNormal.DotProduct(plane.Normal)) - 1) < 1e-9).ToList();
            if (faces.Count == 0)
            {
                return new List<ProfileByVectors>();
            }
            double Offset(PlanarFace f) => Math.Abs((f.Origin - plane.Origin).DotProduct(plane.Normal));
            double nearest = faces.Min(Offset);
            return faces.Where(f => Offset(f) - nearest < 1e-6)
                .Select(f => GetProfileByVectors(f.GetEdgesAsCurveLoops().SelectMany(l => l).Where(c => c.Length >= tolerance).ToList(), plane, pv))
                .ToList();
        }
    }
}
