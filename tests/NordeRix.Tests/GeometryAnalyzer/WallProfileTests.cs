using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using NordeRix.Geometry;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.GeometryAnalyzer.Services;
using NordeRix.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace NordeRix.Tests.GeometryAnalyzer
{
    public class WallProfileTests
    {
        /// <summary>A wall 10 long and 3 high along +X, facing +Y, with an opening from 4 to 6 and 1 to 2 high.</summary>
        private static Wall WallWithOpening()
        {
            Document doc = new Application().NewProjectDocument(UnitSystem.Metric);
            var level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().First();
            var type = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().First();
            var profile = new List<Curve>();
            foreach (var loop in new[] { new[] { 0.0, 0, 10, 0, 10, 3, 0, 3 }, new[] { 4.0, 1, 6, 1, 6, 2, 4, 2 } })
            {
                for (int i = 0; i < loop.Length; i += 2)
                {
                    int j = (i + 2) % loop.Length;
                    profile.Add(Line.CreateBound(new XYZ(loop[i], 0, loop[i + 1]), new XYZ(loop[j], 0, loop[j + 1])));
                }
            }
            using (var t = new Transaction(doc, "Wall"))
            {
                t.Start();
                Wall wall = Wall.Create(doc, profile, type.Id, level.Id, false, XYZ.BasisY);
                t.Commit();
                return wall;
            }
        }

        [Fact]
        public void WallProfileIsReadThroughItsVectors()
        {
            Wall wall = WallWithOpening();
            PV pv = new FrameVectorBase(wall).GetPV(wall.GetHostObjectNormal());
            var outline = BaseProfileManager.CalculateProfile(wall).Cast<Curve>().ToList();
            var openings = OpeningProfilesUtilities.GetWallOpeningsOutlinesAndEdges(wall);

            ProfileByVectors pbv = ProfileByVectorsAnalyzer.GetProfileByVectors(
                outline.Concat(openings[0].Item2.Cast<Curve>()).ToList(), PlaneUtils.NewPlane(pv.N, XYZ.Zero), pv);

            Assert.True(pv.Right.IsAlmostEqualTo(XYZ.BasisX) && pv.N.IsAlmostEqualTo(XYZ.BasisY));
            Assert.Equal(4, outline.Count);
            Assert.All(outline.SelectMany(c => c.Tessellate()), p => Assert.Equal(0, p.Y, 9));
            Assert.True(new XYZ(4, 0, 1).IsAlmostEqualTo(openings.Single().Item1.MinimumPoint, 1e-9)
                && new XYZ(6, 0, 2).IsAlmostEqualTo(openings.Single().Item1.MaximumPoint, 1e-9));
            Assert.True(CurveLoop.Create(pbv.ContourLoop).IsCounterclockwise(pv.N));
            var top = Assert.Single(pbv.TopSide);
            Assert.True(top.GetEndPoint(0).Z == 3 && top.GetEndPoint(1).Z == 3);
            Assert.Equal(4, Assert.Single(pbv.InnerLoops).Count);
        }

        [Fact]
        public void BoundingPlanesCloseTheWallInOnEverySide()
        {
            Wall wall = WallWithOpening();
            PV pv = new FrameVectorBase(wall).GetPV(wall.GetHostObjectNormal());

            BoundingPlanes bp = new HostObjectBoundingPlanesCalculator(null).Provide(wall, pv);

            Assert.Equal(0, bp.Left.Origin.X, 9);
            Assert.Equal(10, bp.Right.Origin.X, 9);
            Assert.Equal(3, bp.Top.Origin.Z, 9);
            Assert.Equal(0, bp.Bottom.Origin.Z, 9);
            Assert.Equal(wall.Width / 2, bp.Front.Origin.Y, 9);
            Assert.True(bp.Back.Normal.IsAlmostEqualTo(XYZ.BasisY.Negate()));
        }
    }
}
