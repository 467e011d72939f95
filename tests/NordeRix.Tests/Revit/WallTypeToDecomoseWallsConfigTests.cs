using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Revit.FramingExtensions4D.ViewModels.SmartWalls;
using Xunit;

namespace NordeRix.Tests.Revit
{
    public class WallTypeToDecomoseWallsConfigTests
    {
        [Fact]
        public void LinkOfAWallTypeIsKeptInTheDocumentAndFoundAgain()
        {
            Document doc = RevitStandIn.NewDocument();
            using (var transaction = new Transaction(doc, "Link"))
            {
                transaction.Start();
                WallType host = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().Single();
                var linked = (WallType)host.Duplicate("Framing");
                var config = new WallTypeToDecomoseWallsConfig(doc, typeof(WallType));
                config.FindInConfig(host).LinkedType = linked;
                config.Save();

                var reopened = new WallTypeToDecomoseWallsConfig(doc, typeof(WallType));

                Assert.Equal(new[] { ("Generic - 200mm", 1, "Framing"), ("Generic - 200mm", 2, null), ("Generic - 200mm", 3, null), ("Framing", 1, null), ("Framing", 2, null), ("Framing", 3, null) },
                    reopened.Links.Select(l => (l.HostType.Name, l.LayerNumber, l.LinkedType?.Name)).OrderBy(l => l.Item1 == "Framing").ThenBy(l => l.Item2));
                Assert.Equal(linked.Id, WallTypeToDecomoseWallsConfig.GetLinkedWallType(host, 0).Id);
                Assert.Null(WallTypeToDecomoseWallsConfig.GetLinkedWallType(host, 1));
                Assert.Null(WallTypeToDecomoseWallsConfig.GetLinkedWallType(linked, 0));
            }
        }
    }
}
