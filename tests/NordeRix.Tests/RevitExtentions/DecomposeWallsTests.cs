using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.Revit.FramingExtensions4D.ViewModels.SmartWalls;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    [Collection("User files")]
    public class DecomposeWallsTests
    {
        private const double Mm = 1 / 304.8;

        /// <summary>The straight walls from the exterior (+Y): (type, Y of the location line in mm, base offset in mm, top level).</summary>
        private static List<(string, double, double, ElementId)> WallsAcross(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Where(w => ((LocationCurve)w.Location).Curve is Line)
                .Select(w => (w.WallType.Name, System.Math.Round(((LocationCurve)w.Location).Curve.GetEndPoint(0).Y / Mm, 2),
                    System.Math.Round(w.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() / Mm, 2), w.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId()))
                .OrderByDescending(w => w.Item2).ThenBy(w => w.Item1).ToList();

        private static (UIApplication, Document, Transaction, Wall, Wall, Level) NewModel()
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            var transaction = new Transaction(doc, "Decompose");
            transaction.Start();
            Level top = Level.Create(doc, 3000 * Mm);
            Wall wall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(50 * Mm);
            wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(top.Id);
            Wall curved = Wall.Create(doc, Arc.Create(new XYZ(0, 20, 0), 5, 0, 3, XYZ.BasisX, XYZ.BasisY), wall.GetTypeId(), wall.LevelId, 10, 0, false, false);
            return (uiApp, doc, transaction, wall, curved, top);
        }

        [Fact]
        public void ThreeLayerWallDecomposesIntoAWallPerLayerOfTheLinkedTypes()
        {
            (UIApplication uiApp, Document doc, Transaction transaction, Wall wall, Wall curved, Level top) = NewModel();
            using (transaction)
            {
                WallType host = wall.WallType;
                var outer = (WallType)host.Duplicate("Outer");
                var inner = (WallType)host.Duplicate("Inner");
                var config = new WallTypeToDecomoseWallsConfig(doc, typeof(WallType));
                List<WallTypeLayerLink> layers = config.Links.Where(l => l.HostType.Id == host.Id).ToList();
                Assert.Same(layers[0], config.FindInConfig(host));
                layers[0].LinkedType = outer;
                layers[2].LinkedType = inner;
                config.Save();
                CommandRunner.GetLinkedWallType = WallTypeToDecomoseWallsConfig.GetLinkedWallType;

                new CommandRunner(uiApp).ExplodeTransaction(new List<Element> { wall, curved });

                Assert.Null(doc.GetElement(wall.Id));
                Assert.NotNull(doc.GetElement(curved.Id));
                Assert.Equal(new[] { ("Outer", 93.75, 50.0, top.Id), ("Generic - 200mm - 2", 0.0, 50.0, top.Id), ("Inner", -93.75, 50.0, top.Id) }, WallsAcross(doc));
                Assert.Equal(175 * Mm, new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Single(w => w.Name == "Generic - 200mm - 2").Width, 9);
            }
        }

        [Fact]
        public void SettingsFromTheDialogKeepTheWallAndLeaveLinksOut()
        {
            (UIApplication uiApp, Document doc, Transaction transaction, Wall wall, _, _) = NewModel();
            using (transaction)
            {
                var config = new WallTypeToDecomoseWallsConfig(doc, typeof(WallType));
                config.FindInConfig(wall.WallType).LinkedType = wall.WallType;
                config.Save();
                CommandRunner.GetLinkedWallType = WallTypeToDecomoseWallsConfig.GetLinkedWallType;
                try
                {
                    // The settings dialog as the user leaves it: both boxes cleared, then OK.
                    using (var form = new DecomposeWallsConfiguration(DecomposeWallsSettings.Load()))
                    {
                        form.Show();
                        ((CheckBox)form.Controls["checkBoxDeleteOriginalWall"]).Checked = false;
                        ((CheckBox)form.Controls["checkBoxUseLinkedWallTypes"]).Checked = false;
                        form.AcceptButton.PerformClick();
                    }
                    new CommandRunner(uiApp).ExplodeTransaction(new List<Element> { wall });
                }
                finally
                {
                    File.Delete(Path.Combine(ApplicationData.FolderPath, DecomposeWallsSettings.FileName));
                }

                Assert.Equal(new[] { "Generic - 200mm - 1", "Generic - 200mm", "Generic - 200mm - 2", "Generic - 200mm - 3" }, WallsAcross(doc).Select(w => w.Item1));
            }
        }
    }
}
