namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// How split points are checked against inserts: Distance measures the gap around them.
    /// </summary>
    public enum ValidationType
    {
        Distance
    }
}
