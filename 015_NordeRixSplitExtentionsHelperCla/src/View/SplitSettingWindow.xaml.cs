using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;

namespace NordeRix.SplitExtentions.View
{
    /// <summary>
    /// Edits the split settings: lengths in millimetres in metric projects, in feet otherwise.
    /// OK saves them.
    /// </summary>
    public partial class SplitSettingWindow
    {
        private readonly SplitSettings _settings;
        private readonly double _feetPerUnit;

        public SplitSettingWindow(DocumentContainer docH, SplitSettings settings, bool isVisibleSplitType)
        {
            InitializeComponent();
            _settings = settings;
            _feetPerUnit = docH.Doc.DisplayUnitSystem == DisplayUnit.METRIC ? 1 / 304.8 : 1;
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
            textMinWallLength.Text = ToText(settings.MinWallLength);
            textDistanceFromCoreFace.Text = ToText(settings.DistanceFromCoreFace);
            textStudSpacing.Text = ToText(settings.StudSpacing);
            textMaxStudSpacing.Text = ToText(settings.MaxStudSpacing);
            checkFitOpening.IsChecked = settings.FitOpeningInCompleteSplitSegment;
            checkWindow.IsChecked = settings.SplitByElementsConfig.IsSplittingByWindowEnabled;
            checkDoor.IsChecked = settings.SplitByElementsConfig.IsSplittingByDoorEnabled;
            checkGeneric.IsChecked = settings.SplitByElementsConfig.IsSplittingByGenericEnabled;
            checkSystem.IsChecked = settings.SplitByElementsConfig.IsSplittingBySystemEnabled;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (!TryRead(textMinWallLength.Text, out double minWallLength) || !TryRead(textDistanceFromCoreFace.Text, out double distance)
                || !TryRead(textStudSpacing.Text, out double studSpacing) || !TryRead(textMaxStudSpacing.Text, out double maxStudSpacing))
            {
                MessageBox.Show(this, "Enter the lengths as numbers.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            _settings.MinWallLength = minWallLength;
            _settings.DistanceFromCoreFace = distance;
            _settings.StudSpacing = studSpacing;
            _settings.MaxStudSpacing = maxStudSpacing;
            _settings.FitOpeningInCompleteSplitSegment = checkFitOpening.IsChecked == true;
            _settings.SplitByElementsConfig.IsSplittingByWindowEnabled = checkWindow.IsChecked == true;
            _settings.SplitByElementsConfig.IsSplittingByDoorEnabled = checkDoor.IsChecked == true;
            _settings.SplitByElementsConfig.IsSplittingByGenericEnabled = checkGeneric.IsChecked == true;
            _settings.SplitByElementsConfig.IsSplittingBySystemEnabled = checkSystem.IsChecked == true;
            _settings.Save();
            DialogResult = true;
        }

        private static Visibility Shown(bool visible) => visible ? Visibility.Visible : Visibility.Collapsed;

        private string ToText(double feet) => (feet / _feetPerUnit).ToString("0.###", CultureInfo.CurrentCulture);

        private bool TryRead(string text, out double feet)
        {
            bool read = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) && value >= 0;
            feet = value * _feetPerUnit;
            return read;
        }
    }
}
