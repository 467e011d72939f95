/*
 * Holds a mark's current and new values together with string sort-mark ids, their previous values
 * and calculated counterparts, and renders them all as one labelled line of text.
 */
namespace NordeRix.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public class SortMarkViewItem
    {
        #region Prop
        public string CurrentMark { get; set; }
        public string NewMark { get; set; }

        public string SortMarkId { get; set; }
        public string LastSortMarkId { get; set; }
        public string CalculatedSortMarkId { get; set; }

        public string LastCalculatedSortMarkId { get; set; }

        #endregion


        public override string ToString()
        {
            // Null properties interpolate as empty text, so every label still appears.
            return @$"CurrentMark : {CurrentMark}, New Mark : {NewMark}, Sort Mark Id : {SortMarkId}, Last Sort Mark Id : {LastSortMarkId}, Calculated Index : {CalculatedSortMarkId}, Last Calculated Index : {LastCalculatedSortMarkId}";


        }
    }
}
