/*
 * Wraps a native ImporterIFC in a managed proxy that either owns the object or reaches it through
 * a weak link handle kept in WeakImporterHolder. Callers get the native pointer from
 * getValidObject, which prefers the owned pointer and otherwise asks the holder to resolve and
 * validate the link target. If neither gives an object, it throws. Explicit disposal frees the
 * owned object and then deletes the weak handle. Finalization only defers or conditionally frees
 * the owned object. Both types null their pointers after release, so repeated disposal does no
 * further native work.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.ExternalService;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit
{
    /// <summary>
    /// Holder for a native weak importer handle; deletion is idempotent because the pointer is
    /// nulled in a finally block.
    /// </summary>
    internal class WeakImporterHolder : IDisposable
    {
        private unsafe NativeWeakImporterHandle* m_weakPtr;
        /// <summary>
        /// Reports false instead of throwing when the handle is null or its target is gone, which
        /// lets IsValidObject probe a released object safely.
        /// </summary>
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

        internal unsafe ImporterIFC* getValidPtr()
        {
            // The handle is validated before GetProxyLinkTarget reads through it, and the resolved
            // target is validated afterwards.
            Module1.validateManagedInstance(m_weakPtr);
            ImporterIFC* ptr = (ImporterIFC*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(ptr);
            return ptr;
        }

        private unsafe void OnDispose() => deleteWeakPointer();
        private unsafe void OnFinalize() => deleteWeakPointer();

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
        /// Both branches do the same thing because the holder owns nothing but the native handle.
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
            // Suppressing finalization keeps the finalizer from running deleteWeakPointer a second
            // time; KeepAlive holds the object reachable until Dispose returns.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Owned-or-weak proxy for ImporterIFC; the native allocation size is 360.
    /// </summary>
    internal class ImporterIFCProxy : IDisposable
    {
        protected readonly Autodesk.Revit.WeakImporterHolder m_wpRefObject = new Autodesk.Revit.WeakImporterHolder();
        protected unsafe ImporterIFC* m_pOwnedObject;

        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        /// <summary>
        /// The owned importer is freed now when disposing. On the finalizer path it goes to the
        /// hospice, or is deleted only if MayDestroyOnFinalizer() allows it; the pointer is then cleared.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ImporterIFC* owned = m_pOwnedObject;
            if (owned != null)
            {
                // On explicit disposal the destructor runs before delete, and delete receives the
                // same 360-byte size on both freeing paths.
                if (disposing)
                {
                    ImporterIFC* refObj = owned;
                    Module1.DestructImporterIFC(refObj);
                    Module1.delete(refObj, 360UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    DiscardedObjectsHospice* hospice = Module1.HospicePointer(Module1.HospiceInstance());
                    // Re-reading the field yields the same pointer here, since nothing between the
                    // checks changes it.
                    owned = m_pOwnedObject;
                    Module1.AddToHospice(hospice, owned);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    owned = m_pOwnedObject;
                    ImporterIFC* toDelete = owned;
                    if (toDelete != null)
                    {
                        Module1.DestructImporterIFC(toDelete);
                        Module1.delete(toDelete, 360UL);
                    }
                }
                // Cleared on every path, including when the object is neither hospiced nor
                // deleted, so a second call finds null and getValidObject falls back to the weak
                // holder.
                m_pOwnedObject = null;
            }
        }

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
                // Keeps the proxy reachable until the check finishes, so its finalizer cannot
                // release the owned object mid-call.
                GC.KeepAlive(this);
                return valid;
            }
        }

        /// <summary>
        /// The owned pointer takes precedence; the weak holder is consulted only after release or
        /// when nothing is owned.
        /// </summary>
        protected unsafe ImporterIFC* getValidObject()
        {
            ImporterIFC* obj;
            ImporterIFC* owned = m_pOwnedObject;
            if (owned != null)
            {
                obj = owned;
            }
            else
            {
                // Reached only when nothing is owned or after release, so the result depends on
                // the weak link's target.
                obj = m_wpRefObject.getValidPtr();
            }
            if (obj == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIImporterIFCProxy.cpp", 189, "Autodesk::Revit::Proxy::DB::IFC::ImporterIFCProxy::getValidObject"), "Cannot access disposed object of type ImporterIFC.");
            }
            // Keeps the proxy alive until the pointer is returned, so finalization cannot free an
            // owned object before the caller receives it.
            GC.KeepAlive(this);
            return obj;
        }

        internal unsafe ImporterIFC* getNativeObjectAsImporterIFC() => getValidObject();

        /// <summary>
        /// The weak holder is disposed in a finally block, so it is released even if native release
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
                // The finalizer path leaves m_wpRefObject alone, since that managed holder handles
                // its own cleanup.
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the owned pointer is already null, so suppressing
            // finalization only skips a redundant release call.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
