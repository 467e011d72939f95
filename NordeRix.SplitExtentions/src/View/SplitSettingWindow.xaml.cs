using System.Windows;
using System.Windows.Documents;
using NordeRix.ElementExtentions;
using NordeRix.SplitExtentions.View.ViewModels;

namespace NordeRix.SplitExtentions.View
{
    /// <summary>
    /// Shows a SplitSettingViewModel over the split settings, with the parts the flags of the
    /// settings ask for. OK saves them.
    /// </summary>
    public partial class SplitSettingWindow
    {
        private readonly SplitSettingViewModel _viewModel;

        public SplitSettingWindow(DocumentContainer docH, SplitSettings settings, bool isVisibleSplitType)
        {
            InitializeComponent();
            groupWall.Visibility = Shown(settings.IsVisibleWallSettings);
            groupSpacing.Visibility = Shown(settings.IsVisableSplitBySpacing);
            labelStudSpacing.Visibility = textStudSpacing.Visibility = Shown(settings.IsVisableStudSpacing);
            labelMaxStudSpacing.Visibility = textMaxStudSpacing.Visibility = Shown(settings.IsVisableMaximalStudSpacing);
            groupSplitType.Visibility = Shown(isVisibleSplitType);
            expanderNotes.Visibility = Shown(settings.IsVisableExpanderNotes && settings.Notes is Paragraph);
            if (settings.Notes is Paragraph notes)
            {
                viewerNotes.Document = new FlowDocument(notes);
            }
            DataContext = _viewModel = new SplitSettingViewModel(docH, settings);
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (!_viewModel.Save())
            {
                MessageBox.Show(this, "Enter the lengths as numbers.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            DialogResult = true;
        }

        private static Visibility Shown(bool visible) => visible ? Visibility.Visible : Visibility.Collapsed;
    }
}
