using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using Prism.Events;

namespace NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels
{
    /// <summary>
    /// The interlock settings: the repository's configurations, managed as
    /// ManageRepositoriesViewModel does, and the chosen one edited in Settings. OK saves it, makes
    /// it the current one and closes.
    /// </summary>
    public class WallEndInterlockViewModel : ManageRepositoriesViewModel<WallEndInterlockConfiguration>
    {
        public WallEndInterlockViewModel(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<WallEndInterlockConfiguration> repositoryManager)
            : base(repositoryManager)
        {
            Settings = new ModifyWallEndInterlockViewModel(eventAggregator, docH, CurrentConfig);
        }

        /// <summary>The tooth sizes, gaps and type of the chosen configuration.</summary>
        public ModifyWallEndInterlockViewModel Settings { get; }

        protected override void OnCurrentConfigChanged()
        {
            Settings.CurrentConfig = CurrentConfig;
            base.OnCurrentConfigChanged();
        }
    }
}
