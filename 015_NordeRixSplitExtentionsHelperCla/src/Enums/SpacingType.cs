namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// How split points are laid out along a wall; the spacing names from the start and from the
    /// end are the start and end wall layouts.
    /// </summary>
    public enum SpacingType
    {
        StartWall,
        EndWall,
        FromBoth,
        FromMiddle,
        InMiddle,
        InHalf,
        MaximalSpacing,
        SpacingFromTheStart = StartWall,
        SpacingFromTheEnd = EndWall
    }
}
