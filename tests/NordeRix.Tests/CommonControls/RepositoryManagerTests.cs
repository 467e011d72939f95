using System.Collections.Generic;
using System.IO;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.SplitExtentions;
using NordeRix.Utilities.AppDomainUtils;
using Xunit;

namespace NordeRix.Tests.CommonControls
{
    public class RepositoryManagerTests
    {
        private class Defaults : IFactory<List<SplitBySpacingSettings>>
        {
            public List<SplitBySpacingSettings> Construct() =>
                new List<SplitBySpacingSettings> { new SplitBySpacingSettings { ConfigurationName = "Default", GUID = "D", IsPedefinedConfig = true } };
        }

        [Fact]
        public void SavedConfigurationsAndTheCurrentOneAreReadBackAfterThePredefinedDefault()
        {
            string store = "RepositoryManagerTests" + System.Guid.NewGuid().ToString("N");
            var factory = new RepositoryManagerFactory<SplitBySpacingSettings>();
            try
            {
                Assert.Equal("D", factory.GetCurrentConfig("Tests", store, new Defaults()).GUID);
                var manager = factory.ConstructRepositoryManager(null, "Tests", store, new Defaults());
                var mine = new SplitBySpacingSettings { ConfigurationName = "Mine", Spacing = 2 };
                manager.Save(mine);
                manager.Save(manager.Configurations[0]);
                manager.SetCurrent(mine);

                var reopened = factory.ConstructRepositoryManager(null, "Tests", store, new Defaults());
                Assert.Equal(new[] { "Default", "Mine" }, reopened.Configurations.ConvertAll(c => c.ConfigurationName));
                Assert.Equal(2, factory.GetCurrentConfig("Tests", store, new Defaults()).Spacing);
                Assert.Single(Directory.GetFiles(Path.Combine(ApplicationData.FolderPath, "Tests", store), "*.xml"));
            }
            finally
            {
                Directory.Delete(Path.Combine(ApplicationData.FolderPath, "Tests", store), true);
            }
        }
    }
}
