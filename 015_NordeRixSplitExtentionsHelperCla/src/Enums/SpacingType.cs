namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// Where split points are laid out along a wall: spacing from its start or from its end.
    /// </summary>
    public enum SpacingType
    {
        SpacingFromTheStart,
        SpacingFromTheEnd
    }
}
