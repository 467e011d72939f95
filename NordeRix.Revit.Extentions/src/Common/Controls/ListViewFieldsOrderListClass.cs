/*
 * Pairs a ListViewItem copy with its current and default positions plus a check flag, so field
 * order can change and later be restored by sorting on defaultIndex.
 */
using System.Windows.Forms;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    public class ListViewFieldsOrderListClass
    {
        public ListViewItem clone;
        public int currentIndex;
        public int defaultIndex;
        public bool check;

        public ListViewFieldsOrderListClass(ListViewItem clone, int currentIndex, int defaultIndex, bool check)
        {
            this.clone = clone;
            this.currentIndex = currentIndex;
            this.defaultIndex = defaultIndex;
            this.check = check;
        }
    }
}
