using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.SelectionFilter;

namespace NordeRix.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Marks the centre of gravity of the selected elements with a generic-model instance: one
    /// per element, or one for all of them.
    /// </summary>
    public class GravityPointManager
    {
        /// <summary>
        /// The marker family, preferred among the loaded generic models and loaded from the
        /// library when none is.
        /// </summary>
        public const string GravityPointFamilyName = "GravityPoint";

        private readonly UIApplication _uiApp;
        private readonly string _title;
        private readonly bool _isInsertingOnlyOneGP;
        private readonly string _libraryLocation;
        private List<Element> _selectedElements = new List<Element>();
        private List<(XYZ Centroid, double Volume)> _masses = new List<(XYZ Centroid, double Volume)>();

        public GravityPointManager(UIApplication uiApp, string title, bool isInsertingOnlyOneGP, string libraryLocation)
        {
            _uiApp = uiApp;
            _title = title;
            _isInsertingOnlyOneGP = isInsertingOnlyOneGP;
            _libraryLocation = libraryLocation;
        }

        /// <summary>
        /// The categories of the selected elements that are processed.
        /// </summary>
        public List<long> AllowedCategories { get; set; } = new List<long>();

        /// <summary>
        /// The categories that can be picked when nothing is selected.
        /// </summary>
        public BuiltInCategory[] AllowedSelectionCategories { get; set; } = new BuiltInCategory[0];

        private Document Doc => _uiApp.ActiveUIDocument.Document;

        private string LibraryFamilyPath => _libraryLocation == null ? null : Path.Combine(_libraryLocation, GravityPointFamilyName + ".rfa");

        /// <summary>
        /// True when a generic-model family is loaded or the library holds the marker family;
        /// otherwise tells the user so.
        /// </summary>
        public bool CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint()
        {
            if (FindGenericSymbol() != null || File.Exists(LibraryFamilyPath))
            {
                return true;
            }
            TaskDialog.Show(_title, "No generic model family is loaded, and the library has no " + GravityPointFamilyName + " family.");
            return false;
        }

        /// <summary>
        /// Takes the selected elements of the allowed categories, or lets the user pick some when
        /// none are selected; false when there are none or the user cancels.
        /// </summary>
        public bool RetrieveOrPromptToGetSelectedElements()
        {
            UIDocument uiDoc = _uiApp.ActiveUIDocument;
            _selectedElements = uiDoc.GetSelectionElements()
                .Where(e => e.Category != null && AllowedCategories.Contains(e.Category.Id.Value)).ToList();
            if (_selectedElements.Count == 0)
            {
                var filter = new PredicateSelectionFilter(e => e.Category != null && AllowedSelectionCategories.Contains(e.Category.BuiltInCategory));
                _selectedElements = uiDoc.PromptUserToSelectInModelMultiEscape(ObjectType.Element, filter, _title);
            }
            return _selectedElements.Count > 0;
        }

        /// <summary>
        /// The volume and the centre of gravity of each selected element with a solid.
        /// </summary>
        public void FillAllDocumentsInformation()
        {
            _masses = new List<(XYZ Centroid, double Volume)>();
            foreach (Element element in _selectedElements)
            {
                List<Solid> solids = SolidUtilities.GetSolids(element, false);
                if (solids.Count > 0)
                {
                    _masses.Add(CentreOfGravity(solids.Select(s => (s.ComputeCentroid(), s.Volume))));
                }
            }
        }

        /// <summary>
        /// Places the marker at each element's centre of gravity, or once at the common one.
        /// Works inside the caller's transaction; opens its own only when the document is not
        /// modifiable.
        /// </summary>
        public Result InsertGravityPointsByMass()
        {
            if (_masses.Count == 0)
            {
                return Result.Cancelled;
            }
            Transaction transaction = Doc.IsModifiable ? null : new Transaction(Doc, _title);
            transaction?.Start();
            FamilySymbol symbol = FindGenericSymbol() ?? LoadLibrarySymbol();
            if (symbol == null)
            {
                transaction?.RollBack();
                return Result.Cancelled;
            }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            IEnumerable<XYZ> points = _isInsertingOnlyOneGP ? new[] { CentreOfGravity(_masses).Centroid } : _masses.Select(m => m.Centroid);
            foreach (XYZ point in points)
            {
                Doc.Create.NewFamilyInstance(point, symbol, StructuralType.NonStructural);
            }
            transaction?.Commit();
            return Result.Succeeded;
        }

        private static (XYZ Centroid, double Volume) CentreOfGravity(IEnumerable<(XYZ Centroid, double Volume)> masses)
        {
            XYZ moment = XYZ.Zero;
            double volume = 0;
            foreach ((XYZ centroid, double v) in masses)
            {
                moment += centroid * v;
                volume += v;
            }
            return (moment / volume, volume);
        }

        private FamilySymbol FindGenericSymbol()
        {
            return new FilteredElementCollector(Doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_GenericModel).Cast<FamilySymbol>()
                .OrderBy(s => s.FamilyName != GravityPointFamilyName).FirstOrDefault();
        }

        private FamilySymbol LoadLibrarySymbol()
        {
            return File.Exists(LibraryFamilyPath) && Doc.LoadFamily(LibraryFamilyPath, out Family family)
                ? Doc.GetElement(family.GetFamilySymbolIds().First()) as FamilySymbol
                : null;
        }
    }
}
