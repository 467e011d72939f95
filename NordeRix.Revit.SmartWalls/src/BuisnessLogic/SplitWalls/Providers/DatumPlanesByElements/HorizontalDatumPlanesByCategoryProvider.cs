/*
 * Turns every element of one built-in category in the current project into a horizontal datum
 * plane. The elements come from a category query, and each one is wrapped in a
 * HorizontalSplitDatumPlane. Only wrappers that produced a plane are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Services.ElementProviders.ByCategories;
using NordeRix.Common.Filtering.Implementations;
using NordeRix.Common.Filtering.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.LoggingUtility;
using NordeRix.Utilities.Extensions;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.DatumPlanesByElements;
/// <summary>
///  Датумы через категории сущностей 
/// </summary>
public class HorizontalDatumPlanesByCategoryProvider { 

    private DocumentContainer _docH;

    public HorizontalDatumPlanesByCategoryProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public List<HorizontalSplitDatumPlane> Provide(BuiltInCategory bic)
    {
        List<HorizontalSplitDatumPlane> result = new List<HorizontalSplitDatumPlane>();
        try
        {
            // An empty filter adds no extra condition, so the category alone decides which
            // elements are returned.
            IFilter <Element> f = new EmptyFilter<Element>();
            var elems = ByDocumentInfoProvider.Create(_docH.CurrentProjectDocumentInfo)
                .AddCategory(bic).WithAdditionalElementFilter(f).Provide();
            
            if (elems != null && elems.Any())
            {
                foreach (var ie in elems)
                {
                    try
                    {
                        HorizontalSplitDatumPlane hsdp = new HorizontalSplitDatumPlane(ie);
                        // The wrapper yields a null plane for categories other than levels and
                        // reference planes, or when its lookup failed, so those elements are
                        // skipped without an error.
                        if (hsdp.P != null)
                        {
                            result.Add(hsdp);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one element is logged with its id and skipped. A failure of
                        // the whole query is logged at the outer catch and leaves the list empty.
                        FileLogigng.WriteLine(
                            $"DatumPlane creation unexpected error for element with ID {ie.E.Id.IntOrLong()}",
                            ex);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine($"DatumPlanes extraction unexpected error", ex);
        }

        return result;
    }
}
