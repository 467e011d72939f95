namespace NordeRix.Wpf.Extensions.Base
{
    public enum ViewModelResult
    {
        None,
        Ok,
        Select
    }
}
