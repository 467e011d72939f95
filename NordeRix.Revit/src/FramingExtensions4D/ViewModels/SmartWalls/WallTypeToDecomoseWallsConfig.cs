using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils.PersistanceUtils;
using NordeRix.Wpf.Extensions.Base;

namespace NordeRix.Revit.FramingExtensions4D.ViewModels.SmartWalls
{
    /// <summary>
    /// The layers of the document's wall types, each linked to the wall type it decomposes to.
    /// The links are kept on the wall types in extensible storage.
    /// </summary>
    public class WallTypeToDecomoseWallsConfig : BindableBase
    {
        private static readonly GeneralElementSchema<WallTypeLinkInformation> Schema = new GeneralElementSchema<WallTypeLinkInformation>(
            new Guid("3F6D2B91-7C4E-4A58-B1D3-9E0A5C7F2D18"), "SmartWallsDecomposeLinks", "Wall types the layers of a wall type decompose to", "LinkedWallTypes");

        private WallTypeLayerLink _selectedFrameHostType;

        public WallTypeToDecomoseWallsConfig(Document doc, Type hostType)
        {
            WallTypes = new FilteredElementCollector(doc).OfClass(hostType).OfType<WallType>().OrderBy(t => t.Name).ToList();
            Links = new ObservableCollection<WallTypeLayerLink>(WallTypes.SelectMany(type => type.GetCompoundStructure().GetLayers().Select((layer, i) =>
                new WallTypeLayerLink(type, i, layer) { LinkedType = GetLinkedWallType(type, i) })));
        }

        /// <summary>
        /// The wall types a layer can be linked to.
        /// </summary>
        public List<WallType> WallTypes { get; }

        public ObservableCollection<WallTypeLayerLink> Links { get; }

        public WallTypeLayerLink SelectedFrameHostType
        {
            get => _selectedFrameHostType;
            set
            {
                _selectedFrameHostType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The first layer link of the wall type, or null for a type that isn't listed.
        /// </summary>
        public WallTypeLayerLink FindInConfig(WallType wallType) => Links.FirstOrDefault(l => l.HostType.Id == wallType.Id);

        /// <summary>
        /// Keeps the links on their wall types; needs an open transaction.
        /// </summary>
        public void Save()
        {
            foreach (IGrouping<ElementId, WallTypeLayerLink> links in Links.GroupBy(l => l.HostType.Id))
            {
                Schema.SaveInfo(links.First().HostType, new WallTypeLinkInformation
                {
                    LinkedWallTypeUniqueIds = links.OrderBy(l => l.LayerIndex).Select(l => l.LinkedType?.UniqueId ?? "").ToList(),
                });
            }
        }

        /// <summary>
        /// The wall type the layer (by index) of the wall type is linked to, or null.
        /// </summary>
        public static WallType GetLinkedWallType(WallType hostType, int layerIndex)
        {
            List<string> ids = Schema.GetInfo(hostType)?.LinkedWallTypeUniqueIds;
            return ids != null && layerIndex < ids.Count && ids[layerIndex] != "" ? hostType.Document.GetElement(ids[layerIndex]) as WallType : null;
        }
    }

    /// <summary>
    /// A layer of a wall type and the wall type it decomposes to.
    /// </summary>
    public class WallTypeLayerLink : BindableBase
    {
        private WallType _linkedType;

        public WallTypeLayerLink(WallType hostType, int layerIndex, CompoundStructureLayer layer)
        {
            HostType = hostType;
            LayerIndex = layerIndex;
            LayerFunction = layer.Function;
            LayerWidth = layer.Width;
        }

        public WallType HostType { get; }

        public int LayerIndex { get; }

        public int LayerNumber => LayerIndex + 1;

        public MaterialFunctionAssignment LayerFunction { get; }

        public double LayerWidth { get; }

        public WallType LinkedType
        {
            get => _linkedType;
            set
            {
                _linkedType = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The stored links of a wall type: the unique id of each layer's linked type ("" for none).
    /// </summary>
    public class WallTypeLinkInformation
    {
        public List<string> LinkedWallTypeUniqueIds { get; set; } = new List<string>();
    }
}
