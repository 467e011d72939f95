/*
 * Makes a provider that finds where Revit grids or reference planes cross a wall and returns those
 * crossings as split points. Construct chooses the element kind from SplitBy and the source of the
 * elements from ElementsSourceProvider. The source can be all of them in the document, the current
 * selection (or a prompt), or those visible in the active view. Grids go straight into a
 * SplitPointsByGridsProvider, while each reference plane is wrapped in a GridPlane first. Provide
 * then converts each WallInfo to ElementInfo and asks that provider for the points. Construct
 * returns null when nothing was found, when SplitBy is neither case, or when an error is logged.
 */
using Autodesk.Revit.DB;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Persistance.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRix.BimCore.Services.ElementProviders.ByCategories;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Selection;
using NordeRix.Utilities;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers
{
    public class SplitPointsByGridsPlanesProvider : IValueProvider<WallInfo, List<XYZ>>
    {
        private DocumentContainer _docH;
        private SplitPointsByGridsProvider _splitPointsByGridsProvider;

        public SplitPointsByGridsPlanesProvider(DocumentContainer docH, SplitPointsByGridsProvider splitPointsByGridsProvider)
        {
            _docH = docH;
            _splitPointsByGridsProvider = splitPointsByGridsProvider;
        }

        /// <summary>
        /// The elements used are fixed when the provider is built; Provide does not query the
        /// document for them again.
        /// </summary>
        public List<XYZ> Provide(WallInfo wallInfo)
        {
            ElementInfo elementInfo = new SplitPointsProvider(_docH).GetElementInfoFromWallInfo(wallInfo);
            return _splitPointsByGridsProvider.Provide(elementInfo);
        }

        public static SplitPointsByGridsPlanesProvider Construct(DocumentContainer docH, SplitBy splitBy, SplitDirection splitDirection, ElementsSourceProvider gridElementsSource)
        {
            SplitPointsByGridsPlanesProvider provider = null;
            try
            {
                // Any SplitBy value other than these two leaves provider null.
                switch (splitBy)
                {
                    case SplitBy.GridPlane:
                        provider = ConstructForGridPlanes(docH, splitDirection, gridElementsSource);
                        break;
                    case SplitBy.ReferencePlane:
                        provider = ConstructForReferencePlanes(docH, splitDirection, gridElementsSource);
                        break;
                }
            }
            catch (Exception exception)
            {
                FileLogigng.WriteLine("SplitPointsByGridsProvider construct unexpected error", exception);
            }

            return provider;
        }

        private static SplitPointsByGridsPlanesProvider ConstructForGridPlanes(DocumentContainer docH, SplitDirection splitDirection, ElementsSourceProvider gridElementsSource)
        {
            SplitPointsByGridsPlanesProvider provider = null;
            try
            {
                List<Grid> liGr = null;
                switch (gridElementsSource)
                {
                    case ElementsSourceProvider.All:
                        liGr = GridSelectionManager.GetAllGrids(docH.Doc);
                        break;
                    case ElementsSourceProvider.Selected:
                        // Takes the grids already selected in the UI document, or asks the user to
                        // pick some.
                        liGr = GridSelectionManager.GetSelectedGridsOrPrompt(docH.UiDoc);
                        break;
                    case ElementsSourceProvider.Visible:
                        // Visible grids are gathered through the project document info, filtered
                        // to the grids category and to what the active view shows.
                        IEnumerable<IBimElement> grids = ByDocumentInfoProvider.Create(new[] { docH.CurrentProjectDocumentInfo })
                            .ForCategories(new List<BuiltInCategory>()
                            {
                                BuiltInCategory.OST_Grids
                            })
                            .ByView(docH.ActiveView)
                            .Provide();

                        // Each element's E is cast to Grid; an element that is not a Grid throws,
                        // the error is logged, and the method returns null.
                        liGr = grids.Select(bimElement => bimElement.E).Cast<Grid>().ToList();
                        break;
                }

                // A null or empty list yields no provider at all, rather than a provider with no
                // planes.
                if (!CollectionUtils.IsNullOrEmptyIList(liGr))
                {
                    provider = new SplitPointsByGridsPlanesProvider(docH, new SplitPointsByGridsProvider(liGr));
                }
            }
            catch (Exception exception)
            {
                FileLogigng.WriteLine("ConstructForGridPlanes unexpected error", exception);
            }

            return provider;
        }

        private static SplitPointsByGridsPlanesProvider ConstructForReferencePlanes(DocumentContainer docH, SplitDirection splitDirection, ElementsSourceProvider gridElementsSource)
        {
            SplitPointsByGridsPlanesProvider provider = null;
            try
            {
                List<ReferencePlane> liRf = null;
                switch (gridElementsSource)
                {
                    case ElementsSourceProvider.All:
                        liRf = ReferencePlanesSelectionManager.GetAll(docH.Doc);
                        break;
                    case ElementsSourceProvider.Selected:
                        // The selection is made with SplitDirection.None.
                        liRf = ReferencePlanesSelectionManager.GetSelectedOrPrompt(docH.UiDoc, SplitDirection.None);
                        break;
                    case ElementsSourceProvider.Visible:
                        // Reference planes are gathered under the OST_CLines category, filtered to
                        // the active view.
                        IEnumerable<IBimElement> referencePlanes = ByDocumentInfoProvider.Create(new[] { docH.CurrentProjectDocumentInfo })
                            .ForCategories(new List<BuiltInCategory>()
                            {
                                BuiltInCategory.OST_CLines
                            })
                            .ByView(docH.ActiveView)
                            .Provide();

                        liRf = referencePlanes.Select(bimElement => bimElement.E).Cast<ReferencePlane>().ToList();
                        break;
                }

                if (!CollectionUtils.IsNullOrEmptyIList(liRf))
                {
                    // Reference planes are not passed to the grids provider as they are; each one
                    // is wrapped in a GridPlane first.
                    provider = new SplitPointsByGridsPlanesProvider(docH, new SplitPointsByGridsProvider(liRf.Select(x => new GridPlane(x))
                            .ToList()));
                }
            }
            catch (Exception exception)
            {
                FileLogigng.WriteLine("ConstructForGridPlanes unexpected error", exception);
            }

            return provider;
        }
    }
}
