// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
namespace Autodesk.Revit.DB
{
    /// <summary>Int-based, as in Revit: the project casts raw values to it.</summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
    }
}
