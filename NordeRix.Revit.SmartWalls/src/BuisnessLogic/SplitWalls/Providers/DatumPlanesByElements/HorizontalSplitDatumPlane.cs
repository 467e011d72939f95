/*
 * Holds a horizontal cutting plane taken either from a model element or from a point. The element
 * form gets its plane from a level, or from a reference plane re-based to a Z normal. OffsetPlane
 * shifts the working plane P and leaves OriginalPlane as first computed. ToGridPlane wraps the
 * current plane for the grid splitting code.
 */
using System;
using NordeRix.BimCore.Models.BimElement;
using NordeRix.ElementUtils.ExtensionMethods;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Geometry.Extensions;
using NordeRix.LoggingUtility;
using NordeRix.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.DatumPlanesByElements;

public class HorizontalSplitDatumPlane
{
    public IBimElement E { get; private set; }
    public Plane P { get; private set; }

    public Plane OriginalPlane { get; private set; }

    public double Offset { get; set; }

    public HorizontalSplitDatumPlane(IBimElement ie)
    {
        E = ie;
        P = GetPlane(ie);
        // A second, separate GetPlane call keeps OriginalPlane as its own instance, so later
        // offsets of P leave the original position intact.
        OriginalPlane = GetPlane(ie);
    }

    public HorizontalSplitDatumPlane(XYZ p)
    {
        P = p.NewPlane(XYZ.BasisZ);
        OriginalPlane = p.NewPlane(XYZ.BasisZ);
    }

    private Plane GetPlane(IBimElement ie)
    {
        Plane result = null;
        try
        {
            if (ie.E.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Levels)
            {
                if (ie.E is Level l)
                {
                    result = l.GetPlane();
                }
            }
            else if (ie.E.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_CLines)
            {
                if (ie.E is ReferencePlane l)
                {
                    result = l.GetPlane();
                    // Only the reference plane's origin is kept, and the plane is rebuilt with a Z
                    // normal, so the cut stays horizontal whatever the reference plane's own
                    // orientation.
                    result = result.Origin.NewPlane(XYZ.BasisZ);
                }
            }
        }
        catch (Exception ex)
        {
            FileLogigng.WriteLine($"Unexpected error:", ex);
        }

        return result;
    }

    public void OffsetPlane()
    {
        if (P != null)
        {
            if (!Offset.IsDoubleEqual(0))
            {
                // The origin moves along the normal by Offset. A plane at height 10 with a Z
                // normal and an Offset of 2 ends up at height 12. A zero offset leaves P
                // unchanged.
                P = P.Origin.Add(P.Normal * Offset).NewPlane(P.Normal);
            }
        }
    }

    public GridPlane ToGridPlane()
    {
        return new GridPlane(P.Origin)
        {
            GridsPlane = P,
            GridElement = this
        };
    }
}
