/*
 * Supplies stored door-surround split settings through the shared repository factory. Provide
 * builds a repository manager tied to the event aggregator, and GetCurrentConfig reads the current
 * settings. Both point at the same storage folder and subfolder, and both pass a factory whose
 * Construct yields a one-entry default list.
 */
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Revit.ConfigRepositoryProvider.Classes;
using NordeRix.Revit.MenuBuilder;
using NordeRix.SplitExtentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using System.Collections.Generic;
using NordeRix.Repository.Data;
using NordeRix.Repository.Data.GenericDataStorageAdapters.Adapters;
using NordeRix.Repository.Data.Factory;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Providers
{
    public class DoorSplitSettingsRepositoryProvider
    {
        /// <summary>
        /// Provide and GetCurrentConfig share this value, so both address the same stored
        /// configurations, and renaming it moves both to another subfolder.
        /// </summary>
        static readonly string _folderName = "DoorsSplitConfigurations";
        public RepositoryManager<AroundDoorSplitSettings> Provide(IEventAggregator eventAggregator)
        {
            return
                new RepositoryManagerFactory<AroundDoorSplitSettings>().ConstructRepositoryManager(eventAggregator,
                    DataStorageConfigurations.FolderName,
                    _folderName,
                    new DefaultDoorSplitSettingsConfigFactory());
        }

        public static AroundDoorSplitSettings GetCurrentConfig()
        {
            return new RepositoryManagerFactory<AroundDoorSplitSettings>().GetCurrentConfig(
                    DataStorageConfigurations.FolderName,
                    _folderName,
                    new DefaultDoorSplitSettingsConfigFactory());
        }

        public class DefaultDoorSplitSettingsConfigFactory : IFactory<List<AroundDoorSplitSettings>>
        {
            public List<AroundDoorSplitSettings> Construct()
            {
                // The GUID is a fixed literal, so every Construct call gives the default entry the
                // same identifier.
                var aroundSettings = new AroundDoorSplitSettings()
                {
                    ConfigurationName = "Default Configuration",
                    GUID = "915A586F-ACE9-4EE0-AF96-98FE4F308EE8",
                    IsPedefinedConfig = true,
                };

                // Millimetres divided by 304.8 give feet: To is 3000 mm, about 9.843 ft, and
                // MinHeightAbove is 1000 mm, about 3.281 ft.
                var settingsItem = new AroundDoorSplitSettingsItem()
                {
                    To = 3000 / 304.8,
                    MinHeightAbove = 1000 / 304.8
                };

                aroundSettings.Items.Add(settingsItem);

                return new List<AroundDoorSplitSettings>() { aroundSettings };
            }
        }
    }
}
