using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// A grid of elements, one row each, with a column per chosen parameter; the element of a row
    /// is kept in its hidden column AGAElementHid. Only text and yes/no columns are shown.
    /// </summary>
    public class BidBrowser : UserControl
    {
        public const string ElementColumn = "AGAElementHid";

        public DataGridView dataGridView = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        public ContextMenuStrip cmGrid = new ContextMenuStrip();
        // The toolbar's buttons have no action of their own here: they stay for the programs that hide them, hidden.
        public Button btGeneric1 = new Button { Text = "...", AutoSize = true, Visible = false };
        public Button buttonConfigureGrouping = new Button { Text = "Grouping", AutoSize = true, Visible = false };
        public Button buttonImportFromExcel = new Button { Text = "Import from Excel", AutoSize = true, Visible = false };

        private ICollection<ElementInfoCS> _selected = new List<ElementInfoCS>();

        public BidBrowser()
        {
            var toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            toolbar.Controls.AddRange(new Control[] { btGeneric1, buttonConfigureGrouping, buttonImportFromExcel });
            dataGridView.ContextMenuStrip = cmGrid;
            dataGridView.DataBindingComplete += (sender, e) => ShowColumnsAndSelection();
            Controls.Add(dataGridView);
            Controls.Add(toolbar);
        }

        /// <summary>The menu of the grid's rows.</summary>
        public ContextMenuStrip GridContextMenu => cmGrid;

        /// <summary>
        /// A row per element with its name and, for each parameter that is one of the element's, its
        /// value as text; the columns of the other parameters are left for the caller to fill.
        /// </summary>
        public DataTable NewTable(IEnumerable<ElementInfoCS> elements, IEnumerable<ParameterInfo> parameters)
        {
            var table = new DataTable();
            table.Columns.Add(ElementColumn, typeof(ElementInfoCS));
            table.Columns.Add("Name", typeof(string)).ReadOnly = true;
            foreach (ParameterInfo parameter in parameters.Where(p => !table.Columns.Contains(p.Name)))
            {
                table.Columns.Add(parameter.Name, parameter.Virtual ? typeof(object) : typeof(string));
            }
            foreach (ElementInfoCS element in elements.Distinct())
            {
                DataRow row = table.NewRow();
                row[ElementColumn] = element;
                row["Name"] = element.Element.Name;
                foreach (ParameterInfo parameter in parameters.Where(p => !p.Virtual))
                {
                    Parameter value = element.Element.LookupParameter(parameter.Name);
                    row[parameter.Name] = value == null ? (object)DBNull.Value : value.StorageType == StorageType.String ? value.AsString() : value.AsValueString();
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Shows the filled table: a column the caller filled gets the type of its values (yes/no or
        /// text); rows of read-only elements can't be edited; the selected elements' rows are selected.
        /// </summary>
        public DataTable Bind(DataTable filled, ICollection<ElementInfoCS> selected)
        {
            DataTable table = filled.Clone();
            foreach (DataColumn column in filled.Columns.Cast<DataColumn>().Where(c => c.DataType == typeof(object)))
            {
                List<object> values = filled.Rows.Cast<DataRow>().Select(r => r[column]).Where(v => v != DBNull.Value).ToList();
                table.Columns[column.ColumnName].DataType = values.Count > 0 && values.All(v => v is bool) ? typeof(bool) : typeof(string);
            }
            foreach (DataRow row in filled.Rows)
            {
                table.ImportRow(row);
            }
            table.AcceptChanges();
            _selected = selected ?? new List<ElementInfoCS>();
            dataGridView.DataSource = table;
            return table;
        }

        private void ShowColumnsAndSelection()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.Visible = column.ValueType == typeof(string) || column.ValueType == typeof(bool);
            }
            dataGridView.ClearSelection();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                var element = (row.DataBoundItem as DataRowView)?.Row[ElementColumn] as ElementInfoCS;
                row.ReadOnly = element?.ReadOnly == true;
                row.Selected = element != null && _selected.Contains(element);
            }
        }
    }
}
