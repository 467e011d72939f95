/*
 * Declares four element sources, with None listed first.
 */
namespace NordeRix.Revit.SmartWalls
{
    public enum ElementsSourceProvider
    {
        None,
        Selected,
        All,
        Visible
    }
}
