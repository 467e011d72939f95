using System;
using System.Linq;
using Ac.AppApi.Components;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using NordeRix.CommonControls.About;
using NordeRix.Revit.Extentions.AppVerCheckUtils;
using NordeRix.Revit.SmartWalls;
using NordeRix.Revit.SmartWalls.Applications;
using NordeRix.Revit.SmartWalls.Commands;
using Xunit;

namespace NordeRix.Tests.Start
{
    [Collection("User files")]
    public class SmartWallsStartTests
    {
        [Fact]
        public void OnStartupBuildsTheTabPanelAndPulldownWithTheMenusItemsInOrder()
        {
            var application = new UIControlledApplication(new Application());

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            string tab = CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
            var pulldown = (PulldownButton)application.GetRibbonPanels(tab).Single().GetItems().Single();
            Assert.Contains(tab, application.GetRibbonTabNames());
            Assert.Equal(new[] { "cModifyElements", "cDecomposeWallsConfiguration", "cDecomposeWallsLinkConfig", "cDecomposeWalls", "cGapByType",
                "cConfiguration", "cCustomDisAllow", "cCustomAllow", "cChangeGap", "cOnClick", "cShowModelessMenu", "cInterlockSplitMenu",
                "cInsertGravityPoints", "cInsertOneGravityPoint", "cEHelp" }, pulldown.GetItems().Select(i => i.ClassName.Split('.').Last()));
        }

        [Fact]
        public void TheDockableMenuListsItsGroupsWithHelpLast()
        {
            var menu = new DocableAppLauncher().CreateDocableAplicationMenus(RevitStandIn.NewUiApplication());

            Assert.Equal("Decompose Walls: cModifyElements cDecomposeWallsConfiguration cDecomposeWallsLinkConfig cDecomposeWalls"
                + " | Wall Gaps: cGapByType cConfiguration cCustomDisAllow cCustomAllow cChangeGap cOnClick | Split Walls: cShowModelessMenu cInterlockSplitMenu"
                + " | Gravity Points: cInsertGravityPoints cInsertOneGravityPoint | Help: cEHelp cAbout",
                string.Join(" | ", menu.MenuGroups.Select(g => g.Definition.Text + ": " + string.Join(" ", g.MenuItems.Select(i => i.ClassName.Split('.').Last())))));
        }

        [Fact]
        public void AboutShowsTheProgramsText()
        {
            string about = null;

            Core.CoreJoinsAndGapsJobsTests.RunWithDialogs<FormAbout>(() => cAbout.Execute(RevitStandIn.NewUiApplication()), form => about = form.Controls.OfType<System.Windows.Forms.Label>().Single().Text);

            Assert.EndsWith("\n\nSmart Walls splits, joins and interlocks walls.", about);
        }

        [Fact]
        public void HelpOpensTheComponentsAddressAndUpdateTheNewerBuildsAddressTheUpdateServerGives()
        {
            UpdateServer.LatestBuild = "1.2.3";
            UpdateServer.DownloadUrl = "http://downloads.example/sw-1.2.3";
            var application = new UIControlledApplication(new Application());
            try
            {
                Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));
            }
            finally
            {
                UpdateServer.LatestBuild = null;
            }

            var pulldown = (PulldownButton)application.GetRibbonPanels(CurrentPackage.Package.Parameters.GetValue("RibbonTabName")).Single().GetItems().Single();
            Assert.Contains(typeof(commandUpdate).FullName, pulldown.GetItems().Select(i => i.ClassName));
            Assert.Equal("http://downloads.example/sw-1.2.3", commandUpdate.GetUpdateURL());
            Assert.Equal(CurrentComponent.Component.Parameters.GetValue("EHelpUrl"), cEHelp.GetHelpURL());
        }
    }
}
