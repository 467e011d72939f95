namespace NordeRix.Common.ValueProviders.Interfaces
{
    public interface IProvider<out T>
    {
        T Provide();
    }
}
