// Namespaces that the Classes files name only in a using; none of their types is used.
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
