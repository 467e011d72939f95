namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// Why a wall was not split; a piece shorter than the minimal wall length falls in the
    /// minimal zone the report names.
    /// </summary>
    public enum SplitResultEnum
    {
        NotSupported,
        NoSpacing,
        WallThinnerThenMinWallSize,
        IncorrectMinZone,
        IncorrectMaxZone,
        MinimumLengthIsNotMatch = IncorrectMinZone
    }
}
