using System.IO;
using Autodesk.Revit.DB;
using NordeRix.Revit.Extentions.BID.WallJoins;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    public class SplitWallsConfigTests
    {
        [Fact]
        public void WallTypeGapsRoundTripThroughTheirXmlFileByStructuralUse()
        {
            string path = Path.Combine(ApplicationData.FolderPath, WallJoinsManager.wallTypesXmlFileName);
            string kept = File.Exists(path) ? File.ReadAllText(path) : null;
            Document doc = RevitStandIn.NewDocument();
            using (var transaction = new Transaction(doc, "Gaps"))
            {
                transaction.Start();
                try
                {
                    Wall wall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
                    var gaps = new WallTypesXmlInformation();
                    WallTypeGapInformation info = gaps.AddUpdateType(wall);
                    info.GapDistance = 0.1;
                    info.GapDistanceNonStructural = 0.05;
                    info.GapDistanceHorizontal = 0.02;
                    ApplicationData.SerializeXml(gaps, WallJoinsManager.wallTypesXmlFileName);

                    SplitWallsConfig config = SplitWallsConfig.GetConfig();
                    Assert.Equal(new[] { 0.05, 0 }, new[] { config.GetWallTypeGap(wall), config.GetWallTypeGapHorizontal(wall) });
                    wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).Set(1);
                    Assert.Equal(new[] { 0.1, 0.02 }, new[] { config.GetWallTypeGap(wall), config.GetWallTypeGapHorizontal(wall) });

                    wall.WallType = (WallType)wall.WallType.Duplicate("No gaps");
                    Assert.Equal(0, config.GetWallTypeGap(wall));
                }
                finally
                {
                    if (kept == null)
                    {
                        File.Delete(path);
                    }
                    else
                    {
                        File.WriteAllText(path, kept);
                    }
                }
            }
        }
    }
}
