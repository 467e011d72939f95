using NordeRix.Revit.SmartWalls.Classes.WallSplitInformation;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    /// <summary>
    /// Used only for split by openings status. See <see cref="WallSplitInfo" />.
    /// </summary>
    public enum WallSplitInfoAdditionalType
    {
        /// <summary>
        /// This is the default value, 0, so any WallSplitInfo not marked by the opening split logic
        /// reads as Undefiend.
        /// </summary>
        Undefiend,
        IntersectingOpeningForReinsertVertical,
        IntersectingOpeningForReinsertHorizontal
    }
}
