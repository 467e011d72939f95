using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class ProfileByVectors
    {
        /// <summary>Moves the profile's plane and curves by the transform; its bounding planes are worked out again.</summary>
        public void ApplyTransform(Transform transform)
        {
            P = Plane.CreateByNormalAndOrigin(transform.OfVector(P.Normal), transform.OfPoint(P.Origin));
            ContourLoop = ContourLoop.Select(c => c.CreateTransformed(transform)).ToList();
            TopSide = TopSide.Select(c => c.CreateTransformed(transform)).ToList();
            InnerLoops = InnerLoops.Select(l => l.Select(c => c.CreateTransformed(transform)).ToList()).ToList();
            BP = null;
        }
    }
}
