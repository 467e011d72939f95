using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    /// <summary>The Modify Elements browser: the elements with their editable parameters in a grid.</summary>
    public class ElementBrowserModify2 : UserControl
    {
        public BidBrowser bidBrowser = new BidBrowser { Dock = DockStyle.Fill };
        public UIApplication uiApp;

        public ElementBrowserModify2()
        {
            Controls.Add(bidBrowser);
        }

        /// <summary>Whether more than one row can be selected.</summary>
        public bool MultiSelect
        {
            get => bidBrowser.dataGridView.MultiSelect;
            set => bidBrowser.dataGridView.MultiSelect = value;
        }

        public string BidLibraryLocation { get; set; }

        /// <summary>The elements whose rows were selected when the state was stored.</summary>
        public List<ElementInfoCS> StoredSelection { get; private set; } = new List<ElementInfoCS>();

        /// <summary>Keeps the selected rows, for the form shown again.</summary>
        public void StoreFormState()
        {
            StoredSelection = bidBrowser.dataGridView.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => (r.DataBoundItem as DataRowView)?.Row[BidBrowser.ElementColumn] as ElementInfoCS).Where(e => e != null).ToList();
        }
    }
}
