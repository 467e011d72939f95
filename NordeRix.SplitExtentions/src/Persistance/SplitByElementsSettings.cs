using NordeRix.SplitExtentions.Enums;

namespace NordeRix.SplitExtentions.Persistance
{
    /// <summary>
    /// Which insert categories the splits take into account, and how their distance is checked.
    /// </summary>
    public class SplitByElementsSettings
    {
        public bool IsSplittingByWindowEnabled { get; set; } = true;
        public bool IsSplittingByDoorEnabled { get; set; } = true;
        public bool IsSplittingByGenericEnabled { get; set; } = true;
        public bool IsSplittingBySystemEnabled { get; set; } = true;

        public ValidationType WindowDistanceValidationType { get; set; }
        public ValidationType DoorDistanceValidationType { get; set; }
        public ValidationType GenerictDistanceValidationType { get; set; }
        public ValidationType SystemDistanceValidationType { get; set; }
    }
}
