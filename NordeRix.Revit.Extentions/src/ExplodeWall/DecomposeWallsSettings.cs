using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// How walls are decomposed; kept in the application data.
    /// </summary>
    public class DecomposeWallsSettings
    {
        public const string FileName = "DecomposeWallsSettings.xml";

        /// <summary>
        /// The decomposed wall is deleted once its layers are walls of their own.
        /// </summary>
        public bool DeleteOriginalWall { get; set; } = true;

        /// <summary>
        /// A layer becomes a wall of the type it is linked to, when it is linked; otherwise of a
        /// type made of the layer alone.
        /// </summary>
        public bool UseLinkedWallTypes { get; set; } = true;

        public static DecomposeWallsSettings Load() => ApplicationData.DeserializeXml(typeof(DecomposeWallsSettings), FileName) as DecomposeWallsSettings ?? new DecomposeWallsSettings();

        public void Save() => ApplicationData.SerializeXml(this, FileName);
    }
}
