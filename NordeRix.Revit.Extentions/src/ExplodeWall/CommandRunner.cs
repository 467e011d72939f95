using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.CompoundStructureExtensions.Classes;
using NordeRix.CompoundStructureExtensions.Utilities;

namespace NordeRix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Decomposes walls into one wall per layer of their type's compound structure.
    /// </summary>
    public class CommandRunner
    {
        private readonly UIApplication _uiApp;

        public CommandRunner(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// The wall type that a layer (by index) of a wall type is linked to, or null when none is;
        /// the application sets it.
        /// </summary>
        public static Func<WallType, int, WallType> GetLinkedWallType { get; set; }

        /// <summary>
        /// Replaces each straight wall by one wall per layer, placed at the layer, with the base
        /// and top constraints of the wall. Works inside the caller's transaction; opens its own
        /// only when the document is not modifiable.
        /// </summary>
        public void ExplodeTransaction(List<Element> walls)
        {
            Document doc = _uiApp.ActiveUIDocument.Document;
            DecomposeWallsSettings settings = DecomposeWallsSettings.Load();
            Transaction transaction = doc.IsModifiable ? null : new Transaction(doc, "Decompose walls");
            transaction?.Start();
            foreach (Wall wall in walls.OfType<Wall>().Where(w => (w.Location as LocationCurve)?.Curve is Line))
            {
                Explode(doc, wall, settings);
            }
            transaction?.Commit();
        }

        private static void Explode(Document doc, Wall wall, DecomposeWallsSettings settings)
        {
            WallType hostType = wall.WallType;
            double height = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            double baseOffset = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            bool structural = wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).AsInteger() == 1;
            ElementId topLevelId = wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId();
            List<CompoundStructureLayerInfo> layers = wall.GetAllLayers().ToList();
            for (int i = 0; i < layers.Count; i++)
            {
                // A membrane layer has no width to make a wall of.
                if (layers[i].Layer.Width <= 0)
                {
                    continue;
                }
                WallType type = (settings.UseLinkedWallTypes ? GetLinkedWallType?.Invoke(hostType, i) : null) ?? GetLayerWallType(doc, hostType, layers[i].Layer, i);
                Wall layerWall = Wall.Create(doc, layers[i].CenterCurve, type.Id, wall.LevelId, height, baseOffset, wall.Flipped, structural);
                if (topLevelId != ElementId.InvalidElementId)
                {
                    layerWall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(topLevelId);
                    layerWall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).Set(wall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).AsDouble());
                }
            }
            if (settings.DeleteOriginalWall)
            {
                doc.Delete(wall.Id);
            }
        }

        /// <summary>
        /// The type "host type - layer number" made of the layer alone; made from the host type
        /// when the document has none yet.
        /// </summary>
        private static WallType GetLayerWallType(Document doc, WallType hostType, CompoundStructureLayer layer, int index)
        {
            string name = hostType.Name + " - " + (index + 1);
            WallType type = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().FirstOrDefault(t => t.Name == name);
            if (type == null)
            {
                type = (WallType)hostType.Duplicate(name);
                type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer> { layer }));
            }
            return type;
        }
    }
}
