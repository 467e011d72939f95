/*
 * Declares four named kinds of interlock update.
 */
namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking
{
    public enum InterlockUpdateType
    {
        New,
        Update,
        Modify,
        ChangePosition
    }
}
