using System.Windows.Forms;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>Keeps the sort of a browser's grid, under its key, from one run to the next.</summary>
    public class SortFilterController2
    {
        public SortFilterController2(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public void Store(DataGridView grid)
        {
            var state = new SortState { Column = grid.SortedColumn?.Name, Descending = grid.SortOrder == SortOrder.Descending };
            ApplicationData.SerializeXml(state, Key.Replace('\\', '_') + ".xml");
        }

        public void Restore(DataGridView grid)
        {
            var state = ApplicationData.DeserializeXml(typeof(SortState), Key.Replace('\\', '_') + ".xml") as SortState;
            if (state?.Column != null && grid.Columns.Contains(state.Column))
            {
                grid.Sort(grid.Columns[state.Column], state.Descending ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
            }
        }

        public class SortState
        {
            public string Column { get; set; }

            public bool Descending { get; set; }
        }
    }
}
