using System.Collections.Generic;
using System.IO;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.ElementExtentions;
using NordeRix.Repository.Data.Factory.Interfaces;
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
    
        [Fact]
        public void SettingsOkStoresTheEditedConfigurationAsTheCurrentOne()
        {
            string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var defaults = new Defaults();
            var vm = new WallEndInterlockViewModel(new EventAggregator(), new DocumentContainer(RevitStandIn.NewUiApplication()),
                new RepositoryManager<WallEndInterlockConfiguration>(new EventAggregator(), store, defaults));
            Assert.True(vm.CurrentConfig.IsPedefinedConfig);

            vm.CurrentConfig = new WallEndInterlockConfiguration { ConfigurationName = "Mine", InterlockSettings = new EndInterlockSettings() };
            vm.TopToothHeight = 600;
            vm.OkCommand.Execute(null);

            var reopened = new RepositoryManager<WallEndInterlockConfiguration>(new EventAggregator(), store, defaults);
            Assert.Equal("Mine", reopened.CurrentConfiguration.ConfigurationName);
            Assert.Equal(600 / 304.8, reopened.CurrentConfiguration.InterlockSettings.TopToothHeight, 9);
            Directory.Delete(store, true);
        }

        private class Defaults : IFactory<List<WallEndInterlockConfiguration>>
        {
            public List<WallEndInterlockConfiguration> Construct() => new List<WallEndInterlockConfiguration>
            {
                new WallEndInterlockConfiguration { IsPedefinedConfig = true, GUID = "0", InterlockSettings = new EndInterlockSettings() }
            };
        }
    }
}
