using System;
using NordeRix.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Selection;

public class StraightWallSelectionFilter : ISelectionFilter
{
    private Func<Element, bool> _predicate;

    /// <summary>
    /// Gets or sets Element's document
    /// </summary>
    public Document Document { get; set; }

    /// <summary>
    /// Gets boolean indicating if selection checks for faces only parallel to wall -- filtering out orthogonal faces
    /// </summary>
    public bool ByFacesParallelToWall { get; private set; }

    /// <summary>
    /// Creates filter for selection of elements that match the given predicate
    /// </summary>
    public StraightWallSelectionFilter(Func<Element, bool> predicate)
    {
        _predicate = predicate;
    }

    /// <summary>
    /// Test if the element pass the filter test
    /// </summary>
    /// <param name="element">The element being tested</param>
    /// <returns>Return if the element passes the test</returns>
    public bool AllowElement(Element element)
    {
        return _predicate(element);
    }

    /// <summary>
    /// Tests if the reference passes the filter test. Additionally, selects only planar faces that are parallel to wall
    /// </summary>
    /// <param name="reference">The reference being tested</param>
    /// <param name="position">The position of the reference</param>
    /// <returns>True if the reference passes the test</returns>
    public bool AllowReference(Reference reference, XYZ position)
    {
        // A reference cannot be resolved without a Document, so it is rejected until one is set.
        if (reference == null || Document == null)
            return false;
        
        var element = Document.GetElement(reference);
        // With ByFacesParallelToWall false, only the predicate decides. ByFacesParallelToWall has
        // no public setter, so it stays false here.
        return _predicate(element) &&
               (ByFacesParallelToWall && IsSelectedByParallelFace(element as Wall, reference) ||
                !ByFacesParallelToWall);
    }

    private bool IsSelectedByParallelFace(Wall wall, Reference reference)
    {
        var face = wall.GetGeometryObjectFromReference(reference) as PlanarFace;

        // If either wall face normal is parallel to wall, return true
        if (wall.Orientation.IsAlmostEqualTo(face.FaceNormal) ||
            wall.Orientation.Negate().IsAlmostEqualTo(face.FaceNormal))
        {
            return true;
        }

        return false;
    }
    
    
    /// <summary>
    /// Basic walls whose location curve is open.
    /// </summary>
    public static bool IsStraightWall(Element element)
    {
        bool result = false;
        
        if (element != null)
        {
            if (element is Wall)
            {
                var wall = element as Wall;
                if (wall.WallType.Kind == WallKind.Basic)
                {
                    var wallLine = LocationUtils.GetLocationCurveCurve(wall);
                    if (wallLine != null && wallLine.IsCyclic == false)
                    {
                        result = true;
                    }
                }
            }
        }

        return result;
    }

    public static bool IsBasicWall(Element element)
    {
        bool result = false;
        
        if (element != null)
        {
            if (element is Wall)
            {
                var wall = element as Wall;
                if (wall.WallType.Kind == WallKind.Basic)
                {
                    var wallLine = LocationUtils.GetLocationCurveCurve(wall);
                    if (wallLine != null)
                    {
                        // Accepts lines and arcs, so curved basic walls pass here, unlike in
                        // IsStraightWall.
                        if (wallLine is Line || wallLine is Arc)
                        {
                            result = true;
                        }
                    }
                }
            }
        }

        return result;
    }
}
