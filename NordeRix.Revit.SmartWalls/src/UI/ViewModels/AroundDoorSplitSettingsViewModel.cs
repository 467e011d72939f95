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
    /// Edits the items (To, MinHeightAbove) of the current split-around-door configuration in the
    /// document's length units (stored in feet).
    /// </summary>
    public class AroundDoorSplitSettingsViewModel : ViewModelBase
    {
        private readonly RepositoryManager<AroundDoorSplitSettings> _manager;
        private readonly DocumentContainer _docH;

        public AroundDoorSplitSettingsViewModel(IEventAggregator eventAggregator, DocumentContainer docH,
            RepositoryManager<AroundDoorSplitSettings> manager)
        {
            _manager = manager;
            _docH = docH;
            Items = new ObservableCollection<AroundDoorSplitSettingsItem>(manager.CurrentConfiguration.Items
                .Select(i => new AroundDoorSplitSettingsItem { To = docH.ToDisplayLength(i.To), MinHeightAbove = docH.ToDisplayLength(i.MinHeightAbove) }));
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

            configuration.Items = Items.Select(i => new AroundDoorSplitSettingsItem { To = _docH.ToInternalLength(i.To), MinHeightAbove = _docH.ToInternalLength(i.MinHeightAbove) }).ToList();
            _manager.Save(configuration);
            _manager.SetCurrent(configuration);
            VmResult = ViewModelResult.Ok;
            CloseView(true);
        }
    }
}
