// Namespaces the join and interlock files import without using anything of them.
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
