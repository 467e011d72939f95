using System.Collections.Generic;
using System.Linq;

namespace NordeRix.CollectionExtensions
{
    /// <summary>Emptiness checks that read a null collection as empty.</summary>
    public static class EnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();

        public static bool IsNotEmpty<T>(this IEnumerable<T> items) => !items.IsEmpty();
    }
}
