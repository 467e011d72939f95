using System.Collections;

namespace NordeRix.Utilities
{
    public static partial class CollectionUtils
    {
        /// <summary>True for a null list or one without items.</summary>
        public static bool IsNullOrEmptyIList(this IList list) => list == null || list.Count == 0;
    }
}
