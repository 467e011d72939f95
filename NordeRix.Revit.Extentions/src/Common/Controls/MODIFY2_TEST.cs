using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.Global;
using NordeRix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using NordeRix.Revit.Extentions.Common.Interfaces;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Modify Elements: the selected elements of the allowed categories with their editable
    /// parameters; on OK the edited values are set on the elements (in the caller's transaction).
    /// ExitCode tells the caller what to do before showing the form again.
    /// </summary>
    public class MODIFY2_TEST : Form
    {
        /// <summary>The width the form was last closed at; 0 before.</summary>
        public static int width;

        public ElementBrowserModify2 elementBrowser = new ElementBrowserModify2 { Dock = DockStyle.Fill };
        public Button buttonOk = new Button { Text = "OK" };
        public Button buttonCancel = new Button { Text = "Cancel" };
        public Button buttonPickCategories = new Button { Text = "Pick", AutoSize = true };

        private bool _restoring;

        public MODIFY2_TEST()
        {
            Width = width > 0 ? width : 800;
            Height = 500;
            StartPosition = FormStartPosition.CenterScreen;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOk, buttonPickCategories });
            Controls.Add(elementBrowser);
            Controls.Add(buttons);
            buttonOk.Click += (sender, e) => Close(FormExitCodes.Succeded, DialogResult.OK);
            buttonCancel.Click += (sender, e) => Close(FormExitCodes.Succeded, DialogResult.Cancel);
            buttonPickCategories.Click += (sender, e) => Close(FormExitCodes.ModifyElements, DialogResult.OK);
            elementBrowser.bidBrowser.dataGridView.DataBindingComplete += (sender, e) => RestoreGrid();
        }

        public HashSet<long> CategoryIds { get; set; } = new HashSet<long>();

        public string BidLibraryLocation { get; set; }

        public IModifyElementsController2 FormController { get; set; }

        public MultiConfigurationController2 FormMultiConfigurationController { get; set; }

        public FormExitCodes ExitCode { get; set; }

        /// <summary>Set while the form is shown again after a command: the rows selected before are selected again.</summary>
        public bool RestoreState { get; set; }

        public void DissablePickCategoriesButton(bool enabled) => buttonPickCategories.Enabled = enabled;

        /// <summary>Lists the selection, lets the controller add its commands and shows the form.</summary>
        public DialogResult ShowDialog(UIApplication uiApp, string title)
        {
            elementBrowser.uiApp = uiApp;
            if (!string.IsNullOrEmpty(title))
            {
                Text = title;
            }
            ElementBrowserModify2 browser = elementBrowser;
            FormController?.InitController(ref browser);
            return ShowDialog();
        }

        /// <summary>Shows the form again with the rows of the current selection.</summary>
        public new DialogResult ShowDialog()
        {
            UIDocument uiDoc = elementBrowser.uiApp.ActiveUIDocument;
            List<ElementInfoCS> elements = uiDoc.GetSelectionElements()
                .Where(e => e.Category != null && CategoryIds.Contains(e.Category.Id.Value)).Select(e => new ElementInfoCS(e)).ToList();
            List<ParameterInfo> parameters = elements.SelectMany(e => e.Element.Parameters.Cast<Parameter>())
                .Where(p => !p.IsReadOnly && p.StorageType != StorageType.ElementId && p.StorageType != StorageType.None)
                .GroupBy(p => p.Definition.Name).Select(g => new ParameterInfo(g.Key, g.First().StorageType)).ToList();
            elementBrowser.bidBrowser.Bind(elementBrowser.bidBrowser.NewTable(elements, parameters),
                RestoreState ? elementBrowser.StoredSelection : new List<ElementInfoCS>());
            // Shown again, the form starts with no result, as WinForms' ShowDialog does (Mono keeps the last one).
            DialogResult = DialogResult.None;
            return base.ShowDialog();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                SetEditedValues();
            }
            width = Width;
            FormMultiConfigurationController?.Store(elementBrowser.bidBrowser.dataGridView);
            base.OnFormClosing(e);
        }

        private void Close(FormExitCodes exitCode, DialogResult result)
        {
            ExitCode = exitCode;
            DialogResult = result;
            Close();
        }

        private void RestoreGrid()
        {
            if (_restoring)
            {
                return;
            }
            _restoring = true;
            FormMultiConfigurationController?.Restore(elementBrowser.bidBrowser.dataGridView);
            _restoring = false;
        }

        /// <summary>Sets each edited value on its element's parameter; a value that doesn't fit leaves the parameter as it was.</summary>
        private void SetEditedValues()
        {
            DataGridView grid = elementBrowser.bidBrowser.dataGridView;
            grid.EndEdit();
            // The binding's edit of the current row ends too, so a value typed just before OK counts.
            grid.BindingContext[grid.DataSource].EndCurrentEdit();
            var table = (DataTable)grid.DataSource;
            foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Modified))
            {
                Element element = ((ElementInfoCS)row[BidBrowser.ElementColumn]).Element;
                foreach (DataColumn column in table.Columns.Cast<DataColumn>().Where(c => !Equals(row[c, DataRowVersion.Original], row[c])))
                {
                    Parameter parameter = element.LookupParameter(column.ColumnName);
                    string text = row[column] as string;
                    if (parameter == null || parameter.IsReadOnly)
                    {
                        continue;
                    }
                    if (parameter.StorageType == StorageType.String)
                    {
                        parameter.Set(text);
                    }
                    else if (parameter.StorageType == StorageType.Integer && int.TryParse(text, out int integer))
                    {
                        parameter.Set(integer);
                    }
                    else if (parameter.StorageType == StorageType.Double
                        && UnitFormatUtils.TryParse(element.Document.GetUnits(), parameter.Definition.GetDataType(), text, out double value))
                    {
                        parameter.Set(value);
                    }
                }
            }
            table.AcceptChanges();
        }
    }
}
