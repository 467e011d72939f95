// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md, "Stand-ins".
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The ordered arrays of the API (CurveArray, ElementArray, EdgeArray, ...).</summary>
    public abstract class ApiArray<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("Element")]
        public T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public T get_Item(int index) => _items[index];
        public void Append(T item) => _items.Add(item);
        public void Insert(T item, int index) => _items.Insert(index, item);
        public void Clear() => _items.Clear();
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The unordered sets of the API (ElementSet, CategorySet).</summary>
    public abstract class ApiSet<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public bool Contains(T item) => _items.Contains(item);
        public void Clear() => _items.Clear();

        public bool Insert(T item)
        {
            if (_items.Contains(item))
            {
                return false;
            }
            _items.Add(item);
            return true;
        }

        public IEnumerator<T> GetEnumerator() => _items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveArray : ApiArray<Curve>
    {
    }

    public class ElementArray : ApiArray<Element>
    {
    }

    public class ReferenceArray : ApiArray<Reference>
    {
    }

    public class EdgeArray : ApiArray<Edge>
    {
    }

    public class EdgeArrayArray : ApiArray<EdgeArray>
    {
    }

    public class FaceArray : ApiArray<Face>
    {
    }

    public class DocumentSet : ApiSet<Document>
    {
    }

    public class ElementSet : ApiSet<Element>
    {
    }

    public class CategorySet : ApiSet<Category>
    {
    }
}
