// Namespaces that the Classes and BuisnessLogic files name only in a using; none of their types is used.
namespace NordeRix.Revit.SmartWalls.Classes.WallSplitInformation
{
}

namespace NordeRix.Revit.SmartWalls.Classes.WallJoins
{
}

namespace NordeRix.Revit.SmartWalls.Classes.Settings
{
}

namespace NordeRix.Revit.SmartWalls.Classes.Helpers
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.ProfileProvider
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.SplitGapsProvider
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.SplitInfoProvider
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.HorisontalSplitPointsProvider
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallEndsProjectionProvider
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallInformationProvider
{
}

namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls.WallSplitResultExtentions
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Repository
{
}

namespace NordeRix.Revit.SmartWalls.Classes.WallUtils
{
}

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.DistributedWallsCreation
{
}

namespace NordeRix.Revit.SmartWalls.Classes.Extensions
{
}

namespace NordeRix.Revit.SmartWalls.Classes.BuiltInParameterOrGuid
{
}

namespace NordeRix.Revit.SmartWalls.Classes.WallInformation.WallInterlocking
{
}
