using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Revit.Extentions.BID.WallJoins.Configuration
{
    public static class WallTypeGapInformationUtils
    {
        /// <summary>
        /// The stored gap records, or an empty set when none are stored.
        /// </summary>
        public static WallTypesXmlInformation InitalizeWallTypeGaps() =>
            ApplicationData.DeserializeXml(typeof(WallTypesXmlInformation), WallJoinsManager.wallTypesXmlFileName) as WallTypesXmlInformation
            ?? new WallTypesXmlInformation();
    }
}
