using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using Prism.Events;
using System.Collections.Generic;

namespace NordeRix.Revit.SmartWalls.UI.ViewModels.InterlockingViewModels
{
    /// <summary>
    /// The interlock settings: the repository's configurations, the selected one edited as in
    /// ModifyWallEndInterlockViewModel. OK saves it, makes it the current one and closes.
    /// </summary>
    public class WallEndInterlockViewModel : ModifyWallEndInterlockViewModel
    {
        public WallEndInterlockViewModel(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<WallEndInterlockConfiguration> repositoryManager)
            : base(eventAggregator, docH, repositoryManager.CurrentConfiguration)
        {
            RepositoryManager = repositoryManager;
        }

        public RepositoryManager<WallEndInterlockConfiguration> RepositoryManager { get; }

        public List<WallEndInterlockConfiguration> Configurations => RepositoryManager.Configurations;

        protected override void Ok()
        {
            RepositoryManager.Save(CurrentConfig);
            RepositoryManager.SetCurrent(CurrentConfig);
            base.Ok();
        }
    }
}
