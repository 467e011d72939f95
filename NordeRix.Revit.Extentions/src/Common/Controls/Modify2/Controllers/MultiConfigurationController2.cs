using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>Keeps the column widths of a browser's grid, under its key, and its sort through the SortFilterController.</summary>
    public class MultiConfigurationController2
    {
        public MultiConfigurationController2(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public SortFilterController2 SortFilterController { get; set; }

        public void Store(DataGridView grid)
        {
            List<ColumnWidth> widths = grid.Columns.Cast<DataGridViewColumn>().Select(c => new ColumnWidth { Name = c.Name, Width = c.Width }).ToList();
            ApplicationData.SerializeXml(widths, Key + ".xml");
            SortFilterController?.Store(grid);
        }

        public void Restore(DataGridView grid)
        {
            var widths = ApplicationData.DeserializeXml(typeof(List<ColumnWidth>), Key + ".xml") as List<ColumnWidth> ?? new List<ColumnWidth>();
            foreach (ColumnWidth width in widths.Where(w => grid.Columns.Contains(w.Name)))
            {
                grid.Columns[width.Name].Width = width.Width;
            }
            SortFilterController?.Restore(grid);
        }

        public class ColumnWidth
        {
            public string Name { get; set; }

            public int Width { get; set; }
        }
    }
}
