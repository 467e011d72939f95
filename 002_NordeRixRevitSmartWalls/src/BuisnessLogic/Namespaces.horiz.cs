// Namespaces the horizontal split files import without using anything of them.
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Repository
{
}

namespace NordeRix.Revit.SmartWalls.Classes.WallUtils
{
}
