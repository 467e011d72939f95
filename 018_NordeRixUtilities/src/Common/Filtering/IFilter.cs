namespace NordeRix.Common.Filtering.Interfaces
{
    public interface IFilter<T>
    {
        bool IsValid(T item);
    }
}
