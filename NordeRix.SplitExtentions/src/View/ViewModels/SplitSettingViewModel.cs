using System.Globalization;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;

namespace NordeRix.SplitExtentions.View.ViewModels
{
    /// <summary>
    /// The split settings as the settings window edits them: lengths as text in millimetres in
    /// metric projects, in feet otherwise. Save writes them back and saves the settings file.
    /// </summary>
    public class SplitSettingViewModel
    {
        private readonly SplitSettings _settings;
        private readonly double _feetPerUnit;

        public SplitSettingViewModel(DocumentContainer docH, SplitSettings settings)
        {
            _settings = settings;
            _feetPerUnit = docH.Doc.DisplayUnitSystem == DisplayUnit.METRIC ? 1 / 304.8 : 1;
            MinWallLength = ToText(settings.MinWallLength);
            DistanceFromCoreFace = ToText(settings.DistanceFromCoreFace);
            StudSpacing = ToText(settings.StudSpacing);
            MaxStudSpacing = ToText(settings.MaxStudSpacing);
            FitOpeningInCompleteSplitSegment = settings.FitOpeningInCompleteSplitSegment;
            IsSplittingByWindowEnabled = settings.SplitByElementsConfig.IsSplittingByWindowEnabled;
            IsSplittingByDoorEnabled = settings.SplitByElementsConfig.IsSplittingByDoorEnabled;
            IsSplittingByGenericEnabled = settings.SplitByElementsConfig.IsSplittingByGenericEnabled;
            IsSplittingBySystemEnabled = settings.SplitByElementsConfig.IsSplittingBySystemEnabled;
        }

        public string MinWallLength { get; set; }

        public string DistanceFromCoreFace { get; set; }

        public string StudSpacing { get; set; }

        public string MaxStudSpacing { get; set; }

        public bool FitOpeningInCompleteSplitSegment { get; set; }

        public bool IsSplittingByWindowEnabled { get; set; }

        public bool IsSplittingByDoorEnabled { get; set; }

        public bool IsSplittingByGenericEnabled { get; set; }

        public bool IsSplittingBySystemEnabled { get; set; }

        /// <summary>
        /// Stores and saves the settings; false, storing nothing, when a length is not a number
        /// of zero or more.
        /// </summary>
        public bool Save()
        {
            if (!TryRead(MinWallLength, out double minWallLength) || !TryRead(DistanceFromCoreFace, out double distance)
                || !TryRead(StudSpacing, out double studSpacing) || !TryRead(MaxStudSpacing, out double maxStudSpacing))
            {
                return false;
            }
            _settings.MinWallLength = minWallLength;
            _settings.DistanceFromCoreFace = distance;
            _settings.StudSpacing = studSpacing;
            _settings.MaxStudSpacing = maxStudSpacing;
            _settings.FitOpeningInCompleteSplitSegment = FitOpeningInCompleteSplitSegment;
            _settings.SplitByElementsConfig.IsSplittingByWindowEnabled = IsSplittingByWindowEnabled;
            _settings.SplitByElementsConfig.IsSplittingByDoorEnabled = IsSplittingByDoorEnabled;
            _settings.SplitByElementsConfig.IsSplittingByGenericEnabled = IsSplittingByGenericEnabled;
            _settings.SplitByElementsConfig.IsSplittingBySystemEnabled = IsSplittingBySystemEnabled;
            _settings.Save();
            return true;
        }

        private string ToText(double feet) => (feet / _feetPerUnit).ToString("0.###", CultureInfo.CurrentCulture);

        private bool TryRead(string text, out double feet)
        {
            bool read = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) && value >= 0;
            feet = value * _feetPerUnit;
            return read;
        }
    }
}
