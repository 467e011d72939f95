using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.CompoundStructureExtensions.Classes;
using NordeRix.ElementUtils;

namespace NordeRix.CompoundStructureExtensions.Utilities
{
    public static class HostObjectProfileUtilities
    {
        /// <summary>The wall's layers in structure order, exterior first, each with its middle line.</summary>
        public static IEnumerable<CompoundStructureLayerInfo> GetAllLayers(this Wall wall)
        {
            CompoundStructure structure = wall.WallType.GetCompoundStructure();
            IList<CompoundStructureLayer> layers = structure.GetLayers();
            Curve centre = WallCurves.CentreLine(wall);
            double exteriorFace = structure.GetWidth() / 2;
            var infos = new List<CompoundStructureLayerInfo>();
            for (int i = 0; i < layers.Count; i++)
            {
                infos.Add(new CompoundStructureLayerInfo
                {
                    Layer = layers[i],
                    CenterCurve = WallCurves.Offset(centre, wall.Orientation, exteriorFace - layers[i].Width / 2),
                    IsInCoreBoundary = i >= structure.GetFirstCoreLayerIndex() && i <= structure.GetLastCoreLayerIndex(),
                });
                exteriorFace -= layers[i].Width;
            }
            return infos;
        }

        /// <summary>The whole core as one layer when wholeCore is set, otherwise its exterior layer.</summary>
        public static CompoundStructureLayerInfo GetCoreLayer(this Wall wall, bool wholeCore)
        {
            List<CompoundStructureLayerInfo> core = wall.GetAllLayers().Where(l => l.IsInCoreBoundary).ToList();
            if (!wholeCore)
            {
                return core.First();
            }
            double width = core.Sum(l => l.Layer.Width);
            return new CompoundStructureLayerInfo
            {
                Layer = new CompoundStructureLayer(width, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                CenterCurve = WallCurves.Offset(core.First().CenterCurve, wall.Orientation, (core.First().Layer.Width - width) / 2),
                IsInCoreBoundary = true,
            };
        }

        /// <summary>The curve cut to the wall's ends: an arc over the wall's angles, a line between its ends.</summary>
        public static Curve GetArcInWallSideBounds(this Wall wall, Curve curve)
        {
            Curve location = ((LocationCurve)wall.Location).Curve;
            if (curve is Arc arc && location is Arc wallArc)
            {
                return Arc.Create(arc.Center, arc.Radius, wallArc.GetEndParameter(0), wallArc.GetEndParameter(1), wallArc.XDirection, wallArc.YDirection);
            }
            Curve unbound = curve.Clone();
            unbound.MakeUnbound();
            return Line.CreateBound(unbound.Project(location.GetEndPoint(0)).XYZPoint, unbound.Project(location.GetEndPoint(1)).XYZPoint);
        }
    }
}
