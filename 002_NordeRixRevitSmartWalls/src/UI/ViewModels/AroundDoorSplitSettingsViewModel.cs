using System.Collections.ObjectModel;
using System.Linq;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.ElementExtentions;
using NordeRix.SplitExtentions;
using NordeRix.Wpf.Extensions.Base;
using Prism.Events;

namespace NordeRix.Revit.SmartWalls.UI.ViewModels
{
    /// <summary>
    /// Edits the items (To, MinHeightAbove) of the current split-around-door configuration.
    /// </summary>
    public class AroundDoorSplitSettingsViewModel : ViewModelBase
    {
        private readonly RepositoryManager<AroundDoorSplitSettings> _manager;

        public AroundDoorSplitSettingsViewModel(IEventAggregator eventAggregator, DocumentContainer docH,
            RepositoryManager<AroundDoorSplitSettings> manager)
        {
            _manager = manager;
            Items = new ObservableCollection<AroundDoorSplitSettingsItem>(manager.CurrentConfiguration.Items
                .Select(i => new AroundDoorSplitSettingsItem { To = i.To, MinHeightAbove = i.MinHeightAbove }));
        }

        public ObservableCollection<AroundDoorSplitSettingsItem> Items { get; }

        /// <summary>
        /// Stores the items as the current configuration and closes the view; a predefined
        /// configuration stays as it is and the items go into a user copy of it.
        /// </summary>
        public void Save()
        {
            AroundDoorSplitSettings configuration = _manager.CurrentConfiguration;
            if (configuration.IsPedefinedConfig)
            {
                configuration = new AroundDoorSplitSettings { ConfigurationName = configuration.ConfigurationName };
            }

            configuration.Items = Items.ToList();
            _manager.Save(configuration);
            _manager.SetCurrent(configuration);
            VmResult = ViewModelResult.Ok;
            CloseView(true);
        }
    }
}
