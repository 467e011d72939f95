namespace NordeRix.Revit.FramingDimensioning.Enums
{
    public enum MeasurementCategory
    {
        Straight,
        Sloped,
    }
}
