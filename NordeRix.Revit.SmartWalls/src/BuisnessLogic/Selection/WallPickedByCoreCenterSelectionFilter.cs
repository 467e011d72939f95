using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Selection;

/// <summary>
/// Filters walls crossing the reference wall. A candidate must be straight, perpendicular and near
/// the reference wall, and the reference wall's core centre must intersect it.
/// </summary>
public class WallPickedByCoreCenterSelectionFilter : ISelectionFilter
{
    /// <summary>
    /// Gets or sets Element's document
    /// </summary>
    public Document Document { get; private set; }

    /// <summary>
    /// Gets most recently selected <see cref="Wall"/> 
    /// Можно было пройти по selectedWalls, но выдели мы, к примеру, 10 стен по переборке.
    /// Как, по этой информации, мы определяем, что было выделено пересечение?
    /// Причем, перпендикулярное. Без опорной стены теряется вся логика фильтра.
    /// </summary>
    public Wall SelectedWall { get; private set; }

    /// <summary>
    /// Creates filter for the <see cref="Document"/> with <see cref="Wall"/>
    /// </summary>
    public WallPickedByCoreCenterSelectionFilter(Document document, Wall selectedWall)
    {
        // The filter cannot work without a reference wall, so construction fails instead of
        // allowing everything.
        if (selectedWall == null || document == null)
        {
            throw new ArgumentNullException();
        }

        SelectedWall = selectedWall;
        Document = document;
    }

    /// <summary>
    /// Test if the element pass the filter test
    /// </summary>
    /// <param name="element">The element being tested</param>
    /// <returns>Return true if the element is <see cref="Wall"/></returns>
    public bool AllowElement(Element element)
    {
        var wallSelectionManager = new WallSelectionManager();

        // The checks run in order and stop at the first failure, so the wall casts after the
        // straightness check receive elements already checked for being straight walls.
        return wallSelectionManager.IsWallStraight(element) &&
               wallSelectionManager.AreWallsPrependicular(element as Wall, SelectedWall) &&
               wallSelectionManager.AreWallsNearby(element as Wall, SelectedWall, Document) &&
               wallSelectionManager.IsWallIntersectedByCoreCenter(SelectedWall, element as Wall);
    }

    /// <summary>
    /// Tests if the reference passes the filter test. Always true
    /// </summary>
    /// <param name="reference">The reference being tested</param>
    /// <param name="position">The position of the reference</param>
    /// <returns>True</returns>
    public bool AllowReference(Reference reference, XYZ position)
    {
        return true;
    }
}
