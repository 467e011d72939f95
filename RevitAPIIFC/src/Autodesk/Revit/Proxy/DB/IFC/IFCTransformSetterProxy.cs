/*
 * Managed proxy for a native IFCAPITmpTrfSetter. The constructor always links an
 * IFCTransformSetterWeakHandle to the setter and takes ownership only when owned is true.
 * getValidObject returns the owned pointer when there is one, and otherwise the link's target,
 * checked by the handle, and throws when both are null. Dispose destroys an owned setter and then
 * frees the link; the finalizer handles only the owned setter.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCTransformSetterProxy : IDisposable
    {
        /// <summary>
        /// Linked to the setter in every case; this is the only access path for a borrowed setter.
        /// </summary>
        protected readonly global::Autodesk.Revit.IFCTransformSetterWeakHandle m_wpRefObject;
        /// <summary>
        /// Set only for owned setters and cleared on release; a null here never means the setter
        /// itself is gone.
        /// </summary>
        protected unsafe global::IFCAPITmpTrfSetter* m_pOwnedObject;

        internal unsafe IFCTransformSetterProxy(global::IFCAPITmpTrfSetter* @object, bool owned)
        {
            // Built first, so even an owned proxy keeps a link that IsValidObject can fall back to
            // after release.
            m_wpRefObject = new global::Autodesk.Revit.IFCTransformSetterWeakHandle(@object);
            // For example, owned = false leaves this null, so ReleaseUnmanagedResources skips
            // every branch and the setter is never destroyed by this proxy.
            m_pOwnedObject = owned ? @object : null;
        }

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCTransformSetterProxy()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// An explicit dispose destroys the setter and frees its 32 bytes. A finalizer defers to
        /// the hospice, or destroys it inline only when MayDestroyOnFinalizer() allows. Only the owned pointer is
        /// handled here.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCAPITmpTrfSetter* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    global::Module1.DestructIFCAPITmpTrfSetter(ownedObject);
                    global::Module1.delete(ownedObject, 32ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());
                    // Deferred to the hospice instead of running DestructIFCAPITmpTrfSetter on the
                    // finalizer thread.
                    global::Module1.AddToHospice(hospice, m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    // The field is read again before the inline destroy; this branch runs only
                    // with no hospice and MayDestroyOnFinalizer returning true.
                    ownedObject = m_pOwnedObject;
                    if (ownedObject != null)
                    {
                        global::Module1.DestructIFCAPITmpTrfSetter(ownedObject);
                        global::Module1.delete(ownedObject, 32ul);
                    }
                }
                // Cleared after the chosen branch, so repeated calls see null and skip all work.
                m_pOwnedObject = null;
            }
        }

        public unsafe bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid;
                if (m_pOwnedObject != null)
                {
                    // Ownership alone makes the setter count as valid.
                    isValid = true;
                }
                else
                {
                    // Otherwise validity follows the link: false once its target reads as null.
                    isValid = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return isValid;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCAPITmpTrfSetter* getValidObject()
        {
            global::IFCAPITmpTrfSetter* validObject;
            global::IFCAPITmpTrfSetter* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                validObject = ownedObject;
            }
            else
            {
                // The handle's checks run on the link pointer and on the target before anything is
                // returned.
                validObject = m_wpRefObject.getValidPtr();
            }
            // Both paths produced null, so the setter is treated as disposed.
            if (validObject == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 451, "Autodesk::Revit::Proxy::DB::IFC::IFCTransformSetterProxy::getValidObject"), "Cannot access disposed object of type IFCAPITmpTrfSetter.");
            }
            // Keeps the proxy reachable until the pointer is returned.
            GC.KeepAlive(this);
            return validObject;
        }

        // Returns a native IFCAPITmpTrfSetter pointer.
        internal unsafe global::IFCAPITmpTrfSetter* getNativeObjectAsIFCAPITmpTrfSetter()
        {
            return getValidObject();
        }

        #region IDisposable Members

        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) 
            { 
                try 
                { 
                    ReleaseUnmanagedResources(true); 
                } finally
                {
                    // Placed in the finally so that a throwing native destructor does not stop the
                    // link block from being freed.
                    m_wpRefObject.Dispose();
                }
            } else 
            {
                // The handle is not disposed on the finalizer path; its own finalizer frees the
                // link.
                ReleaseUnmanagedResources(false); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppresses the finalizer so the release is not attempted again after an explicit
            // dispose.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
