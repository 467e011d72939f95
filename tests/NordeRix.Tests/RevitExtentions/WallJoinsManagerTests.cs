using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    [Collection("User files")]
    public class WallJoinsManagerTests
    {
        internal static XYZ End(Wall wall, int end) => ((LocationCurve)wall.Location).Curve.GetEndPoint(end);

        internal static bool Joins(Wall wall, int end) => Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, end);

        /// <summary>Two walls meeting at an L at (10, 0), with the type's gap 0.1 ft stored as the user's.</summary>
        internal static void WithLWalls(System.Action<UIApplication, Wall, Wall, WallTypesXmlInformation> test)
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            Wall a, b;
            using (var transaction = new Transaction(doc, "Walls"))
            {
                transaction.Start();
                a = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
                b = RevitStandIn.NewWall(doc, new XYZ(10, 0, 0), new XYZ(10, 10, 0));
                transaction.Commit();
            }
            var gaps = new WallTypesXmlInformation();
            WallTypeGapInformation gap = gaps.AddUpdateType(a);
            gap.GapDistanceNonStructural = 0.1;
            UserFiles.WithWallTypeGaps(gaps, () => test(uiApp, a, b, gaps));
        }

        [Fact]
        public void ClickShortenOpensTheGapAtEachPickedEndUntilEsc()
        {
            WithLWalls((uiApp, a, b, gaps) =>
            {
                uiApp.ActiveUIDocument.Selection.AddPick(a, new XYZ(8, 0.2, 0));
                uiApp.ActiveUIDocument.Selection.AddPick(b, new XYZ(10, 9, 0));

                new WallJoinsManager(uiApp).ClickJoinsShorten(null, uiApp);

                Assert.True(End(a, 1).IsAlmostEqualTo(new XYZ(9.9 - 100 / 304.8, 0, 0)) && End(a, 0).IsAlmostEqualTo(XYZ.Zero));
                Assert.True(End(b, 1).IsAlmostEqualTo(new XYZ(10, 9.9, 0)) && End(b, 0).IsAlmostEqualTo(new XYZ(10, 0, 0)));
                Assert.False(Joins(a, 1) || Joins(b, 1));
                Assert.False(a.Document.IsModifiable);

                uiApp.ActiveUIDocument.Selection.AddPick(a, new XYZ(9, 0, 0));
                new WallJoinsManager(uiApp).ClickJoinsReverse(null, uiApp);
                Assert.True(End(a, 1).IsAlmostEqualTo(new XYZ(10, 0, 0)) && Joins(a, 1));
            });
        }

        [Fact]
        public void NothingSelectedOrThePickCancelledChangesNothing()
        {
            WithLWalls((uiApp, a, b, gaps) =>
            {
                var manager = new WallJoinsManager(uiApp);
                manager.AllowWallJoinsToSelectedFormConfig(new List<Wall>(), uiApp);
                manager.ClickJoinsLenthen(null, uiApp);
                manager.ChangeGapDistanceFromTYPEConfig(null);

                Assert.True(End(a, 1).IsAlmostEqualTo(new XYZ(10, 0, 0)) && Joins(a, 1) && Joins(b, 0));
                Assert.False(a.Document.IsModifiable);
            });
        }
    }
}
