namespace NordeRix.Common.Filtering.Interfaces
{
    /// <summary>Tells whether an item passes.</summary>
    public interface IFilter<in T>
    {
        bool Passes(T item);
    }
}

namespace NordeRix.Common.Filtering.Implementations
{
    using NordeRix.Common.Filtering.Interfaces;

    /// <summary>A filter every item passes.</summary>
    public class EmptyFilter<T> : IFilter<T>
    {
        public bool Passes(T item) => true;
    }
}
