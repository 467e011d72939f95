namespace NordeRix.Revit.ExcelReader.Utils
{
    public interface IArgument<out T>
    {
        T Value { get; }
    }
}
