/*
 * Limits a pick to faces of a second wall that meets the already selected wall at one of its ends.
 * AllowElement passes everything, so the whole decision is made per picked reference in
 * AllowReference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using NordeRix.BimCore;
using NordeRix.ElementUtils;
using NordeRix.Geometry;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using System;
using System.Collections.Generic;
using ArgumentNullException = System.ArgumentNullException;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Selection
{
    public class WallPickedByCoreFaceSelectionFilter : ISelectionFilter
    {
        public Document Document { get; private set; }
        public Wall SelectedWall { get; private set; }

        List<Reference> _wallsToExclude = null;
        public WallPickedByCoreFaceSelectionFilter(Document document, Wall selectedWall, List<Reference> wallsToExclude)
        {
            if (selectedWall == null || document == null || wallsToExclude == null)
            {
                throw new ArgumentNullException();
            }

            SelectedWall = selectedWall;
            Document = document;

            _wallsToExclude = wallsToExclude;
        }

        public bool AllowElement(Element element)
        {
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {

            Element element = Document.GetElement(reference);

            WallSelectionManager wallSelectionManager = new WallSelectionManager();

            // The checks run in order and stop at the first failure. IsWallStraight rejects null
            // and non-wall elements, so the later as Wall casts are non-null. A pick passes if its
            // element is not excluded, is a straight basic wall picked on a side face, and is
            // perpendicular to SelectedWall. SelectedWall must also lie within the picked wall's
            // type gap past one of its ends, and the plane of the picked core face must cross
            // SelectedWall's location line.
            return _wallsToExclude.Find(r => r.ElementId == reference.ElementId) == null
                && wallSelectionManager.IsWallStraight(element)
                && wallSelectionManager.IsSelectedByParallelFace(element as Wall, reference)
                && wallSelectionManager.AreWallsPrependicular(element as Wall, SelectedWall) 
                && wallSelectionManager.AreWallsNearby(element as Wall, SelectedWall, Document) 
                && wallSelectionManager.IsWallIntersectedByCoreFace(SelectedWall, element as Wall, reference, false);

        }
    }
}
