/*
 * Declares three insert splitting options, including DoNotSplit.
 */
using System.ComponentModel.DataAnnotations;

namespace NordeRix.Revit.SmartWalls.Classes.Enums
{
    public enum InsertSplittingType
    {
        Arround,
        Throught,
        DoNotSplit
    }

}
