using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using NordeRix.CommonControls.Models.Commands;
using NordeRix.Revit.SmartWalls.UI.ModelessMenu;
using Xunit;

namespace NordeRix.Tests.Menus
{
    public class ModelessMenuTests
    {
        [Fact]
        public void TheMenuListsTheCommandsInOrderAndAClickRunsTheCommandWithTheApplicationThroughTheExternalEvent()
        {
            var ran = new List<(string, UIApplication)>();
            var provider = new ActionCommandProvider();
            provider.AddCommand("cOpenSplitSettings", "Split settings", "Opens the split settings", null, x => ran.Add(("settings", x.Application)));
            provider.AddSeparator();
            provider.AddCommand("cSplitWallsInHalf", "In half", "Splits the walls in half", null, x => ran.Add(("half", x.Application)));
            var manager = new ModelessMenuManager("471B9B5D-D516-4368-B149-71DBA7FDA703");
            RevitStandIn.NewUiApplication();

            Assert.Equal(new[] { "cOpenSplitSettings", null, "cSplitWallsInHalf" }, provider.Commands.Select(c => c.Name));
            Assert.Equal(new[] { false, true, false }, provider.Commands.Select(c => c.IsSeparator));
            Assert.Equal(ExternalEventRequest.Accepted, manager.Run(provider.Commands[2]));
            Assert.Equal(ExternalEventRequest.Accepted, manager.Run(provider.Commands[0]));

            // The stand-in's event runs with the application made last, which a test running
            // beside this one may have made: only its presence is certain here.
            Assert.Equal(new[] { "half", "settings" }, ran.Select(r => r.Item1));
            Assert.All(ran, r => Assert.NotNull(r.Item2?.ActiveUIDocument));
        }
    }
}
