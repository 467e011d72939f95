using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;
using I = NordeRix.Tests.SmartWalls.Interlocking.InterlockWallEndsTests;

namespace NordeRix.Tests.Core
{
    /// <summary>
    /// The interlock jobs, on an L unless said otherwise: wall x from (0, 0) to (5, 0) m, wall y from (5, 0) to (5, 5) m, both selected;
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

        private static readonly string Store = Path.Combine(ApplicationData.FolderPath, "Configurations", "InterlockSplitConfigurations");

        /// <summary>Makes a configuration of the tooth height and vertical gap (mm) the current one and runs the action on x's end at the joint.</summary>
        private static void Update(UIApplication uiApp, string action, double toothMm, double verticalGapMm)
        {
            UserFiles.KeepingUserPath(Store, () =>
            {
                var settings = new InterlockingSplitSettingsRepositoryProvider().Provide(null);
                var mine = new WallEndInterlockConfiguration
                {
                    ConfigurationName = "Mine",
                    InterlockSettings = new EndInterlockSettings { TopToothHeight = toothMm / 1000 * M, TopToothLength = 0.24 * M, HorizontalGap = 0.02 * M, VerticalGap = verticalGapMm / 1000 * M }
                };
                settings.Save(mine);
                settings.SetCurrent(mine);
                Assert.Equal(Result.Succeeded, I.Update(uiApp, new XYZ(4.9 * M, 0, 1), action));
            });
        }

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
        /// Two walls in line, (0, 0) to (5, 0) m and on to (10, 0) m, are one pair in either order: the job rebuilds each
        /// wall once, so the walls it leaves are the first two elements it made.
        /// </summary>
        [Fact]
        public void SplitByInterlockingSettingsRebuildsEachPairOnce()
        {
            UIApplication uiApp = I.NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 10, 0 });
            long last = I.Walls(uiApp).Max(w => w.Id.Value);

            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cSplitByInterlockingSettings"));

            Assert.Equal(new[] { last + 1, last + 2 }, I.Walls(uiApp).Select(w => w.Id.Value).OrderBy(id => id).ToArray());
        }

        /// <summary>
        /// A configuration of the tooth height and vertical gap (mm) is made the current one, then x's end at the joint is
        /// picked: Update applies the current settings, ChangePosition keeps the ones stored on the walls and swaps the teeth.
        /// </summary>
        [Theory]
        [InlineData("cUpdateInterlockSplit", 500, 20, new[] { 5.1, 4.88, -0.12, 0.1 }, new[] { 0, 2.5, 3 }, InterlockToothPosition.Top)]
        [InlineData("cUpdateInterlockSplit", 1000, 40, new[] { 5.1, 4.86, -0.14, 0.1 }, new[] { 0, 2.0, 3 }, InterlockToothPosition.Top)]
        [InlineData("cChangeOrderOfInterlockSplit", 500, 20, new[] { 4.88, 5.1, 0.1, -0.12 }, new[] { 0, 1.98, 3 }, InterlockToothPosition.Bottom)]
        public void UpdateJobsRebuildThePickedEnd(string action, double toothMm, double verticalGapMm, double[] reaches, double[] heightsOfX, InterlockToothPosition tooth)
        {
            UIApplication uiApp = NewInterlockedL();
            Update(uiApp, action, toothMm, verticalGapMm);

            Assert.Equal(reaches, Reaches(uiApp));
            Assert.Equal(heightsOfX, HeightsOfX(uiApp));
            Assert.Equal(tooth, ToothOfX(uiApp));
        }

        /// <summary>
        /// A T: x from (0, 0) to (5, 0) m ends in the middle of y from (5, -5) to (5, 5). The notch in y (its corners as y and
        /// height, in turn) holds x's tooth and the 20 mm gap: at the bottom after change order, narrower after an update to a
        /// 10 mm vertical gap; y keeps its 3 m top.
        /// </summary>
        [Theory]
        [InlineData("cChangeOrderOfInterlockSplit", 20, new[] { -0.12, 2, 0.12, 2 })]
        [InlineData("cUpdateInterlockSplit", 10, new[] { -0.11, 1.98, 0.11, 1.98 })]
        public void UpdateJobsAtATJointLeaveTheThroughWallANotchForTheToothAndGap(string action, double verticalGapMm, double[] notch)
        {
            UIApplication uiApp = I.NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, -5, 5, 5 });
            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cSplitByInterlockingSettings"));
            Update(uiApp, action, 1000, verticalGapMm);

            Assert.Equal(notch, I.Notch(I.Along(uiApp, XYZ.BasisY), XYZ.BasisY));
        }

        [Fact]
        public void AConfigurationOfOnesOwnAddedInTheSettingsWindowReachesTheNextSplit()
        {
            UserFiles.KeepingUserPath(Store, () =>
            {
                var vm = new WallEndInterlockViewModel(null, new DocumentContainer(RevitStandIn.NewUiApplication()), new InterlockingSplitSettingsRepositoryProvider().Provide(null));
                vm.NewConfigurationName = "Mine";
                vm.AddCommand.Execute(null);
                (vm.Settings.TopToothHeight, vm.Settings.TopToothLength, vm.Settings.HorizontalGap, vm.Settings.VerticalGap) = (600, 300, 10, 15);
                vm.OkCommand.Execute(null);

                UIApplication uiApp = NewInterlockedL();
                Assert.Equal(new[] { 5.1, 4.885, -0.115, 0.1 }, Reaches(uiApp));
                Assert.Equal(new[] { 0, 2.4, 3 }, HeightsOfX(uiApp));
                Assert.Equal(300 / 304.8, I.Stored(uiApp, I.Along(uiApp, XYZ.BasisX)).AppliedConfiguration.InterlockSettings.TopToothLength, 9);
            });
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
