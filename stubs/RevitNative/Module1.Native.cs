// Stand-in for Revit's native layer under the IFC proxies (RevitAPIIFC): not Autodesk code. The
// native functions Module1 calls: a sized heap on unmanaged memory, constructors and destructors,
// weak ProxyLinks, the discarded-objects hospice and validation; compiled into
// RevitAPIIFC/RevitAPIIFC.csproj.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal unsafe partial class Module1
{
    /// <summary>Live blocks of the native heap and the size each was allocated with.</summary>
    internal static readonly Dictionary<IntPtr, ulong> Heap = new Dictionary<IntPtr, ulong>();

    /// <summary>Every block delete freed, with the size the caller passed.</summary>
    internal static readonly List<KeyValuePair<IntPtr, ulong>> Freed = new List<KeyValuePair<IntPtr, ulong>>();

    /// <summary>Objects finalizers handed to the hospice, to be destroyed off the finalizer thread.</summary>
    internal static readonly List<IntPtr> Discarded = new List<IntPtr>();

    private static readonly Dictionary<IntPtr, IntPtr> s_links = new Dictionary<IntPtr, IntPtr>();
    private static readonly Dictionary<IntPtr, object> s_sections = new Dictionary<IntPtr, object>();
    private static readonly DiscardedObjectsHospice* s_hospice = (DiscardedObjectsHospice*)@new(8UL);

    // operator new: zero-filled unmanaged memory, recorded with its size.
    internal static void* @new(ulong size)
    {
        byte* block = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size);
        for (ulong i = 0; i < size; i++)
        {
            block[i] = 0;
        }
        lock (Heap)
        {
            Heap.Add((IntPtr)block, size);
        }
        return block;
    }

    // Sized operator delete: the size must be the one the block was allocated with.
    internal static void delete(void* p, ulong size)
    {
        if (p == null)
        {
            return;
        }
        lock (Heap)
        {
            ulong allocated;
            if (!Heap.TryGetValue((IntPtr)p, out allocated) || allocated != size)
            {
                throw new InvalidOperationException("delete of " + size + " bytes at 0x" + ((long)p).ToString("X") + " does not match a live block.");
            }
            Heap.Remove((IntPtr)p);
            Freed.Add(new KeyValuePair<IntPtr, ulong>((IntPtr)p, size));
        }
        Marshal.FreeHGlobal((IntPtr)p);
    }

    internal static IFCRange* NewIFCRange() => (IFCRange*)@new(16UL);

    internal static IFCRange* NewIFCRange(double start, double end)
    {
        IFCRange* range = NewIFCRange();
        range->start = start;
        range->end = end;
        return range;
    }

    internal static IFCRange* NewIFCRange(IFCRangeProxy from)
    {
        IFCRange* source = from.getNativeObjectAsIFCRange();
        return NewIFCRange(source->start, source->end);
    }

    internal static IFCExportBodyParams* NewIFCExportBodyParams() => (IFCExportBodyParams*)@new(168UL);

    internal static IFCGuidKey* NewIFCGuidKey(string ifcGuid)
    {
        IFCGuidKey* key = (IFCGuidKey*)@new(8UL);
        key->m_guid = Marshal.StringToHGlobalUni(ifcGuid);
        return key;
    }

    internal static IFCGuidKey* NewIFCGuidKey(IFCGuidKeyProxy other) => NewIFCGuidKey(Marshal.PtrToStringUni(other.getNativeObjectAsIFCGuidKey()->m_guid));

    internal static IFCFileReadOptions* NewIFCFileReadOptions() => (IFCFileReadOptions*)@new(16UL);

    internal static IFCTransaction* NewIFCTransaction(IFCFileProxy file)
    {
        IFCFileOwner* owner = file.getNativeObjectAsIFCFileOwner();
        IFCTransaction* transaction = (IFCTransaction*)@new(16UL);
        transaction->m_file = owner;
        return transaction;
    }

    // Destructors: a destroyed object can no longer be reached through any ProxyLink.
    private static void Destruct(void* target)
    {
        lock (s_links)
        {
            foreach (IntPtr link in new List<IntPtr>(s_links.Keys))
            {
                if (s_links[link] == (IntPtr)target)
                {
                    ((ProxyLink*)link)->m_target = null;
                    s_links.Remove(link);
                }
            }
        }
    }

    internal static void DestructForgeTypeId(ForgeTypeId* p) => Destruct(p);
    internal static void DestructFailureDefinitionId(FailureDefinitionId* p) => Destruct(p);
    internal static void DestructIFCAnyHandle(IFCAnyHandle* p) => Destruct(p);
    internal static void DestructProductWrapper(IFCAPIProductWrapper* p) => Destruct(p);
    internal static void DestructIFCFamilyInstanceExtrusionExportResults(IFCFamilyInstanceExtrusionExportResults* p) => Destruct(p);
    internal static void DestructIFCLegacyStairOrRamp(IFCLegacyStairOrRamp* p) => Destruct(p);
    internal static void DestructHostObjectSubcomponentInfo(HostObjectSubcomponentInfo* p) => Destruct(p);
    internal static void DestructRoofComponents(RoofComponents* p) => Destruct(p);
    internal static void DestructIFCOpeningData(IFCOpeningData* p) => Destruct(p);
    internal static void DestructIFCAPIGeometryInfo(IFCAPIGeometryInfo* p) => Destruct(p);
    internal static void DestructIFCLevelInfo(IFCLevelInfo* p) => Destruct(p);
    internal static void DestructExporterIFC(ExporterIFC* p) => Destruct(p);
    internal static void DestructIFCHybridImportOptions(IFCHybridImportOptions* p) => Destruct(p);
    internal static void DestructIFCHybridImport(IFCHybridImport* p) => Destruct(p);
    internal static void DestructIFCFileReadOptions(IFCFileReadOptions* p) => Destruct(p);
    internal static void DestructImporterIFC(ImporterIFC* p) => Destruct(p);
    internal static void DestructIFCTransaction(IFCTransaction* p) => Destruct(p);
    internal static void DestructIFCFileOwner(IFCFileOwner* p) => Destruct(p);
    internal static void DestructIFCExportBodyParams(IFCExportBodyParams* p) => Destruct(p);
    internal static void DestructIFCAPITmpTrfSetter(IFCAPITmpTrfSetter* p) => Destruct(p);
    internal static void DestructIFCLinkDocumentExportScope(IFCLinkDocumentExportScope* p) => Destruct(p);
    internal static void DestroyPlane(Plane* p) => Destruct(p);

    internal static void DestructIFCGuidKey(IFCGuidKey* p)
    {
        Marshal.FreeHGlobal(p->m_guid);
        Destruct(p);
    }

    // The hospice is always there; finalizers queue their objects on it.
    internal static DiscardedObjectsHospice* HospiceInstance() => s_hospice;
    internal static DiscardedObjectsHospice* HospicePointer(DiscardedObjectsHospice* hospice) => hospice;

    // Never destroy on the finalizer thread: the hospice takes every finalized object.
    internal static bool MayDestroyOnFinalizer() => false;

    private static void Discard(DiscardedObjectsHospice* hospice, void* p)
    {
        lock (Discarded)
        {
            Discarded.Add((IntPtr)p);
        }
    }

    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCLinkDocumentExportScope* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCRange* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCAPITmpTrfSetter* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCAPIProductWrapper* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCFamilyInstanceExtrusionExportResults* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCLegacyStairOrRamp* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, HostObjectSubcomponentInfo* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, RoofComponents* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCOpeningData* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCAPIGeometryInfo* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCExportBodyParams* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCLevelInfo* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCConnectedWallData* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, ExporterIFC* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCGuidKey* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCHybridImportOptions* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCHybridImport* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCFileReadOptions* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCFileOwner* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, IFCTransaction* p) => Discard(h, p);
    internal static void AddToHospice(DiscardedObjectsHospice* h, ImporterIFC* p) => Discard(h, p);

    // Weak links.
    internal static ReferenceableClass* AsReferenceable(ReferenceableClass* p) => p;

    internal static void ConstructProxyLink(ProxyLink* link, ReferenceableClass* target)
    {
        link->m_target = target;
        if (target != null)
        {
            lock (s_links)
            {
                s_links[(IntPtr)link] = (IntPtr)target;
            }
        }
    }

    internal static void* GetProxyLinkTarget(ProxyLink* link) => link->m_target;

    internal static void DestroyProxyLink(ProxyLink* link)
    {
        lock (s_links)
        {
            s_links.Remove((IntPtr)link);
        }
        link->m_target = null;
    }

    // Scalar-deleting destructor of a link block: unlink, and free its 8 bytes when flags & 1.
    private static void* DeleteLink(void* link, uint flags)
    {
        DestroyProxyLink((ProxyLink*)link);
        if ((flags & 1u) != 0u)
        {
            delete(link, 8UL);
        }
        return link;
    }

    internal static void* DeleteWeakLink(NativeWeakImporterHandle* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(NativeWeakHybridImportHandle* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(NativeWeakHybridImportOptionsHandle* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(NativeWeakHandle* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakIFCLevelInfoPtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakIFCOpeningDataPtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakRoofComponentsPtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakHostObjectSubcomponentInfoPtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakIFCAPIProductWrapperPtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakIFCAPITmpTrfSetterPtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakIFCLinkDocumentExportScopePtr* p, uint flags) => DeleteLink(p, flags);
    internal static void* DeleteWeakLink(WeakIFCFileOwnerPtr* p, uint flags) => DeleteLink(p, flags);

    internal static void validateManagedInstance(void* weakLink)
    {
        if (weakLink == null)
        {
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy("Module1.Native.cs", 0, "validateManagedInstance"), "The managed object is not valid.");
        }
    }

    internal static void validateNativeInstance(void* target)
    {
        if (target == null)
        {
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy("Module1.Native.cs", 0, "validateNativeInstance"), "The referenced object has been deleted.");
        }
    }

    internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* cs)
    {
        object section;
        lock (s_sections)
        {
            if (!s_sections.TryGetValue((IntPtr)cs, out section))
            {
                s_sections.Add((IntPtr)cs, section = new object());
            }
        }
        Monitor.Enter(section);
    }

    // Wraps a native object in the proxy of the requested type (the stand-in's natives carry no
    // run-time type, so the requested type is the most derived one known).
    internal static void NativeToManagedDowncastCore<T>(void* native, ref T managed) where T : class
    {
        if (native == null)
        {
            managed = null;
        }
        else if (typeof(T) == typeof(IFCConnectedWallDataProxy))
        {
            managed = (T)(object)new IFCConnectedWallDataProxy((IFCConnectedWallData*)native);
        }
        else if (typeof(T) == typeof(IFCExtrusionCreationDataProxy))
        {
            managed = (T)(object)new IFCExtrusionCreationDataProxy((IFCExportBodyParams*)native);
        }
        else
        {
            managed = (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { (long)native }, null);
        }
    }
}
