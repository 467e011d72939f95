using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using NordeRix.ElementExtentions;
using NordeRix.Utilities.AppDomainUtils;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Elements with the parameters last chosen for the browser (see SaveSelectedParameters), for
    /// viewing and editing in a grid.
    /// </summary>
    public class ElementBrowser : UserControl
    {
        private static string _selectedParametersFileName;

        public BidBrowser bidBrowser = new BidBrowser { Dock = DockStyle.Fill };

        /// <summary>Called with the List&lt;ParameterInfo&gt; of the columns before they are made, to change it.</summary>
        public EventHandler _smartWallsCallback;

        /// <summary>The table shown, edits included.</summary>
        public DataTable _dataTable;

        public ElementBrowser()
        {
            Controls.Add(bidBrowser);
        }

        /// <summary>Stores the parameters as the browser's columns, in the application data file, for the next browser.</summary>
        public static void SaveSelectedParameters(List<ParameterInfo> parameters, string fileName)
        {
            ApplicationData.SerializeXml(parameters, fileName);
            _selectedParametersFileName = fileName;
        }

        /// <summary>Lists the elements, lets onFill fill the table, and shows it.</summary>
        public void ShowElements(IEnumerable<ElementInfoCS> elements, ICollection<ElementInfoCS> selected, EventHandler onFill)
        {
            List<ParameterInfo> parameters = (_selectedParametersFileName == null ? null
                : ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _selectedParametersFileName) as List<ParameterInfo>) ?? new List<ParameterInfo>();
            _smartWallsCallback?.Invoke(parameters, EventArgs.Empty);
            DataTable table = bidBrowser.NewTable(elements, parameters);
            onFill?.Invoke(table, EventArgs.Empty);
            _dataTable = bidBrowser.Bind(table, selected);
        }
    }
}
