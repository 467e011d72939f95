using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.ElementUtils;

namespace NordeRix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Snapshot of a hosted family instance: where and how it was placed and its parameters, so
    /// it can be placed again on another host.
    /// </summary>
    public class FamilyInstanceInformation
    {
        public FamilyInstanceInformation(FamilyInstance instance)
        {
            Id = instance.Id;
            Guid = instance.UniqueId;
            HostGuid = instance.Host?.UniqueId;
            LocationP = (instance.Location as LocationPoint)?.Point;
            Category = instance.Category;
            familySymbol = instance.Symbol;
            IsBasedOnHostFace = instance.HostFace != null;
            CurrentTransfom = instance.GetTransform();
            FacingFlipped = instance.FacingFlipped;
            HandFlipped = instance.HandFlipped;
            FacingOrientation = instance.FacingOrientation;
            HandOrientation = instance.HandOrientation;
            Parameters = instance.Parameters.Cast<Parameter>().Where(ParameterInformation.IsValidParameterForCopying).Select(p => new ParameterInformation(p)).ToList();
        }

        public ElementId Id { get; set; }
        public string Guid { get; set; }
        public string HostGuid { get; set; }
        public XYZ LocationP { get; set; }
        public Category Category { get; set; }
        public FamilySymbol familySymbol { get; set; }
        public bool IsBasedOnHostFace { get; set; }
        public Transform CurrentTransfom { get; set; }
        public bool FacingFlipped { get; set; }
        public bool HandFlipped { get; set; }
        public XYZ FacingOrientation { get; set; }
        public XYZ HandOrientation { get; set; }
        public List<ParameterInformation> Parameters { get; set; }
        public FamilyInstance RestoredFamilyInstance { get; set; }
        public bool WasRestored { get; set; }

        public void RestoreParameters(FamilyInstance instance)
        {
            Parameters.ForEach(p => p.RestoreParameter(instance));
        }
    }

    /// <summary>
    /// A family instance that cuts its host: a door, window or generic model.
    /// </summary>
    public class OpeningInformation : FamilyInstanceInformation
    {
        public OpeningInformation(FamilyInstance instance) : base(instance)
        {
            BoundingBoxOutline = instance.get_BoundingBox(null)?.GetOutline();
        }

        public Outline BoundingBoxOutline { get; set; }
    }

    /// <summary>
    /// Any other family instance hosted by the element.
    /// </summary>
    public class HostedElementInformation : FamilyInstanceInformation
    {
        public HostedElementInformation(FamilyInstance instance) : base(instance)
        {
            ElementOutline = instance.get_BoundingBox(null)?.GetOutline();
        }

        public Outline ElementOutline { get; set; }
    }

    /// <summary>
    /// A rectangular wall opening, kept by its two corners.
    /// </summary>
    public class SystemOpeningInformation
    {
        public SystemOpeningInformation(Opening opening)
        {
            Id = opening.Id;
            Guid = opening.UniqueId;
            HostGuid = opening.Host?.UniqueId;
            Min = opening.BoundaryRect[0];
            Max = opening.BoundaryRect[1];
            Parameters = opening.Parameters.Cast<Parameter>().Where(ParameterInformation.IsValidParameterForCopying).Select(p => new ParameterInformation(p)).ToList();
        }

        public ElementId Id { get; set; }
        public string Guid { get; set; }
        public string HostGuid { get; set; }
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public List<ParameterInformation> Parameters { get; set; }
        public bool WasRestored { get; set; }

        /// <summary>
        /// The middle of the two corners, standing for the opening's location.
        /// </summary>
        public XYZ VirtualLocationPoint() => (Min + Max) / 2;

        public void RestoreParameters(Opening opening)
        {
            Parameters.ForEach(p => p.RestoreParameter(opening));
        }
    }

    /// <summary>
    /// An opening drawn into the host's profile: its loop of curves.
    /// </summary>
    public class ProfileOpeningInformation
    {
        public ProfileOpeningInformation(CurveArray profileCurves)
        {
            ProfileCurves = profileCurves;
        }

        public CurveArray ProfileCurves { get; set; }
    }
}
