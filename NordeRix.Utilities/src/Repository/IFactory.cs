namespace NordeRix.Repository.Data.Factory.Interfaces
{
    public interface IFactory<out TResult, in TArg>
    {
        TResult Construct(TArg arg);
    }
}

namespace NordeRix.Repository.Data.Factory.Interfaces
{
    public interface IFactory<out T>
    {
        T Construct();
    }
}
