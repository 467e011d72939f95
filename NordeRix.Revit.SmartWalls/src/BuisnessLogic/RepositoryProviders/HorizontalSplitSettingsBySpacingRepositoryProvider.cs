/*
 * Supplies stored horizontal split-by-spacing settings through the shared repository factory.
 * Provide builds a repository manager tied to the event aggregator, and GetCurrentConfig reads the
 * current settings from the same folder and subfolder. Each passes a factory whose Construct
 * yields a single predefined default.
 */
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.Repository.Data;
using NordeRix.Repository.Data.Factory;
using NordeRix.Repository.Data.Factory.Interfaces;
using NordeRix.Repository.Data.GenericDataStorageAdapters.Adapters;
using NordeRix.Revit.ConfigRepositoryProvider.Classes;
using NordeRix.Revit.MenuBuilder;
using NordeRix.SplitExtentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using System.Collections.Generic;


namespace NordeRix.Revit.SmartWalls.BuisnessLogic.RepositoryProviders
{
    public class HorizontalSplitSettingsBySpacingRepositoryProvider
    {
        public RepositoryManager<SplitBySpacingSettings> Provide(IEventAggregator eventAggregator)
        {
            // This subfolder literal must match the one in GetCurrentConfig, or the manager and
            // the current-config read see different stored sets.
            return
                new RepositoryManagerFactory<SplitBySpacingSettings>().ConstructRepositoryManager(eventAggregator,
                    DataStorageConfigurations.FolderName,
                    "HorizontalSplitConfigurations",
                    new DefaultSplitBySpacingSettingsConfigFactory());
        }

        public static SplitBySpacingSettings GetCurrentConfig()
        {
            return new RepositoryManagerFactory<SplitBySpacingSettings>().GetCurrentConfig(
                DataStorageConfigurations.FolderName,
                "HorizontalSplitConfigurations",
                new DefaultSplitBySpacingSettingsConfigFactory());
        }

        public class DefaultSplitBySpacingSettingsConfigFactory : IFactory<List<SplitBySpacingSettings>>
        {
            public List<SplitBySpacingSettings> Construct()
            {
                // Each Construct call builds a new list holding one entry with a fixed GUID
                // literal.
                return new List<SplitBySpacingSettings>()
                {
                    new SplitBySpacingSettings()
                    {
                        // 2500 mm divided by 304.8 mm per foot gives about 8.202 ft, and Spacing
                        // and MaxSpacing start equal.
                        Spacing = 2500 / 304.8,
                        MaxSpacing = 2500 / 304.8,
                        ConfigurationName = "Default Configuration",
                        GUID = "C2B58A80-AEDA-4EFB-B3C0-95CE5CE4C9BE",
                        IsPedefinedConfig = true,
                    }
                };
            }
        }
    }
}
