namespace NordeRix.GeometryAnalyzer.ValueObjects
{
    public partial class BoundingPlanes
    {
        /// <summary>True when the side, top and bottom planes are all there.</summary>
        public bool NotEmpty => Left != null && Right != null && Top != null && Bottom != null;
    }
}
