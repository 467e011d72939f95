// Namespaces imported without using anything from them; declared here so the usings resolve.

namespace NordeRix.Revit.FramingDimensioning.BusinessLogic.Model.Extensions
{
}

namespace NordeRix.Revit.FramingDimensioning.Common.Dimension
{
}

namespace NordeRix.Revit.FramingDimensioning.DataAccess.Repositories.Interfaces
{
}

namespace NordeRix.Revit.FramingDimensioning.Resources
{
}

namespace NordeRix.Common.Checkers
{
}
