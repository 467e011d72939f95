using System.Collections.Generic;
using Autodesk.Revit.DB;
using NordeRix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using NordeRix.ElementExtentions;
using NordeRix.SplitExtentions.Enums;
using Prism.Events;

namespace NordeRix.SplitExtentions.View.ViewModels
{
    /// <summary>
    /// The named split-by-spacing configurations of the repository, managed as
    /// ManageRepositoriesViewModel does, and the chosen one edited: its layout, and the spacing,
    /// maximal spacing and offset in the document's length units (stored in feet).
    /// </summary>
    public class SplitBySpacingSettingViewModel : ManageRepositoriesViewModel<SplitBySpacingSettings>
    {
        public SplitBySpacingSettingViewModel(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<SplitBySpacingSettings> repositoryManager)
            : base(repositoryManager)
        {
            EventAggregator = eventAggregator;
            DocH = docH;
        }

        public IEventAggregator EventAggregator { get; }

        public DocumentContainer DocH { get; }

        /// <summary>The layouts the horizontal split by spacing knows.</summary>
        public List<SpacingType> Layouts { get; } = new List<SpacingType>
        {
            SpacingType.ByLeftSide, SpacingType.ByRightSide, SpacingType.ByTwoSides, SpacingType.ByMiddleSection,
            SpacingType.BySpacingInMiddle, SpacingType.ByHalfSpace, SpacingType.ByMaximalSpacing,
        };

        public SpacingType Layout
        {
            get { return CurrentConfig?.Layout ?? SpacingType.ByLeftSide; }
            set { CurrentConfig.Layout = value; OnPropertyChanged(); }
        }

        public double Spacing
        {
            get { return DocH.ToDisplayLength(CurrentConfig?.Spacing ?? 0); }
            set { CurrentConfig.Spacing = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double MaxSpacing
        {
            get { return DocH.ToDisplayLength(CurrentConfig?.MaxSpacing ?? 0); }
            set { CurrentConfig.MaxSpacing = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }

        public double Offset
        {
            get { return DocH.ToDisplayLength(CurrentConfig?.Offset ?? 0); }
            set { CurrentConfig.Offset = DocH.ToInternalLength(value); OnPropertyChanged(); }
        }
    }
}
