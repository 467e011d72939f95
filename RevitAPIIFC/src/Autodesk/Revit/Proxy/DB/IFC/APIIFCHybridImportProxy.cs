/*
 * Managed proxies for native hybrid-import options and hybrid-import objects, each either owning
 * its native object or reaching it through a weak link holder. Access goes through getValidObject,
 * which uses the owned pointer, else the holder's resolved target, and throws
 * InvalidObjectExceptionProxy when neither gives an object. Disposing frees an owned object at
 * once and then disposes the holder, while the finalizer path defers to the hospice or a gated
 * delete. The holders manage native weak links, and the import holder can be pointed at a new
 * object with assign. A bridge creator and a native wrapper register the importer server interface
 * and clean up through the external-server base wrapper.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.ExternalService;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// A fresh holder has no link, so a proxy without an owned pointer reports IsValidObject as
    /// false.
    /// </summary>
    internal class IFCHybridImportOptionsProxy : IDisposable
    {
        /// <summary>
        /// Created empty with the proxy and disposed only on the disposing path.
        /// </summary>
        protected readonly Autodesk.Revit.WeakHybridImportOptionsHolder m_wpRefObject = new Autodesk.Revit.WeakHybridImportOptionsHolder();
        protected unsafe IFCHybridImportOptions* m_pOwnedObject;

        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        /// <summary>
        /// While disposing, the object is destroyed and freed at once. On the finalizer path it is
        /// left to the hospice, and freed here only if MayDestroyOnFinalizer() allows it with no hospice present.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Local copy of the owned pointer; null means release already happened or nothing was
            // owned.
            IFCHybridImportOptions* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    IFCHybridImportOptions* refObj = owned;
                    // Destroy, then delete with the same constant that the finalizer branch uses,
                    // so the two must change together.
                    Module1.DestructIFCHybridImportOptions(refObj);
                    Module1.delete(refObj, 24UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    DiscardedObjectsHospice* hospice = Module1.HospicePointer(Module1.HospiceInstance());
                    owned = m_pOwnedObject;
                    // The hospice receives the pointer, and clearing the field below stops this
                    // proxy from touching it again.
                    Module1.AddToHospice(hospice, owned);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    owned = m_pOwnedObject;
                    IFCHybridImportOptions* toDelete = owned;
                    if (toDelete != null)
                    {
                        Module1.DestructIFCHybridImportOptions(toDelete);
                        Module1.delete(toDelete, 24UL);
                    }
                }
                // Reached on every branch, so even an object neither handed off nor deleted is
                // forgotten, and a repeat call is a no-op.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Owned means valid; otherwise validity follows the weak link's target.
        /// </summary>
        public unsafe bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool valid;
                if (m_pOwnedObject != null)
                {
                    valid = true;
                }
                else
                {
                    valid = m_wpRefObject.isValid();
                }
                // Stops the finalizer from running while the validity check is still reading the
                // fields.
                GC.KeepAlive(this);
                return valid;
            }
        }

        /// <summary>
        /// Never returns null: a missing owned pointer and a dead link both end in
        /// InvalidObjectExceptionProxy.
        /// </summary>
        protected unsafe IFCHybridImportOptions* getValidObject()
        {
            IFCHybridImportOptions* obj;
            IFCHybridImportOptions* owned = m_pOwnedObject;
            if (owned != null)
            {
                obj = owned;
            }
            else
            {
                obj = m_wpRefObject.getValidPtr();
            }
            if (obj == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCHybridImportProxy.cpp", 164, "Autodesk::Revit::Proxy::DB::IFC::IFCHybridImportOptionsProxy::getValidObject"), "Cannot access disposed object of type IFCHybridImportOptions.");
            }
            GC.KeepAlive(this);
            return obj;
        }

        internal unsafe IFCHybridImportOptions* getNativeObjectAsIFCHybridImportOptions() => getValidObject();

        /// <summary>
        /// Release first, then the holder in a finally, so a throwing release still frees the weak
        /// link.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try { ReleaseUnmanagedResources(true); }
                finally { m_wpRefObject.Dispose(); }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        /// <summary>
        /// SuppressFinalize keeps the finalizer path from repeating the release after an explicit
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Its holder supports assign, so the proxy can observe an IFCHybridImport it does not own.
    /// </summary>
    internal class IFCHybridImportProxy : IDisposable
    {
        /// <summary>
        /// Owned by this proxy and disposed together with it on the disposing path.
        /// </summary>
        protected readonly Autodesk.Revit.WeakHybridImportHolder m_wpRefObject = new Autodesk.Revit.WeakHybridImportHolder();
        protected unsafe IFCHybridImport* m_pOwnedObject;

        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        /// <summary>
        /// Release happens at most once, and the branches are ordered: dispose first, then the
        /// hospice, then a MayDestroyOnFinalizer()-gated delete.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The null test on this snapshot is what makes release run at most once.
            IFCHybridImport* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    IFCHybridImport* refObj = owned;
                    // Destruction precedes delete, and the gated finalizer branch repeats both
                    // calls with the same constant.
                    Module1.DestructIFCHybridImport(refObj);
                    Module1.delete(refObj, 24UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    DiscardedObjectsHospice* hospice = Module1.HospicePointer(Module1.HospiceInstance());
                    owned = m_pOwnedObject;
                    // Deferred cleanup: the hospice takes the pointer and this proxy drops it.
                    Module1.AddToHospice(hospice, owned);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    owned = m_pOwnedObject;
                    IFCHybridImport* toDelete = owned;
                    if (toDelete != null)
                    {
                        Module1.DestructIFCHybridImport(toDelete);
                        Module1.delete(toDelete, 24UL);
                    }
                }
                // Cleared whichever branch ran, so a later getValidObject falls through to the
                // weak holder.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Borrowed objects are valid only while the weak link resolves; owned ones always count as
        /// valid.
        /// </summary>
        public unsafe bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool valid;
                if (m_pOwnedObject != null)
                {
                    valid = true;
                }
                else
                {
                    valid = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return valid;
            }
        }

        /// <summary>
        /// Owned pointer first, then the holder's resolved target; a null result throws instead of
        /// being returned.
        /// </summary>
        protected unsafe IFCHybridImport* getValidObject()
        {
            IFCHybridImport* obj;
            IFCHybridImport* owned = m_pOwnedObject;
            if (owned != null)
            {
                obj = owned;
            }
            else
            {
                obj = m_wpRefObject.getValidPtr();
            }
            if (obj == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCHybridImportProxy.cpp", 384, "Autodesk::Revit::Proxy::DB::IFC::IFCHybridImportProxy::getValidObject"), "Cannot access disposed object of type IFCHybridImport.");
            }
            GC.KeepAlive(this);
            return obj;
        }

        internal unsafe IFCHybridImport* getNativeObjectAsIFCHybridImport() => getValidObject();

        /// <summary>
        /// Only the disposing path disposes the holder, and its finally runs even when release
        /// throws.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try { ReleaseUnmanagedResources(true); }
                finally { m_wpRefObject.Dispose(); }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Each create() call builds an instance that registers itself in MapOfBridgeCreators under
    /// IIFCImporterServerBase; the static field holds the most recent one.
    /// </summary>
    internal class IIFCImporterServerBridgeCreator : InterfaceBridgeCreator
    {
        private static IIFCImporterServerBridgeCreator s_bridgeCreator;
        public static void create() => s_bridgeCreator = new IIFCImporterServerBridgeCreator();
        private IIFCImporterServerBridgeCreator()
        {
            MapOfBridgeCreators.@add(typeof(IIFCImporterServerBase), this);
        }
        static IIFCImporterServerBridgeCreator() { }
    }

    /// <summary>
    /// Adds no state of its own and forwards all cleanup to the external-server base wrapper.
    /// </summary>
    internal class IIFCImporterServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IIFCImporterServerBase
    {
        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing) { }

        /// <summary>
        /// The finally makes the base cleanup run with the matching disposing flag even if
        /// OnDispose or OnFinalize throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try { OnDispose(); }
                finally { base.Dispose(true); }
            }
            else
            {
                try { OnFinalize(); }
                finally { base.Dispose(false); }
            }
        }
    }
}

namespace Autodesk.Revit
{
    /// <summary>
    /// Holds a native weak link to an IFCHybridImportOptions; this class itself only reads and
    /// deletes the link.
    /// </summary>
    internal class WeakHybridImportOptionsHolder : IDisposable
    {
        private unsafe NativeWeakHybridImportOptionsHandle* m_weakPtr;
        /// <summary>
        /// False when no link exists or when the link's target has gone.
        /// </summary>
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;
        private unsafe void OnDispose() => deleteWeakPointer();
        private unsafe void OnFinalize() => deleteWeakPointer();

        /// <summary>
        /// KeepAlive keeps the holder reachable while the link is read, since its finalizer deletes
        /// that link.
        /// </summary>
        internal unsafe IFCHybridImportOptions* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            IFCHybridImportOptions* ptr = (IFCHybridImportOptions*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(ptr);
            GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// The finally sets the field to null even when DeleteWeakLink throws, so the link is never
        /// deleted twice.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    Module1.DeleteWeakLink(m_weakPtr, 1U);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Both paths do the same work, because the holder's only resource is the link.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Weak link holder for IFCHybridImport that, unlike the options holder, can be pointed at an
    /// object with assign.
    /// </summary>
    internal class WeakHybridImportHolder : IDisposable
    {
        private unsafe NativeWeakHybridImportHandle* m_weakPtr;
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;
        /// <summary>
        /// Starts with no link, so isValid is false until assign succeeds.
        /// </summary>
        internal unsafe WeakHybridImportHolder() => m_weakPtr = null;
        private unsafe void OnDispose() => deleteWeakPointer();
        private unsafe void OnFinalize() => deleteWeakPointer();

        /// <summary>
        /// Replaces any current link with a new one to pObject. A null pObject still produces a
        /// link, built with a null target. A null allocation leaves the holder empty. If
        /// AsReferenceable or ConstructProxyLink throws, success stays false, the finally frees the
        /// block, and the field stays null.
        /// </summary>
        internal unsafe void assign(IFCHybridImport* pObject)
        {
            // Must run first: it frees the old link and leaves the field null, so a failed assign
            // leaves no stale link behind.
            deleteWeakPointer();
            // The same size is passed to delete in the finally below, so the two must match.
            NativeWeakHybridImportHandle* allocated = (NativeWeakHybridImportHandle*)Module1.@new(8UL);
            NativeWeakHybridImportHandle* result;
            bool success = false;
            try
            {
                if (allocated != null)
                {
                    ReferenceableClass* refClass;
                    // The target is converted to the referenceable base before the link is built
                    // over it.
                    if (pObject != null)
                        refClass = Module1.AsReferenceable((ReferenceableClass*)pObject);
                    else
                        refClass = null;
                    Module1.ConstructProxyLink((ProxyLink*)allocated, refClass);
                    result = allocated;
                    success = true;
                }
                else
                {
                    result = null;
                    success = true;
                }
            }
            finally
            {
                // Only the throwing path frees the block; on success the holder owns it.
                if (!success)
                {
                    Module1.delete(allocated, 8UL);
                }
            }
            // The field is set only after the link is fully built.
            m_weakPtr = result;
        }

        /// <summary>
        /// The handle is checked, then the resolved target, and KeepAlive stops the finalizer from
        /// deleting the link meanwhile.
        /// </summary>
        internal unsafe IFCHybridImport* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            IFCHybridImport* ptr = (IFCHybridImport*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(ptr);
            GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Clears the field in a finally, so it is null after every call even if the delete throws.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    Module1.DeleteWeakLink(m_weakPtr, 1U);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Both paths just delete the link, since the holder owns no other native object.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
