using System.Collections;

namespace NordeRix.Utilities
{
    public static class CollectionUtils
    {
        /// <summary>True for a null list or one without items.</summary>
        public static bool IsNullOrEmptyIList(this IList list) => list == null || list.Count == 0;

        public static bool IsNullOrEmptyList(this IList list) => list.IsNullOrEmptyIList();
    }
}
