// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a stand-in document. It is added to its document when constructed and keeps
    /// its own id and unique id.
    /// </summary>
    public class Element : IDisposable
    {
        protected Element(Document document)
        {
            Document = document;
            if (document != null)
            {
                Id = document.AddElement(this);
                UniqueId = Guid.NewGuid().ToString() + "-" + Id.Value.ToString("x8");
            }
            else
            {
                Id = ElementId.InvalidElementId;
                UniqueId = Guid.NewGuid().ToString();
            }
        }

        public Document Document { get; }
        public ElementId Id { get; }
        public string UniqueId { get; }
        public virtual string Name { get; set; } = "";
        public Category Category { get; set; }
        public virtual Location Location { get; protected set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public bool IsValidObject => Document != null && Document.ContainsElement(Id);

        protected ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public virtual ElementId GetTypeId() => TypeId;

        public virtual bool CanHaveTypeAssigned() => !(this is ElementType);

        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            TypeId = typeId;
            return Id;
        }

        public void Dispose()
        {
        }

        public override string ToString() => GetType().Name + " " + Id;
    }

    public abstract class ElementType : Element
    {
        protected ElementType(Document document) : base(document)
        {
        }

        public string FamilyName { get; set; } = "";
    }
}
