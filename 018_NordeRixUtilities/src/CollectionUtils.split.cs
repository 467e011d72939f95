using System.Collections;

namespace NordeRix.Utilities
{
    public static partial class CollectionUtils
    {
        public static bool IsNullOrEmptyList(this IList list) => list.IsNullOrEmptyIList();
    }
}
