// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>, IEquatable<ElementId>
    {
        public ElementId(long id)
        {
            Value = id;
        }

        public ElementId(int id) : this((long)id) { }
        public ElementId(BuiltInCategory id) : this((long)id) { }
        public ElementId(BuiltInParameter id) : this((long)id) { }

        public long Value { get; }

        public static ElementId InvalidElementId => new ElementId(-1L);

        public int CompareTo(ElementId other) => Value.CompareTo(other?.Value ?? long.MinValue);
        public bool Equals(ElementId other) => !(other is null) && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();

        public static bool operator ==(ElementId left, ElementId right) =>
            left is null ? right is null : left.Equals(right);

        public static bool operator !=(ElementId left, ElementId right) => !(left == right);
        public static bool operator <(ElementId left, ElementId right) => left.CompareTo(right) < 0;
        public static bool operator >(ElementId left, ElementId right) => left.CompareTo(right) > 0;
    }
}
