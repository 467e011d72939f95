// Stand-in for Revit's native layer under the IFC proxies (RevitAPIIFC): not Autodesk code. The
// native structs the proxies point at, with the sizes the proxies delete them with; compiled into
// RevitAPIIFC/RevitAPIIFC.csproj.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 360)] internal struct ImporterIFC { }
[StructLayout(LayoutKind.Sequential, Size = 496)] internal struct ExporterIFC { }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct IFCFileOwner { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct IFCFileReadOptions { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct IFCLinkDocumentExportScope { }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct IFCAPIProductWrapper { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct IFCAPITmpTrfSetter { }
[StructLayout(LayoutKind.Sequential, Size = 104)] internal struct IFCLevelInfo { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct IFCConnectedWallData { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct IFCHybridImportOptions { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct IFCHybridImport { }
[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct IFCFamilyInstanceExtrusionExportResults { }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct IFCLegacyStairOrRamp { }
[StructLayout(LayoutKind.Sequential, Size = 264)] internal struct HostObjectSubcomponentInfo { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct RoofComponents { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct IFCOpeningData { }
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct IFCAPIGeometryInfo { }
[StructLayout(LayoutKind.Sequential, Size = 168)] internal struct IFCExportBodyParams { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IFCExtrusionData { }

internal struct IFCRange
{
    internal double start;
    internal double end;
}

/// <summary>The key keeps its IFC GUID as a native string.</summary>
internal struct IFCGuidKey
{
    internal IntPtr m_guid;
}

/// <summary>A transaction remembers the file it was opened on.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct IFCTransaction
{
    internal IFCFileOwner* m_file;
}

// Element and geometry objects: opaque to the proxies.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FamilyInstance { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Family { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FamilySymbol { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct HostObj { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct VWall { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RoofBase { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct RoomElem { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SpatialElementBoundaryOptions { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Trf { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Plane { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Geometry { }

/// <summary>Base of every object a ProxyLink can point at.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ReferenceableClass { }

/// <summary>A weak link: the target, or null once the target is destroyed or the link unlinked.</summary>
internal unsafe struct ProxyLink
{
    internal void* m_target;
}

// Blocks that hold one ProxyLink, one per weak holder.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ProxyLinkHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakIFCFileOwnerPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakIFCLinkDocumentExportScopePtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakIFCAPITmpTrfSetterPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakIFCAPIProductWrapperPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeWeakHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeWeakImporterHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeWeakHybridImportHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeWeakHybridImportOptionsHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakIFCLevelInfoPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakIFCOpeningDataPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakRoofComponentsPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct WeakHostObjectSubcomponentInfoPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeHandle { }

// unique_ptr-like blocks that hand their object over to a proxy.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueHostObjectSubcomponentInfoPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueIFCAPIGeometryInfoPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueIFCAPIProductWrapperPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueIFCAPITmpTrfSetterPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueIFCLegacyStairOrRampPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueIFCLevelInfoPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueIFCOpeningDataPtr { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UniqueRoofComponentsPtr { }

[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct _RTL_CRITICAL_SECTION { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct DiscardedObjectsHospice
{
    /// <summary>Holds the critical section it entered.</summary>
    internal struct CriticalBlock
    {
        internal _RTL_CRITICAL_SECTION* m_section;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct HandlePositions
{
    internal struct PlaneWrapper
    {
        internal Plane m_plane;
    }
}

namespace Autodesk.Revit.Proxy.Interop.Native
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GNode { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GCurve { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GArc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GFace { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GRep { }
}

// RevitAPIIFC imports these public namespaces but uses no type of them.
namespace Autodesk.Revit.DB
{
    internal static class NamespaceAnchor { }
}

namespace Autodesk.Revit.DB.IFC
{
    internal static class NamespaceAnchor { }
}

namespace Autodesk.Revit.ApplicationServices
{
    internal static class NamespaceAnchor { }
}
