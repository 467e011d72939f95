/*
 * Holds wall-splitting settings: a minimum wall length, which defaults to 1, and a table of gap
 * distances for each wall type. The gap table is loaded through WallTypeGapInformationUtils on
 * first access and cached per instance. GetConfig returns a fresh instance with these defaults.
 * The two gap methods look a wall up in the table, one for the standard gap and one for the
 * horizontal gap.
 */
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.SmartWalls.Classes.Settings;

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class SplitWallsConfig
    {
        private double _minLengthOfWall = 1;
        private WallTypesXmlInformation _wallTypeGaps;

        public double MinLengthOfWall
        {
            get { return _minLengthOfWall; }
            set { _minLengthOfWall = value; }
        }

        public WallTypesXmlInformation WallTypeGaps
        {
            get
            {
                if (_wallTypeGaps == null)
                {
                    // Loaded once per instance. A value assigned through the setter takes
                    // precedence, and setting null makes the next read load the table again.
                    _wallTypeGaps = WallTypeGapInformationUtils.InitalizeWallTypeGaps();
                }
                return _wallTypeGaps;
            }
            set
            {
                _wallTypeGaps = value;
            }
        }

        public SplitWallsConfig()
        {
        }

        public static SplitWallsConfig GetConfig()
        {
            return new SplitWallsConfig();
        }

        public double GetWallTypeGap(Autodesk.Revit.DB.Wall wall)
        {
            return WallTypeGaps.GetGapDistanceForType(wall);
        }

        public double GetWallTypeGapHorizontal(Autodesk.Revit.DB.Wall wall)
        {
            return WallTypeGaps.GetHorizontalGapDistanceForType(wall);
        }
    }
}
