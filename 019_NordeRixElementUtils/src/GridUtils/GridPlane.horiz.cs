namespace NordeRix.ElementUtils.GridUtils
{
    public partial class GridPlane
    {
        /// <summary>The element or datum the plane was taken from, if any.</summary>
        public object GridElement { get; set; }
    }
}
