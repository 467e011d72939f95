using NordeRix.Common.Filtering.Interfaces;

namespace NordeRix.Common.Filtering.Implementations
{
    /// <summary>Lets every item through.</summary>
    public class EmptyFilter<T> : IFilter<T>
    {
        public bool IsValid(T item)
        {
            return true;
        }
    }
}
