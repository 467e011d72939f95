/*
 * Builds and reads the stored list of wall-end interlock configurations. Provide and
 * GetCurrentConfig both pass the folder name, the key "InterlockSplitConfigurations" and the same
 * default factory to RepositoryManagerFactory, so the editable repository and the current-config
 * lookup use one store. The nested factory supplies the single predefined entry.
 */
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Repository.Data.GenericDataStorageAdapters.Adapters;
using NordeRix.Revit.ConfigRepositoryProvider.Classes;
using NordeRix.Revit.MenuBuilder;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using System.Collections.Generic;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders
{
    /// <summary>
    /// Supplies the stored wall-end interlock configurations, falling back to the built-in default.
    /// </summary>
    public class InterlockingSplitSettingsRepositoryProvider
    {
        /// <summary>
        /// A new factory is built on each call. The event aggregator is handed to the constructed
        /// manager along with the storage key.
        /// </summary>
        public RepositoryManager<WallEndInterlockConfiguration> Provide(IEventAggregator eventAggregator)
        {
            return
                new RepositoryManagerFactory<WallEndInterlockConfiguration>().ConstructRepositoryManager(
                    eventAggregator, DataStorageConfigurations.FolderName,
                    "InterlockSplitConfigurations",
                    new DefaultInterlockSettingsConfigFactory());
        }

        public static WallEndInterlockConfiguration GetCurrentConfig()
        {
            // Because the method is static, it needs no provider instance. The key string must
            // match the one in Provide, or the lookup reads a different store.
            return new RepositoryManagerFactory<WallEndInterlockConfiguration>().GetCurrentConfig(DataStorageConfigurations.FolderName,
                     "InterlockSplitConfigurations",
                     new DefaultInterlockSettingsConfigFactory());
        }

        public class DefaultInterlockSettingsConfigFactory : IFactory<List<WallEndInterlockConfiguration>>
        {
            public List<WallEndInterlockConfiguration> Construct()
            {
                // Lengths are divided by 304.8, the number of mm in a foot; for example, the 240
                // mm tooth length becomes about 0.787 ft. The entry takes the manager's
                // non-savable GUID and the predefined flag.
                return new List<WallEndInterlockConfiguration>()
                {
                    new WallEndInterlockConfiguration()
                    {
                        // Values in mm converted to feet. For example, a 1000 mm tooth height is
                        // about 3.28 ft and a 20 mm gap is about 0.066 ft.
                        InterlockSettings = new EndInterlockSettings()
                        {
                            TopToothHeight = 1000 / 304.8,
                            TopToothLength = 240 / 304.8,
                            HorizontalGap = 20 / 304.8,
                            VerticalGap = 20 / 304.8
                        },

                        ConfigurationName = RepositoryManager<WallEndInterlockConfiguration>.DefaultConfigurationName,
                        GUID = RepositoryManager<WallEndInterlockConfiguration>.NonSavableConfigurationGuid,
                        IsPedefinedConfig = true,
                    }
                };
            }
        }
    }
}
