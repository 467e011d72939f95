namespace NordeRix.Revit.Extentions.BID.WallJoins.Configuration
{
    /// <summary>
    /// The gaps left at the ends of the walls of one wall type, in feet, and whether their ends
    /// join.
    /// </summary>
    public class WallTypeGapInformation
    {
        public string WallTypeName { get; set; }

        public bool AllowJoins { get; set; } = true;

        public double GapDistance { get; set; }

        public double GapDistanceNonStructural { get; set; }

        public double GapDistanceHorizontal { get; set; }

        public double GapDistanceNonStructuralHorizontal { get; set; }
    }
}
