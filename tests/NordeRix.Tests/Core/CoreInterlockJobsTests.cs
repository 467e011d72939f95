using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;
using I = NordeRix.Tests.SmartWalls.Interlocking.InterlockWallEndsTests;

namespace NordeRix.Tests.Core
{
    /// <summary>
    /// The interlock jobs on an L: wall x from (0, 0) to (5, 0) m, wall y from (5, 0) to (5, 5) m, both selected;
    /// 3 m high, 200 mm thick, the default configuration (1000 mm top tooth, 240 mm long, 20 mm gaps).
    /// </summary>
    [Collection("User files")]
    public class CoreInterlockJobsTests
    {
        private const double M = RevitStandIn.M;

        private static UIApplication NewInterlockedL()
        {
            UIApplication uiApp = I.NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 5, 5 });
            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cSplitByInterlockingSettings"));
            return uiApp;
        }

        /// <summary>x's reach along x at its top and bottom, then y's reach along -y at its top and bottom, in metres.</summary>
        private static double[] Reaches(UIApplication uiApp)
        {
            Wall x = I.Along(uiApp, XYZ.BasisX), y = I.Along(uiApp, XYZ.BasisY);
            return new[] { I.Reach(x, XYZ.BasisX, 3), I.Reach(x, XYZ.BasisX, 0), I.Reach(y, -XYZ.BasisY, 3), I.Reach(y, -XYZ.BasisY, 0) };
        }

        /// <summary>The heights of x's profile corners, in metres.</summary>
        private static double[] HeightsOfX(UIApplication uiApp) => BaseProfileManager.CalculateProfile(I.Along(uiApp, XYZ.BasisX)).Cast<Curve>()
            .Select(c => Math.Round(c.GetEndPoint(0).Z / M, 3)).Distinct().OrderBy(z => z).ToArray();

        private static InterlockToothPosition ToothOfX(UIApplication uiApp) => I.Stored(uiApp, I.Along(uiApp, XYZ.BasisX)).ToothPosition;

        [Fact]
        public void SplitByInterlockingSettingsGivesTheFirstWallATopToothAndTheOtherABottomTooth()
        {
            UIApplication uiApp = NewInterlockedL();

            // x's top reaches y's far face, below it x stops 20 mm short of y; y's bottom tooth goes under x.
            Assert.Equal(new[] { 5.1, 4.88, -0.12, 0.1 }, Reaches(uiApp));
            Wall y = I.Along(uiApp, XYZ.BasisY);
            AppliedInterlockSetting stored = I.Stored(uiApp, I.Along(uiApp, XYZ.BasisX));
            Assert.Equal(InterlockToothPosition.Top, stored.ToothPosition);
            Assert.Equal(1000 / 304.8, stored.AppliedConfiguration.InterlockSettings.TopToothHeight, 9);
            Assert.Equal(y.UniqueId, stored.ConnectedTo.UniqueId);
            Assert.Equal(InterlockToothPosition.Bottom, I.Stored(uiApp, y).ToothPosition);
        }

        /// <summary>
        /// The current settings are changed to a 500 mm tooth, then x's end at the joint is picked: Update applies
        /// the current settings, ChangePosition keeps the ones stored on the walls and swaps the teeth.
        /// </summary>
        [Theory]
        [InlineData("cUpdateInterlockSplit", new[] { 5.1, 4.88, -0.12, 0.1 }, new[] { 0, 2.5, 3 }, InterlockToothPosition.Top)]
        [InlineData("cChangeOrderOfInterlockSplit", new[] { 4.88, 5.1, 0.1, -0.12 }, new[] { 0, 1.98, 3 }, InterlockToothPosition.Bottom)]
        public void UpdateJobsRebuildThePickedEnd(string action, double[] reaches, double[] heightsOfX, InterlockToothPosition tooth)
        {
            UIApplication uiApp = NewInterlockedL();
            UserFiles.KeepingUserPath(Path.Combine(ApplicationData.FolderPath, "Configurations", "InterlockSplitConfigurations"), () =>
            {
                var settings = new InterlockingSplitSettingsRepositoryProvider().Provide(null);
                var mine = new WallEndInterlockConfiguration
                {
                    ConfigurationName = "500 mm",
                    InterlockSettings = new EndInterlockSettings { TopToothHeight = 0.5 * M, TopToothLength = 0.24 * M, HorizontalGap = 0.02 * M, VerticalGap = 0.02 * M }
                };
                settings.Save(mine);
                settings.SetCurrent(mine);
                Assert.Equal(Result.Succeeded, I.Update(uiApp, new XYZ(4.9 * M, 0, 1), action));
            });

            Assert.Equal(reaches, Reaches(uiApp));
            Assert.Equal(heightsOfX, HeightsOfX(uiApp));
            Assert.Equal(tooth, ToothOfX(uiApp));
        }

        /// <summary>
        /// A picked interlocked end takes Modify to its settings window (HelperInterlockingUtils.ModifyConfiguration,
        /// a WPF ShowDialog), which no test can answer; so only the path without a pick runs here.
        /// </summary>
        [Fact]
        public void ModifyWithoutAPickedEndFailsAndLeavesTheInterlockAlone()
        {
            UIApplication uiApp = NewInterlockedL();
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId>());

            Assert.Equal(Result.Failed, CoreJobsTests.Run(uiApp, "cModifyInterlockSplit"));

            Assert.Equal(new[] { 5.1, 4.88, -0.12, 0.1 }, Reaches(uiApp));
            Assert.Equal(InterlockToothPosition.Top, ToothOfX(uiApp));
        }
    }
}
