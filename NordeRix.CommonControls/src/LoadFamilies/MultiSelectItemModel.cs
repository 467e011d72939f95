namespace NordeRix.CommonControls.LoadFamilies
{
    /// <summary>
    /// A row of MultiSelectItemsWithColumnCaptions: its two flags fill the select and web-select
    /// columns and Item the display column.
    /// </summary>
    public class MultiSelectItemModel<T> : SelectItemModel<T>
    {
    }
}
