namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// How a split treats an insert: Avoid keeps split points out of the insert and its gap.
    /// </summary>
    public enum InsertSplittingType
    {
        Avoid
    }
}
