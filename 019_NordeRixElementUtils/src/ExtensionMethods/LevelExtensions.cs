using Autodesk.Revit.DB;

namespace NordeRix.ElementUtils.ExtensionMethods
{
    public static partial class LevelExtensions
    {
        /// <summary>The horizontal plane at the level's elevation, its normal up.</summary>
        public static Plane GetPlane(this Level level) => Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level.Elevation));
    }
}
