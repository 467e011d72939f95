using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels;
using Prism.Events;
using Xunit;

namespace NordeRix.Tests.SmartWalls.Interlocking
{
    public class InterlockViewModelTests
    {
        [Fact]
        public void ModifyEditsTheConfigurationInDisplayUnitsAndOkClosesWithTrue()
        {
            var config = new WallEndInterlockConfiguration
            {
                InterlockSettings = new EndInterlockSettings { TopToothHeight = 1000 / 304.8, VerticalGap = 20 / 304.8 }
            };
            var vm = new ModifyWallEndInterlockViewModel(new EventAggregator(), new DocumentContainer(RevitStandIn.NewUiApplication()), config);
            bool? closed = null;
            vm.Close += b => closed = b;

            Assert.Equal(1000, vm.TopToothHeight, 6);
            vm.TopToothLength = 240;
            vm.IsEqual = true;
            vm.OkCommand.Execute(null);

            Assert.Same(config, vm.CurrentConfig);
            Assert.Equal(240 / 304.8, config.InterlockSettings.TopToothLength, 9);
            Assert.Equal(InterlockType.Equal, config.InterlockSettings.Type);
            Assert.True(closed);
        }
    }
}
