using System.Xml.Serialization;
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

        public double StudSpacing { get; set; }

        public double MaxStudSpacing { get; set; }

        public double DistanceFromCoreFace { get; set; }

        /// <summary>The number of pieces a split by number makes of each wall.</summary>
        public int SplitByFixedNumber { get; set; } = 2;

        [XmlIgnore]
        public bool IsVisibleWallSettings { get; set; }

        [XmlIgnore]
        public bool IsVisableSplitBySpacing { get; set; }

        [XmlIgnore]
        public bool IsVisableStudSpacing { get; set; }

        [XmlIgnore]
        public bool IsVisableMaximalStudSpacing { get; set; }

        [XmlIgnore]
        public bool IsVisableExpanderNotes { get; set; }

        /// <summary>
        /// The text the settings window shows under its notes, a WPF paragraph; held as an object
        /// so the settings load where WPF does not run.
        /// </summary>
        [XmlIgnore]
        public object Notes { get; set; }

        /// <summary>
        /// The stored settings, or the defaults of the display unit system: in metric projects a
        /// minimal wall length of 300 mm and studs 600 mm apart, at most 1200 mm; in imperial ones
        /// one foot, two feet and four feet.
        /// </summary>
        public static SplitSettings Open(DisplayUnit displayUnit)
        {
            if (ApplicationData.DeserializeXml(typeof(SplitSettings), FileName) is SplitSettings settings)
            {
                return settings;
            }
            bool metric = displayUnit == DisplayUnit.METRIC;
            return new SplitSettings
            {
                MinWallLength = metric ? 300 / 304.8 : 1,
                StudSpacing = metric ? 600 / 304.8 : 2,
                MaxStudSpacing = metric ? 1200 / 304.8 : 4,
            };
        }

        public void Save()
        {
            ApplicationData.SerializeXml(this, FileName);
        }
    }
}
