using Autodesk.Revit.DB;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.SplitExtentions.Models
{
    /// <summary>
    /// An insert of a host reduced to the stretch of the host's location curve it covers.
    /// </summary>
    public class HostInsert
    {
        public HostInsert(string guid, Curve locationLine, InsertCategory category, double width, bool isProperWidth, bool isSplittingEnabled, bool isDistanceValidation, InsertSplittingType splittingType)
        {
            Guid = guid;
            LocationLine = locationLine;
            LocationCurveOnHostLC = locationLine;
            Category = category;
            Width = width;
            IsProperWidth = isProperWidth;
            IsSplittingEnabled = isSplittingEnabled;
            IsDistanceValidation = isDistanceValidation;
            SplittingType = splittingType;
        }

        /// <summary>
        /// UniqueId of the insert element; null for a profile opening, which is no element.
        /// </summary>
        public string Guid { get; }

        public Curve LocationLine { get; set; }

        public Curve LocationCurveOnHostLC { get; set; }

        public InsertCategory Category { get; }

        public double Width { get; }

        public bool IsProperWidth { get; }

        public bool IsSplittingEnabled { get; }

        public bool IsDistanceValidation { get; }

        public InsertSplittingType SplittingType { get; }

        public bool IsProfileOpening { get; set; }
    }
}
