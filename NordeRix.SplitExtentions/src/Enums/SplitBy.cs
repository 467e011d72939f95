namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// The datum elements that split walls; the commands name them by their elements.
    /// </summary>
    public enum SplitBy
    {
        GridPlane,
        ReferencePlane,
        GridElements = GridPlane,
        ReferencePlaneElements = ReferencePlane
    }
}
