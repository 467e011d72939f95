namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// Which reference planes a split takes: None takes any, Vertical only vertical ones.
    /// </summary>
    public enum SplitDirection
    {
        None,
        Vertical
    }
}
