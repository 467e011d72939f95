/*
 * Managed proxy for a native IFCLinkDocumentExportScope that either owns the scope or refers to it
 * through an IFCExportScopeWeakHandle. The handle starts empty, and its assign method is what
 * gives it a target. Callers get the native pointer from
 * getNativeObjectAsIFCLinkDocumentExportScope, which goes through getValidObject and throws once
 * neither path yields a scope. Dispose releases the owned scope first and then the handle. The
 * finalizer releases only the owned scope.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCLinkDocumentExportScopeProxy : IDisposable
    {
        /// <summary>
        /// Built with the parameterless constructor, so it holds no link until assign is called on
        /// it.
        /// </summary>
        protected readonly global::Autodesk.Revit.IFCExportScopeWeakHandle m_wpRefObject = new global::Autodesk.Revit.IFCExportScopeWeakHandle();
        /// <summary>
        /// The owning path: non-null only while this proxy is responsible for destroying the scope.
        /// </summary>
        protected unsafe global::IFCLinkDocumentExportScope* m_pOwnedObject;

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCLinkDocumentExportScopeProxy()
        {
            // Passes false so that the handle is left to its own finalizer.
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Releases only the owned pointer. An explicit dispose destroys the object and frees its
        /// 24 bytes. A finalizer defers to the hospice, or destroys it inline only when MayDestroyOnFinalizer()
        /// allows.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCLinkDocumentExportScope* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    global::Module1.DestructIFCLinkDocumentExportScope(ownedObject);
                    global::Module1.delete(ownedObject, 24ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());
                    // The hospice receives the same pointer that was read above; this proxy stops
                    // tracking it once the field is nulled below.
                    global::Module1.AddToHospice(hospice, m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    // The field is read again before the inline destroy, and this path runs only
                    // when MayDestroyOnFinalizer returned true.
                    ownedObject = m_pOwnedObject;
                    if (ownedObject != null)
                    {
                        global::Module1.DestructIFCLinkDocumentExportScope(ownedObject);
                        global::Module1.delete(ownedObject, 24ul);
                    }
                }
                // Clearing here is what makes IsValidObject fall back to the handle after release,
                // and makes getValidObject take the handle path.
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
                    // Owned scopes are reported valid without a native check.
                    isValid = true;
                }
                else
                {
                    // For a borrowed scope the answer comes from the link: false when no link was
                    // assigned or its target reads as null.
                    isValid = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return isValid;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCLinkDocumentExportScope* getValidObject()
        {
            global::IFCLinkDocumentExportScope* validObject;
            global::IFCLinkDocumentExportScope* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                validObject = ownedObject;
            }
            else
            {
                // getValidPtr runs validateManagedInstance and validateNativeInstance on the link
                // and its target before the null check below.
                validObject = m_wpRefObject.getValidPtr();
            }
            if (validObject == null)
            {
                // Thrown when the owned pointer is null and the handle path also produced null.
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 147, "Autodesk::Revit::Proxy::DB::IFC::IFCLinkDocumentExportScopeProxy::getValidObject"), "Cannot access disposed object of type IFCLinkDocumentExportScope.");
            }
            // Keeps the proxy reachable until the pointer is returned, so a concurrent finalizer
            // cannot release the scope first.
            GC.KeepAlive(this);
            return validObject;
        }

        // Returns a native IFCLinkDocumentExportScope pointer.
        internal unsafe global::IFCLinkDocumentExportScope* getNativeObjectAsIFCLinkDocumentExportScope()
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
                    // Runs in the finally, so the handle's link is freed even when destroying the
                    // owned scope throws.
                    m_wpRefObject.Dispose();
                }
            } else 
            {
                // Owned scope only; touching the handle here could reach an object that has
                // already been finalized.
                ReleaseUnmanagedResources(false); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Without this, the finalizer would later call ReleaseUnmanagedResources(false) on an
            // already null field.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
