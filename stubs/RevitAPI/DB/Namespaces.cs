// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Structure, .Architecture, .DirectContext3D,
// .IFC): not Autodesk code. A plain, working replacement so the project's code can run without
// Revit; see README.md. The project imports the last three without using a type of them; one type
// each keeps the namespace in existence.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural = 0,
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : Element
    {
        private Room(Document document) : base(document)
        {
        }
    }
}

namespace Autodesk.Revit.DB.DirectContext3D
{
    public enum PrimitiveType
    {
        TriangleList = 0,
    }
}

namespace Autodesk.Revit.DB.IFC
{
    public enum IFCVersion
    {
        Default = 0,
    }
}
