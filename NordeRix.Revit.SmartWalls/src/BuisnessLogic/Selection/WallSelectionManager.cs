using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using WallUtils = NordeRix.ElementUtils.WallUtils;
using NordeRix.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.Selection
{
	/// <summary>
	/// Helpers for reading walls from the selection or from prompts, and geometric tests between
	/// two walls.
	/// </summary>
	public class WallSelectionManager
	{
		/// <summary>
		/// Prompts for a single wall pick and reports which end was clicked. endType stays Unknown
		/// if the pick cannot be resolved.
		/// </summary>
		public static Wall GetWallAndWallEnd(UIDocument uiDoc, out WallUtils.WallEndType endType, ISelectionFilter selectionFilter)
		{
            endType = WallUtils.WallEndType.Unknown;
			bool isEscaped = false;

            Reference r =  SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Element, selectionFilter, Ac.Mui.Localization.GetString("messageSelectSingleWallEnd"), ref isEscaped);

            return GetWallAndWallEnd(uiDoc, r, out endType);
		}

        /// <summary>
        /// Any failure, including a null reference or a non-wall element, is swallowed. The caller
        /// then gets null or Unknown instead of an exception.
        /// </summary>
        public static Wall GetWallAndWallEnd(UIDocument uiDoc, Reference r, out WallUtils.WallEndType endType)
        {
            endType = WallUtils.WallEndType.Unknown;
            Wall selectedWall = null;
            try
            {
                Element e = uiDoc.Document.GetElement(r);
                if (e != null && e is Wall)
                {
                    selectedWall = e as Wall;
                }

                XYZ globalWallEndPoint = r.GlobalPoint;

                endType = WallUtilities.GetWallEndFromClickedPoint(selectedWall, globalWallEndPoint);

            }
            catch (Exception)
            {

            }

            return selectedWall;
        }

		/// <summary>
		/// Uses the current selection when it holds exactly number walls, or more than number walls
		/// when orMore is set. Otherwise it prompts, and fromSelection is left untouched. For
		/// example, with number 2 and orMore true, a selection of 3 is used but a selection of 1
		/// triggers the prompt.
		/// </summary>
		public static List<Wall> GetSpecificNumberOfWallsOrPrompt(UIDocument uiDoc, string message, ISelectionFilter wallFilter, int number, ref bool fromSelection, bool orMore = false)
		{
			List<Element> selectedWalls = SelectionUtils.GetElementsFromSelection(uiDoc, wallFilter);

			if (selectedWalls.Count != number && (!orMore || selectedWalls.Count <= number))
			{
				selectedWalls = SelectionUtils.PromptUserToSelectInModelMultiEscape(uiDoc, ObjectType.Element, wallFilter, message, false, number);
			}
			else
			{
				fromSelection = true;
			}
			return WallSelectionManager.ElementWallsToWalls(selectedWalls);
		}

		/// <summary>
		/// Prompts only when the filtered selection is empty; any non-empty selection is used as
		/// is.
		/// </summary>
		public static List<Wall> GetSelectedWallsOrPrompt(UIDocument uiDoc, string message, ISelectionFilter wallFilter)
		{
			List<Element> selectedWalls = SelectionUtils.GetElementsFromSelection(uiDoc, wallFilter);

			if (selectedWalls.Count == 0)
			{
				selectedWalls = SelectionUtils.PromptUserToSelectInModelMultiEscape(uiDoc, ObjectType.Element, wallFilter, message);
			}
			return WallSelectionManager.ElementWallsToWalls(selectedWalls);
		}

        /// <summary>
        /// Builds a plane normal to splittingWall at the start of its core center line. The test
        /// passes when selectedWall's location line crosses that plane.
        /// </summary>
        public bool IsWallIntersectedByCoreCenter(Wall selectedWall, Wall splittingWall)
        {
            Line coreCharacteristicLine = SplitManager.GetCoreCenterLine(splittingWall) as Line;
            
            Plane plane = PlaneUtils.NewPlane(splittingWall.Orientation, LineUtils.GetEndPoint(coreCharacteristicLine, 0));
            
            var intersection = IntersectionUtils.CurvePlaneIntersection(LocationUtils.GetLocationCurveLine(selectedWall), plane);
            
            return intersection != null;
        }

		public static List<Wall> GetWallsFromSelection(UIDocument uiDoc)
		{
			return WallSelectionManager.ElementWallsToWalls(SelectionUtils.GetElementsFromSelection(uiDoc, new List<long>() { (long)BuiltInCategory.OST_Walls }, null));
		}

		/// <summary>
		/// Drops elements that are not walls, so the result may be shorter than the input.
		/// </summary>
		public static List<Wall> ElementWallsToWalls(List<Element> selectedWalls)
		{
			List<Wall> returnList = new List<Wall>();
			foreach (Element element in selectedWalls)
			{
				Wall wall = element as Wall;
				if (wall != null)
				{
					returnList.Add(wall);
				}
			}

			return returnList;
		}

        /// <summary>
        /// Same plane test as IsWallIntersectedByCoreCenter, but the plane comes from the core
        /// layer line of the picked face of coreFaceWall.
        /// </summary>
        public bool IsWallIntersectedByCoreFace(Wall wall, Wall coreFaceWall, Reference reference, bool isIntersectedByCenterLine)
        {
            SplitManager splitManager = new SplitManager(null);

            Line coreCharacteristicLine = null;

            if (isIntersectedByCenterLine)
            {
                coreCharacteristicLine = splitManager.GetCoreLayerCenterLine(coreFaceWall, reference);
            }
            else
            {
                coreCharacteristicLine = splitManager.GetCoreLayerLine(coreFaceWall, reference, 0);
            }

            Plane plane = PlaneUtils.NewPlane(coreFaceWall.Orientation, LineUtils.GetEndPoint(coreCharacteristicLine, 0));

            var intersection = IntersectionUtils.CurvePlaneIntersection(LocationUtils.GetLocationCurveLine(wall), plane);

            return intersection != null;
        }

        public bool IsExteriorFacePicked(Wall wall, Reference reference)
        {
            Face face = wall.GetGeometryObjectFromReference(reference) as Face;
            PlanarFace planarFace = face as PlanarFace;
            return (planarFace != null && planarFace.FaceNormal.IsAlmostEqualTo(wall.Orientation));
        }

        /// <summary>
        /// wall2 is the reference wall; the test passes if wall1 touches the region just past
        /// either of wall2's ends.
        /// </summary>
        public bool AreWallsNearby(Wall wall1, Wall wall2, Document doc)
        {
            return (IsWallNearStartOfOtherWall(wall2, wall1, doc) || IsWallNearEndOfOtherWall(wall2, wall1, doc));
        }

        private bool IsWallNearStartOfOtherWall(Wall wall1, Wall wall2, Document doc)
        {
            return IsWallNearEndPointOfOtherWall(wall1, wall2, 0, doc);
        }

        private bool IsWallNearEndPointOfOtherWall(Wall wall1, Wall wall2, int endPointIdx, Document doc)
        {
            // The extra 0.001 ft keeps the probe solid from having zero length when the configured
            // gap is 0, and lets walls that just touch pass.
            double gap = SplitWallsConfig.GetConfig().GetWallTypeGap(wall2);
            gap += 0.001;
            Solid intersectionSolid = GetIntersectionSolid(wall2, endPointIdx, gap);
            // An end with no end face (mitred at a corner, or sloped) has no region past it.
            if (intersectionSolid == null)
            {
                return false;
            }
            ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(intersectionSolid);

            return filter.PassesFilter(doc, wall1.Id);
        }

        /// <summary>
        /// Extrudes the wall's end face outward along the location line by length. Index 0 extrudes
        /// backward from the start, index 1 forward from the end. Null when that end has no end face.
        /// </summary>
        private Solid GetIntersectionSolid(Wall wall, int endPointIdx, double length)
        {
            Line centerLine = LocationUtils.GetLocationCurveLine(wall);
            XYZ extrusionVector = (endPointIdx == 0) ? centerLine.Direction.Negate() : centerLine.Direction;
            CurveLoop profileLoop = GetProfileLoop(wall, endPointIdx);
            if (profileLoop == null)
            {
                return null;
            }

            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { profileLoop }, extrusionVector, length);
        }

        private CurveLoop GetProfileLoop(Wall wall, int endPointIdx)
        {
            // Only the first solid of the wall is searched. The end face is the planar face whose
            // normal points along the location line, away from the wall; null when none does.
            List<Face> solFaces = SolidUtilities.GetSolidFaces(SolidUtilities.GetSolids(wall, false).First());
            Line centerLine = LocationUtils.GetLocationCurveLine(wall);
            PlanarFace profileFace = null;
            XYZ searchedNormal = (endPointIdx == 0) ? centerLine.Direction.Negate() : centerLine.Direction;
            foreach (PlanarFace solfac in solFaces.OfType<PlanarFace>())
            {
                if (solfac.FaceNormal.IsAlmostEqualTo(searchedNormal))
                {
                    profileFace = solfac;
                    break;
                }
            }
            return profileFace == null ? null : GetCurveLoop(profileFace);
        }

        private CurveLoop GetCurveLoop(PlanarFace profileFace)
        {
            List<Curve> unorderedCurves = new List<Curve>();
            // Only the curves of the outer loop are collected (the one counterclockwise about the
            // face normal), so the loops of openings do not mix in curves that never connect.
            foreach (Curve curve in profileFace.GetEdgesAsCurveLoops().First(l => l.IsCounterclockwise(profileFace.FaceNormal)))
            {
                unorderedCurves.Add(curve);
            }
            unorderedCurves = GetCurvesOrderedByContinuity(unorderedCurves);
            return GetCurveLoopFromList(unorderedCurves);
        }

        private CurveLoop GetCurveLoopFromList(List<Curve> curves)
        {
            CurveLoop curveLoop = new CurveLoop();
            foreach (Curve curve in curves)
            {
                curveLoop.Append(curve);
            }
            return curveLoop;
        }

        /// <summary>
        /// Chains the curves end to start so they form a loop. A curve that meets the chain
        /// backward is reversed; one that fits nowhere yet is requeued. The curves must be of one
        /// closed loop: the loop never ends if some curve can never connect.
        /// </summary>
        private List<Curve> GetCurvesOrderedByContinuity(List<Curve> curves)
        {
            List<Curve> orderedCurves = new List<Curve>();
            Queue<Curve> queue = new Queue<Curve>();

            foreach (Curve curve in curves)
            {
                queue.Enqueue(curve);
            }

            Curve previous = null;

            while (queue.Count > 0)
            {
                if (previous == null)
                {
                    previous = queue.Dequeue();
                    orderedCurves.Add(previous);
                    continue;
                }

                Curve current = queue.Dequeue();

                XYZ endOfPrevious = CurveUtils.GetEndPoint(previous, 1);
                XYZ startOfCurrent = CurveUtils.GetEndPoint(current, 0);
                XYZ endOfCurrent = CurveUtils.GetEndPoint(current, 1);

                if (PointUtils.IsTwoPointsEqual(endOfPrevious, startOfCurrent))
                {
                    orderedCurves.Add(current);
                    previous = current;
                    continue;
                }

                if (PointUtils.IsTwoPointsEqual(endOfPrevious, endOfCurrent))
                {
                    previous = current.CreateReversed();
                    orderedCurves.Add(previous);
                    continue;
                }

                queue.Enqueue(current);
            }

            return orderedCurves;
        }

        private bool IsWallNearEndOfOtherWall(Wall wall1, Wall wall2, Document doc)
        {
            return IsWallNearEndPointOfOtherWall(wall1, wall2, 1, doc);
        }

        public bool AreWallsPrependicular(Wall wall1, Wall wall2)
        {
            return LineUtils.IsLinesPerpendicular(LocationUtils.GetLocationCurveCurve(wall1), LocationUtils.GetLocationCurveCurve(wall2));
        }

        public bool IsSelectedByParallelFace(Wall wall, Reference reference)
        {
            Face face = wall.GetGeometryObjectFromReference(reference) as Face;
            PlanarFace planarFace = face as PlanarFace;

            // A face normal matching the wall orientation in either direction means an exterior or
            // interior side face, not an end or top face. A face that is not planar is neither.
            if (planarFace != null && (wall.Orientation.IsAlmostEqualTo(planarFace.FaceNormal) || wall.Orientation.Negate().IsAlmostEqualTo(planarFace.FaceNormal)))
            {
                return true;
            }
            return false;
        }

        public bool IsWallStraight(Element element)
        {
            bool result = false;

            if (element != null && element is Wall)
            {
                Wall wall = element as Wall;

                // Only basic walls qualify, so curtain and stacked walls are rejected. Arcs are
                // cyclic, so only lines pass the curve test.
                if (wall.WallType.Kind == WallKind.Basic)
                {
                    Curve curve = LocationUtils.GetLocationCurveCurve(wall);

                    if (curve != null && !curve.IsCyclic)
                    {
                        result = true;
                    }
                }

            }

            return result;
        }
    }
}
