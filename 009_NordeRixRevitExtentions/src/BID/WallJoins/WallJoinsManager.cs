namespace NordeRix.Revit.Extentions.BID.WallJoins
{
    public partial class WallJoinsManager
    {
        /// <summary>
        /// The file, in the application data, holding the gaps per wall type.
        /// </summary>
        public static string wallTypesXmlFileName = "WallTypesGapInformation.xml";
    }
}
