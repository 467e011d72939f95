using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using NordeRix.Packages;
using NordeRix.Revit.Extentions.AppVerCheckUtils;
using NordeRix.Revit.MenuBuilder;
using NordeRix.Revit.SmartWalls;
using Xunit;

namespace NordeRix.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void MenuCreatorBuildsTheTabPanelAndPulldownWithItsItemsInOrder()
        {
            var app = new UIControlledApplication(new Application());
            var panel = new Panel("SW", "Smart Walls");
            var mainButton = new DropDownButton("SW", "Smart Walls");
            mainButton.Items.Add(new Command("a", "First", "x.dll", "A") { ToolTip = "first tip" });
            mainButton.Items.Add(new Separator());
            mainButton.Items.Add(new Command("b", "Second", "x.dll", "B"));
            panel.Items.Add(mainButton);

            MenuCreator.Create(app, panel, "NordeRix");
            // Built again, as after HideToolbar: the same panel and buttons are taken.
            MenuCreator.Create(app, new Panel("SW", "Smart Walls") { Items = { new DropDownButton("SW", "Smart Walls") { Items = { new Command("a", "First", "x.dll", "A") } } } }, "NordeRix");

            RibbonPanel created = app.GetRibbonPanels("NordeRix").Single();
            Assert.Same(panel.CreatedPanel, created);
            var pulldown = (PulldownButton)created.GetItems().Single();
            Assert.Same(mainButton.CreatedButton, pulldown);
            Assert.Equal(new[] { "First", "Second" }, pulldown.GetItems().Select(i => i.ItemText));
            Assert.Equal(new[] { "A", "B" }, pulldown.GetItems().Select(i => i.ClassName));
            Assert.Equal("first tip", pulldown.GetItems()[0].ToolTip);
        }

        [Theory]
        [InlineData("1.0.7", true)]
        [InlineData("1.0.5", false)]
        public void AnUpdateIsRequiredOnlyForANewerBuildAndGivesItsAddress(string latestBuild, bool updateRequired)
        {
            UpdateServer.LatestBuild = latestBuild;
            UpdateServer.DownloadUrl = "http://downloads.example/sw-" + latestBuild;
            string updateUrl = "";
            try
            {
                Assert.Equal(updateRequired, VersionCheck.IsUpdateRequiredForCurrentBuild("SmartWalls", ref updateUrl, "NordeRix.SmartWalls", 0, 1, 5));
                Assert.Equal(updateRequired ? "http://downloads.example/sw-1.0.7" : "", updateUrl);
            }
            finally
            {
                UpdateServer.LatestBuild = null;
            }
        }

        [Theory]
        [InlineData("2023 2024", null)]
        [InlineData("2023", "NordeRix Smart Walls does not support the host version 2024.")]
        public void ThePackageRunsOnlyInAHostVersionItSupports(string hostVersions, string error)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, File.ReadAllText(CurrentPackage.DefinitionFileName).Replace("HostVersions=\"2024\"", "HostVersions=\"" + hostVersions + "\""));
            try
            {
                Assert.Equal(error, CheckCurrentPackageAndSoftware.GetError(file));
            }
            finally
            {
                File.Delete(file);
            }
            Assert.StartsWith("The package definition", CheckCurrentPackageAndSoftware.GetError(file));
        }
    }
}
