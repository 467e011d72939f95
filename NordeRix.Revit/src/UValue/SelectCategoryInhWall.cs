using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Revit.UValue.Utils;

namespace NordeRix.Revit.UValue.Forms
{
    /// <summary>The wall types of the active document, listed for choosing.</summary>
    public class SelectCategoryInhWall : Form
    {
        private readonly UIApplication _uiApp;
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };

        public SelectCategoryInhWall(UIApplication uiApp)
        {
            _uiApp = uiApp;
            Controls.Add(_list);
        }

        public IEnumerable<Element> Elements { get; private set; } = new List<Element>();

        /// <summary>Reads the document's basic wall types into Elements and the list.</summary>
        public void GetAllCategories()
        {
            Elements = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfClass(typeof(WallType))
                .Where(t => ElementGetter.CheckForValidType(t, true)).ToList();
            _list.Items.Clear();
            _list.Items.AddRange(Elements.Select(e => (object)e.Name).ToArray());
        }
    }
}
