using Autodesk.Revit.DB;
using NordeRix.SplitExtentions.Persistance;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.SplitExtentions
{
    /// <summary>
    /// The user's split settings, stored in the application data; lengths in feet.
    /// </summary>
    public class SplitSettings
    {
        public const string FileName = "SplitSettings.xml";

        public SplitByElementsSettings SplitByElementsConfig { get; set; } = new SplitByElementsSettings();

        public bool FitOpeningInCompleteSplitSegment { get; set; }

        public double MinWallLength { get; set; }

        /// <summary>
        /// The stored settings, or the defaults of the display unit system: a minimal wall length
        /// of 300 mm in metric and of one foot in imperial projects.
        /// </summary>
        public static SplitSettings Open(DisplayUnit displayUnit)
        {
            if (ApplicationData.DeserializeXml(typeof(SplitSettings), FileName) is SplitSettings settings)
            {
                return settings;
            }
            return new SplitSettings { MinWallLength = displayUnit == DisplayUnit.METRIC ? 300 / 304.8 : 1 };
        }

        public void Save()
        {
            ApplicationData.SerializeXml(this, FileName);
        }
    }
}
