namespace NordeRix.GeometryAnalyzer.Enums
{
    /// <summary>Which of the bounding planes; Face stands for any of them.</summary>
    public enum BoundingPlanePosition
    {
        Undefined,
        Left,
        Right,
        Top,
        Bottom,
        Front,
        Back,
        Face
    }
}
