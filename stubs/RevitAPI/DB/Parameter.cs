// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Int-based, as in Revit: the project casts raw values to it. WALL_KEY_REF_PARAM keeps the
    /// value the project casts ((BuiltInParameter)(-1001122L), "location input type"); the other
    /// members only need distinct values.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        WALL_ATTR_WIDTH_PARAM = -1001000,
        WALL_HEIGHT_TYPE = -1001103,
        WALL_BASE_OFFSET = -1001105,
        WALL_BASE_CONSTRAINT = -1001107,
        WALL_TOP_OFFSET = -1001109,
        WALL_BOTTOM_IS_ATTACHED = -1001110,
        WALL_TOP_IS_ATTACHED = -1001111,
        WALL_BOTTOM_EXTENSION_DIST_PARAM = -1001116,
        WALL_KEY_REF_PARAM = -1001122,
        WALL_ATTR_ROOM_BOUNDING = -1001128,
        WALL_USER_HEIGHT_PARAM = -1001300,
        FAMILY_WIDTH_PARAM = -1001301,
        FAMILY_HEIGHT_PARAM = -1001302,
        INSTANCE_SILL_HEIGHT_PARAM = -1001364,
        WALL_STRUCTURAL_SIGNIFICANT = -1001575,
        DATUM_TEXT = -1002500,
        FACING_FLIP = -1002501,
    }

    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }

    public abstract class Definition
    {
        protected Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public abstract ForgeTypeId GetDataType();
    }

    public class InternalDefinition : Definition
    {
        private readonly ForgeTypeId _dataType;

        internal InternalDefinition(BuiltInParameter builtInParameter, ForgeTypeId dataType) : base(LabelUtils.GetLabelFor(builtInParameter))
        {
            BuiltInParameter = builtInParameter;
            _dataType = dataType;
        }

        public BuiltInParameter BuiltInParameter { get; }
        public ElementId Id => new ElementId(BuiltInParameter);
        public override ForgeTypeId GetDataType() => _dataType;
    }

    /// <summary>
    /// A built-in parameter of an element, read and written through its element: setting one
    /// changes the element (a wall's height, constraints, location line ...). Read-only
    /// parameters throw on Set; a value of another storage type is refused with false.
    /// </summary>
    public class Parameter
    {
        private readonly Func<object> _get;
        private readonly Action<object> _set;

        internal Parameter(Element element, BuiltInParameter id, StorageType storageType, ForgeTypeId dataType, Func<object> get, Action<object> set)
        {
            Element = element;
            StorageType = storageType;
            Definition = new InternalDefinition(id, dataType ?? new ForgeTypeId(""));
            _get = get;
            _set = set;
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public ElementId Id => ((InternalDefinition)Definition).Id;
        public bool IsReadOnly => _set == null;
        public bool HasValue => _get() != null;

        public double AsDouble() => StorageType == StorageType.Double ? (double)_get() : 0;
        public int AsInteger() => StorageType == StorageType.Integer ? (int)_get() : 0;
        public ElementId AsElementId() => StorageType == StorageType.ElementId ? (ElementId)_get() : ElementId.InvalidElementId;
        public string AsString() => StorageType == StorageType.String ? (string)_get() : null;

        /// <summary>The value as the user interface shows it: lengths in the document's units, ids as element names.</summary>
        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    return UnitFormatUtils.Format(Element.Document.GetUnits(), Definition.GetDataType(), AsDouble(), false);
                case StorageType.Integer:
                    return AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    return Element.Document.GetElement(AsElementId())?.Name ?? "";
                default:
                    return AsString();
            }
        }

        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(int value) => SetValue(StorageType.Integer, value);
        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value ?? ElementId.InvalidElementId);
        public bool Set(string value) => SetValue(StorageType.String, value);

        private bool SetValue(StorageType storageType, object value)
        {
            if (IsReadOnly)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is read-only.");
            }
            if (storageType != StorageType)
            {
                return false;
            }
            Element.Document?.EnsureModifiable();
            _set(value);
            return true;
        }
    }

    public class ParameterSet : ApiSet<Parameter>
    {
    }

    public static class LabelUtils
    {
        private static readonly Dictionary<BuiltInParameter, string> Labels = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width" },
            { BuiltInParameter.WALL_HEIGHT_TYPE, "Top Constraint" },
            { BuiltInParameter.WALL_BASE_OFFSET, "Base Offset" },
            { BuiltInParameter.WALL_BASE_CONSTRAINT, "Base Constraint" },
            { BuiltInParameter.WALL_TOP_OFFSET, "Top Offset" },
            { BuiltInParameter.WALL_BOTTOM_IS_ATTACHED, "Base is Attached" },
            { BuiltInParameter.WALL_TOP_IS_ATTACHED, "Top is Attached" },
            { BuiltInParameter.WALL_BOTTOM_EXTENSION_DIST_PARAM, "Base Extension Distance" },
            { BuiltInParameter.WALL_KEY_REF_PARAM, "Location Line" },
            { BuiltInParameter.WALL_ATTR_ROOM_BOUNDING, "Room Bounding" },
            { BuiltInParameter.WALL_USER_HEIGHT_PARAM, "Unconnected Height" },
            { BuiltInParameter.FAMILY_WIDTH_PARAM, "Width" },
            { BuiltInParameter.FAMILY_HEIGHT_PARAM, "Height" },
            { BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM, "Sill Height" },
            { BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT, "Structural" },
            { BuiltInParameter.DATUM_TEXT, "Name" },
            { BuiltInParameter.FACING_FLIP, "Facing Flipped" },
        };

        public static string GetLabelFor(BuiltInParameter builtInParameter) =>
            Labels.TryGetValue(builtInParameter, out string label) ? label : builtInParameter.ToString();
    }
}
