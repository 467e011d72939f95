using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace NordeRix.BimCore.Services.Parameters
{
    public static class ParameterExtensions
    {
        /// <summary>The parameters that place a wall: location line, base and top constraints, offsets, height, attachment.</summary>
        private static readonly HashSet<BuiltInParameter> WallConstrainsParameters = new HashSet<BuiltInParameter>
        {
            BuiltInParameter.WALL_KEY_REF_PARAM,
            BuiltInParameter.WALL_BASE_CONSTRAINT,
            BuiltInParameter.WALL_BASE_OFFSET,
            BuiltInParameter.WALL_BOTTOM_IS_ATTACHED,
            BuiltInParameter.WALL_BOTTOM_EXTENSION_DIST_PARAM,
            BuiltInParameter.WALL_HEIGHT_TYPE,
            BuiltInParameter.WALL_USER_HEIGHT_PARAM,
            BuiltInParameter.WALL_TOP_OFFSET,
            BuiltInParameter.WALL_TOP_IS_ATTACHED,
        };

        public static bool IsWallConstrainsParameter(this Parameter parameter) =>
            parameter.Definition is InternalDefinition definition && WallConstrainsParameters.Contains(definition.BuiltInParameter);
    }
}
