using System.Linq;
using Autodesk.Revit.UI;
using NordeRix.Revit.SmartWalls.UI.ModelessMenu.Commands;
using Xunit;
using SwCore = NordeRix.Revit.SmartWalls.Core.Core;

namespace NordeRix.Tests.Menus
{
    [Collection("User files")]
    public class MenuProvidersTests
    {
        [Theory]
        [InlineData(false, "cOpenSplitSettings cHorizontalSplitSettings - cSplitWallsByAllGrids cSplitWallsBySelectedGrids cSplitWallsByVisibleGrids"
            + " cSplitWallsByAllReferencePlanes cSplitWallsBySelectedReferencePlanes cSplitWallsByVisibleReferencePlanes cSplitWallsByCoreFace cSplitWallsByCoreCenter"
            + " - cSplitWallsByOpenings cSplitWallsByOpeningsMiddle cSplitWallsInMiddleBetweenOpeningEdges cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle"
            + " - cSplitWallsFromStart cSplitWallsFromEnd cSplitWallsFromPickedEnd - cSplitWallsByMaximalSpacing cSplitWallsFromBoth cSplitWallsByMiddle"
            + " cSplitWallsInMiddle cSplitWallsInHalf - cSplitWallsByNumber cSplitWallsByBoundary - cSplitHorizontally cSplitWallsByLevel"
            + " cSplitWallsByReferencePlaneHorizontal - cJoinWalls")]
        [InlineData(true, "cOpenInterlockSplitSettings - cSplitByInterlockingSettings cUpdateInterlockSplit cModifyInterlockSplit cChangeOrderOfInterlockSplit")]
        public void TheMenuListsEveryEntryOnceInOrderWithItsTextsAndAnEntryRunsItsCommandWithTheApplication(bool interlock, string entries)
        {
            var provider = new ModelessMenuCommandProvider();
            ModelessMenuCommandProvider menu = interlock ? provider.GetInterlockSplitCommandProvider() : provider.GetCommandProvider();
            UIApplication uiApp = RevitStandIn.NewUiApplication();

            Assert.Equal(entries.Split(' '), menu.Commands.Select(c => c.IsSeparator ? "-" : c.Name));
            // Each entry's text and tooltip come from the resources, not their keys.
            Assert.All(menu.Commands.Where(c => !c.IsSeparator), c => Assert.DoesNotContain(c.Name, c.DisplayName + c.Tooltip));
            menu.Commands.Last().Action(new ExternalCommandData(uiApp));

            // The command handed the application to Core (whose licence gate then refused).
            Assert.Same(uiApp, SwCore.uiApp);
        }
    }
}
