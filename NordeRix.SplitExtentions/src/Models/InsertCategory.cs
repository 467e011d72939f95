namespace NordeRix.SplitExtentions.Models
{
    /// <summary>
    /// The kind of a wall insert: windows, doors and generic models are family openings, System
    /// marks wall and profile openings, FamilyInstance any other hosted instance.
    /// </summary>
    public enum InsertCategory
    {
        Window,
        Door,
        Generic,
        System,
        FamilyInstance
    }
}
