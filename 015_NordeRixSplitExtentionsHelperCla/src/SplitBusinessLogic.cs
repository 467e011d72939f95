// Namespace named by the SmartWalls split files' usings; its classes come with the split library.
namespace NordeRix.SplitExtentions.SplitBusinessLogic
{
}
