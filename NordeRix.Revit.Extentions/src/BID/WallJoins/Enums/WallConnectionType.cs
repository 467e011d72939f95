namespace NordeRix.Revit.Extentions.BID.WallJoins.Enums
{
    /// <summary>
    /// How a wall meets another at one of its ends; Undefined for an end meeting an end at an
    /// angle, which WallsToConnectJoin marks as an L connection.
    /// </summary>
    public enum WallConnectionType
    {
        Undefined,
        FillWallGap,
        InlineConnection,
        Interlocked,
        TConnection
    }
}
