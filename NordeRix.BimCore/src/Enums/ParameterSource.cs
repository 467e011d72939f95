namespace NordeRix.BimCore.Enums
{
    /// <summary>Where a parameter's value comes from.</summary>
    public enum ParameterSource
    {
        Instance,
        Type,
        Calculated,
    }
}
