using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace NordeRix.Common.ExtensionMethods
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// Selects the next row (after the selected one, wrapping round) whose value in the first
        /// sortable column starts with the pressed letter or digit. Other keys change nothing.
        /// </summary>
        public static void SelectRowByKeyPress(this DataGrid dataGrid, Key key)
        {
            char pressed;
            if (key >= Key.A && key <= Key.Z)
            {
                pressed = (char)('A' + (key - Key.A));
            }
            else if (key >= Key.D0 && key <= Key.D9)
            {
                pressed = (char)('0' + (key - Key.D0));
            }
            else if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                pressed = (char)('0' + (key - Key.NumPad0));
            }
            else
            {
                return;
            }

            var column = dataGrid.Columns.FirstOrDefault(c => !string.IsNullOrEmpty(c.SortMemberPath));
            int count = dataGrid.Items.Count;
            for (int i = 1; i <= count; i++)
            {
                int index = (dataGrid.SelectedIndex + i) % count;
                object item = dataGrid.Items[index];
                object value = item;
                if (column != null)
                {
                    foreach (var name in column.SortMemberPath.Split('.'))
                    {
                        value = value?.GetType().GetProperty(name)?.GetValue(value);
                    }
                }
                string text = value?.ToString();
                if (!string.IsNullOrEmpty(text) && char.ToUpperInvariant(text[0]) == pressed)
                {
                    dataGrid.SelectedIndex = index;
                    dataGrid.ScrollIntoView(item);
                    return;
                }
            }
        }
    }
}
