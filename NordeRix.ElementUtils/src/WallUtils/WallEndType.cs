namespace NordeRix.ElementUtils.WallUtils
{
    /// <summary>
    /// An end of a wall; Start and End are Revit's end indices 0 and 1.
    /// </summary>
    public enum WallEndType
    {
        Unknown = -1,
        Start = 0,
        End = 1,
        Both = 2,
        WrongEnd = 3
    }
}
