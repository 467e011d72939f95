using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.BuisnessLogic.Providers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders;
using NordeRix.Revit.SmartWalls.UI.ViewModels;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.View.ViewModels;
using NordeRix.Utilities.AppDomainUtils;
using Prism.Events;
using Xunit;

namespace NordeRix.Tests.Menus
{
    /// <summary>What OK of the two split settings windows does, driven through their view models.</summary>
    [Collection("User files")]
    public class SplitSettingsWindowsTests
    {
        private const double Mm = 1 / 304.8;

        private static DocumentContainer NewDocH() => new DocumentContainer(RevitStandIn.NewUiApplication());

        [Fact]
        public void SplitSettingsOkSavesTheEditedLengthsAndCategoriesAndRefusesALengthThatIsNotANumber()
        {
            UserFiles.KeepingUserPath(Path.Combine(ApplicationData.FolderPath, SplitSettings.FileName), () =>
            {
                var vm = new SplitSettingViewModel(NewDocH(), SplitSettings.Open(DisplayUnit.METRIC));
                Assert.Equal(("300", "600", "1200"), (vm.MinWallLength, vm.StudSpacing, vm.MaxStudSpacing));
                vm.MinWallLength = "450";
                vm.StudSpacing = "625";
                vm.IsSplittingByDoorEnabled = false;
                Assert.True(vm.Save());

                vm.MaxStudSpacing = "wide";
                vm.MinWallLength = "1";
                Assert.False(vm.Save());

                SplitSettings read = SplitSettings.Open(DisplayUnit.METRIC);
                Assert.Equal((450.0, 625.0, 1200.0, false, true),
                    (System.Math.Round(read.MinWallLength / Mm), System.Math.Round(read.StudSpacing / Mm), System.Math.Round(read.MaxStudSpacing / Mm),
                     read.SplitByElementsConfig.IsSplittingByDoorEnabled, read.SplitByElementsConfig.IsSplittingByWindowEnabled));
            });
        }

        [Fact]
        public void DoorSplitSettingsShowAndTakeLengthsInTheDocumentsUnitsAndOkMakesThemTheOnesTheDoorSplitReads()
        {
            UserFiles.KeepingUserPath(Path.Combine(ApplicationData.FolderPath, "Configurations", "DoorsSplitConfigurations"), () =>
            {
                var vm = new AroundDoorSplitSettingsViewModel(null, NewDocH(), new DoorSplitSettingsRepositoryProvider().Provide(null));
                bool? closed = null;
                vm.Close += r => closed = r;
                Assert.Equal(3000, System.Math.Round(vm.Items.Single().To));
                vm.Items[0].MinHeightAbove = 500;

                vm.Save();

                AroundDoorSplitSettings current = DoorSplitSettingsRepositoryProvider.GetCurrentConfig();
                Assert.Equal((false, 3000.0, 500.0, true), (current.IsPedefinedConfig, System.Math.Round(current.Items.Single().To / Mm), System.Math.Round(current.Items.Single().MinHeightAbove / Mm), closed));
            });
        }

        [Fact]
        public void TheImagesOfTheSplitSettingsNotesAreWhereTheirPackUrisLook()
        {
            var assembly = typeof(NordeRix.Revit.SmartWalls.Classes.SplitWalls.SplitManager).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("NordeRix.Revit.SmartWalls.g.resources")))
            {
                var names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();
                Assert.Contains("resources/wallorentation.png", names);
                Assert.Contains("resources/notes.png", names);
            }
        }

        [Fact]
        public void HorizontalSettingsAddRenameAndDeleteConfigurationsAndOkMakesTheChosenOneCurrent()
        {
            string store = Path.Combine(ApplicationData.FolderPath, "Configurations", "HorizontalSplitConfigurations");
            UserFiles.KeepingUserPath(store, () =>
            {
                IEventAggregator eventAggregator = new EventAggregator();
                var vm = new SplitBySpacingSettingViewModel(eventAggregator, NewDocH(), new HorizontalSplitSettingsBySpacingRepositoryProvider().Provide(eventAggregator));
                bool? closed = null;
                vm.Close += result => closed = result;
                Assert.False(vm.IsEditable);

                vm.Add("Panels");
                vm.Layout = SpacingType.ByRightSide;
                vm.Spacing = 1250;
                vm.Offset = 300;
                vm.Rename("Wall panels");
                vm.Add("Spare");
                vm.Delete();
                vm.CurrentConfig = vm.Configurations[0];
                vm.Delete();
                vm.CurrentConfig = vm.Configurations.Single(c => c.ConfigurationName == "Wall panels");
                vm.Ok();

                SplitBySpacingSettings current = HorizontalSplitSettingsBySpacingRepositoryProvider.GetCurrentConfig();
                Assert.Equal(("Wall panels", SpacingType.ByRightSide, 1250.0, 2500.0, 300.0, true),
                    (current.ConfigurationName, current.Layout, System.Math.Round(current.Spacing / Mm), System.Math.Round(current.MaxSpacing / Mm), System.Math.Round(current.Offset / Mm), closed));
                Assert.Equal(new[] { "Default Configuration", "Wall panels" },
                    new HorizontalSplitSettingsBySpacingRepositoryProvider().Provide(null).Configurations.Select(c => c.ConfigurationName));
            });
        }
    }
}
