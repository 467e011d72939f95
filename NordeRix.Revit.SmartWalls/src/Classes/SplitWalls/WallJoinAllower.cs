/*
 * Switches a wall's joins off for a while and puts them back afterwards. The constructor records
 * whether joins were allowed at end 0 (start) and end 1 (end), so the object must be created
 * before any join change. DisallowJoins turns joins off, auto-joins the document and regenerates
 * it so the geometry reflects the change. RestoreJoins re-allows only the ends that were allowed
 * at construction and does not regenerate.
 */
using Autodesk.Revit.DB;
using NordeRix.ElementUtils;


namespace NordeRix.Revit.SmartWalls.Classes.SplitWalls
{
    public class WallJoinAllower
    {

        readonly Wall _wall;
        readonly Document _doc;
        readonly bool _startJoinedOrg;
        readonly bool _endJoinedOrg;

        public WallJoinAllower(Wall wall, Document doc)
        {
            _wall = wall;
            _doc = doc;
            _startJoinedOrg = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
            _endJoinedOrg = Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
        }

        public void DisallowJoins()
        {
            WallUtilities.DisAllowWallJoins(_wall);
            _doc.AutoJoinElements();
            _doc.Regenerate();
        }

        public void RestoreJoins()
        {
            if (_startJoinedOrg)
            {
                WallUtilities.AllowWallJoinAtEnd(_wall, NordeRix.ElementUtils.WallUtils.WallEndType.Start);
            }

            if (_endJoinedOrg)
            {
                WallUtilities.AllowWallJoinAtEnd(_wall, NordeRix.ElementUtils.WallUtils.WallEndType.End);
            }
        }
    }
}
