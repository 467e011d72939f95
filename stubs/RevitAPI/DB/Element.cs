// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An element of a stand-in document. It is added to its document when constructed and keeps
    /// its own id and unique id, its stored parameter values and its extensible-storage entities.
    /// </summary>
    public class Element : IDisposable
    {
        private readonly Dictionary<BuiltInParameter, object> _values = new Dictionary<BuiltInParameter, object>();
        private readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        protected Element(Document document)
        {
            Document = document;
            if (document != null)
            {
                document.EnsureModifiable();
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

        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            Document?.EnsureModifiable();
            TypeId = typeId;
            return Id;
        }

        public ParameterSet Parameters
        {
            get
            {
                var set = new ParameterSet();
                foreach (Parameter parameter in CreateParameters())
                {
                    set.Insert(parameter);
                }
                return set;
            }
        }

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            CreateParameters().FirstOrDefault(p => ((InternalDefinition)p.Definition).BuiltInParameter == parameterId);

        public Parameter LookupParameter(string name) => CreateParameters().FirstOrDefault(p => p.Definition.Name == name);

        public GeometryElement get_Geometry(Options options) => new GeometryElement(CreateGeometry());

        public BoundingBoxXYZ get_BoundingBox(View view) => get_Geometry(new Options()).GetBoundingBox();

        /// <summary>The face a reference from this element's geometry names, or null for the element itself.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            if (reference == null || reference.ElementId != Id || reference.FaceIndex < 0)
            {
                return null;
            }
            Face face = CreateGeometry().OfType<Solid>().SelectMany(s => s.Faces).ElementAtOrDefault(reference.FaceIndex);
            return face;
        }

        public Entity GetEntity(Schema schema) =>
            _entities.TryGetValue(schema.GUID, out Entity entity) ? new Entity(entity) : new Entity();

        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid())
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not valid.");
            }
            Document?.EnsureModifiable();
            _entities[entity.SchemaGUID] = new Entity(entity);
        }

        public void Dispose()
        {
        }

        public override string ToString() => GetType().Name + " " + Id;

        /// <summary>The element's parameters, created afresh on each call from the element's state.</summary>
        internal virtual IEnumerable<Parameter> CreateParameters() => Enumerable.Empty<Parameter>();

        internal void CopyValuesFrom(Element source)
        {
            foreach (KeyValuePair<BuiltInParameter, object> value in source._values)
            {
                _values[value.Key] = value.Value;
            }
        }

        internal virtual IEnumerable<GeometryObject> CreateGeometry() => Enumerable.Empty<GeometryObject>();

        /// <summary>A parameter kept as a value of this element.</summary>
        internal Parameter Stored(BuiltInParameter id, StorageType storageType, object defaultValue, ForgeTypeId dataType = null, bool readOnly = false) =>
            new Parameter(this, id, storageType, dataType, () => _values.TryGetValue(id, out object value) ? value : defaultValue,
                readOnly ? null : (Action<object>)(v => _values[id] = v));

        internal Parameter Computed(BuiltInParameter id, StorageType storageType, ForgeTypeId dataType, Func<object> get, Action<object> set = null) =>
            new Parameter(this, id, storageType, dataType, get, set);
    }

    public abstract class ElementType : Element
    {
        protected ElementType(Document document) : base(document)
        {
        }

        public string FamilyName { get; set; } = "";

        /// <summary>A copy of this type under a new name; the name must be unused among the types of its class.</summary>
        public ElementType Duplicate(string name)
        {
            if (string.IsNullOrEmpty(name) || Document.Elements.OfType<ElementType>().Any(t => t.GetType() == GetType() && t.Name == name))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name is empty or already in use.");
            }
            ElementType copy = CreateCopy();
            copy.Name = name;
            copy.FamilyName = FamilyName;
            copy.Category = Category;
            copy.CopyValuesFrom(this);
            return copy;
        }

        protected abstract ElementType CreateCopy();
    }
}
