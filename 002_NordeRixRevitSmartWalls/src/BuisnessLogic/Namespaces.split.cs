// Namespaces the split files import without using anything of them.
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
