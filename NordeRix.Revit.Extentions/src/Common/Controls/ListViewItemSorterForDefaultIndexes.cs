using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    // Compares items by 'defaultIndex', used to restore the original order.
    public class ListViewItemSorterForDefaultIndexes : IComparer<ListViewFieldsOrderListClass>
    {
        public int Compare(ListViewFieldsOrderListClass item1, ListViewFieldsOrderListClass item2)
        {
            // Ascending order; equal defaultIndex values compare equal, so their relative order
            // depends on the sort.
            return item1.defaultIndex.CompareTo(item2.defaultIndex);
        }
    }
}
