using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    /// <summary>Elements of the documents in a browser for editing; OK hands the edited table to the read callback.</summary>
    public class ExportDataForm : Form
    {
        public ElementBrowser elementBrowser2 = new ElementBrowser { Dock = DockStyle.Fill };
        public Button buttonOk = new Button { Text = "OK" };
        public Button buttonCancel = new Button { Text = "Cancel" };

        private EventHandler _onRead;

        public ExportDataForm(UIApplication uiApp)
        {
            Width = 900;
            Height = 600;
            StartPosition = FormStartPosition.CenterScreen;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOk });
            Controls.Add(elementBrowser2);
            Controls.Add(buttons);
            buttonOk.Click += buttonOk_Click;
            buttonCancel.Click += buttonClose_Click;
        }

        public void buttonOk_Click(object sender, EventArgs e)
        {
            _onRead?.Invoke(elementBrowser2._dataTable, EventArgs.Empty);
            DialogResult = DialogResult.OK;
            Close();
        }

        public void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Shows a row for each element of the documents, the selected ones selected, after onFill
        /// has filled the table; onRead gets the edited table on OK.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> all, HashSet<ElementInfoCS> selected, short unit, EventHandler onRead, EventHandler onFill)
        {
            _onRead = onRead;
            elementBrowser2.ShowElements(all.Where(e => documents.Contains(e.Element.Document)), selected, onFill);
            return ShowDialog();
        }
    }
}
