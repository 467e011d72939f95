/*
 * Managed proxy for a native IFCAPIProductWrapper. The constructor always links a weak handle to
 * the wrapper and, when owned is true, also keeps it as the owned pointer. Reads prefer the owned
 * pointer and otherwise go through the handle. Only the owned case is ever destroyed by this
 * proxy. Dispose releases the owned wrapper and then the handle's link, while the finalizer
 * releases only the owned wrapper.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCProductWrapperProxy : IDisposable
    {
        /// <summary>
        /// Always linked to the wrapper passed to the constructor, whether or not this proxy owns
        /// it.
        /// </summary>
        protected readonly global::Autodesk.Revit.IFCProductWrapperWeakHandle m_wpRefObject;
        /// <summary>
        /// Null for borrowed wrappers; set only when the constructor received owned = true, and
        /// cleared again on release.
        /// </summary>
        protected unsafe global::IFCAPIProductWrapper* m_pOwnedObject;

        internal unsafe IFCProductWrapperProxy(global::IFCAPIProductWrapper* @object, bool owned)
        {
            // The link is built before ownership is decided, so every proxy can answer
            // IsValidObject through the handle once the owned pointer is gone.
            m_wpRefObject = new global::Autodesk.Revit.IFCProductWrapperWeakHandle(@object);
            // With owned = false, m_pOwnedObject is null, so release never destroys the wrapper
            // and every read goes through the link.
            m_pOwnedObject = owned ? @object : null;
        }

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCProductWrapperProxy()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// An explicit dispose destroys the wrapper and frees its 80 bytes. A finalizer defers to
        /// the hospice when one exists, or destroys it inline only if MayDestroyOnFinalizer() allows. The weak handle
        /// is not released here.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCAPIProductWrapper* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    global::Module1.DestructProductWrapper(ownedObject);
                    global::Module1.delete(ownedObject, 80ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());
                    // The finalizer hands the wrapper to the hospice rather than running
                    // DestructProductWrapper on the finalizer thread.
                    global::Module1.AddToHospice(hospice, m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    // The field is read again before the inline destroy; this path runs only when
                    // there is no hospice and MayDestroyOnFinalizer returned true.
                    ownedObject = m_pOwnedObject;
                    if (ownedObject != null)
                    {
                        global::Module1.DestructProductWrapper(ownedObject);
                        global::Module1.delete(ownedObject, 80ul);
                    }
                }
                // Once cleared, reads fall through to m_wpRefObject, which has not yet been
                // disposed if only the finalizer has run.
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
                    // Owned wrappers report true without a native check.
                    isValid = true;
                }
                else
                {
                    // For a borrowed wrapper, or an owned one already released, the result is
                    // false as soon as the link's target reads as null.
                    isValid = m_wpRefObject.isValid();
                }
                GC.KeepAlive(this);
                return isValid;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCAPIProductWrapper* getValidObject()
        {
            global::IFCAPIProductWrapper* validObject;
            global::IFCAPIProductWrapper* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                validObject = ownedObject;
            }
            else
            {
                // getValidPtr checks the link and its target through validateManagedInstance and
                // validateNativeInstance before returning.
                validObject = m_wpRefObject.getValidPtr();
            }
            if (validObject == null)
            {
                // Reached when both the owned pointer and the link's target are null.
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 786, "Autodesk::Revit::Proxy::DB::IFC::IFCProductWrapperProxy::getValidObject"), "Cannot access disposed object of type IFCAPIProductWrapper.");
            }
            // Holds the proxy alive until the native pointer is handed back.
            GC.KeepAlive(this);
            return validObject;
        }

        // Returns a native IFCAPIProductWrapper pointer.
        internal unsafe global::IFCAPIProductWrapper* getNativeObjectAsIFCAPIProductWrapper()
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
                    // Executes even if DestructProductWrapper throws, so the link block is always
                    // released on explicit dispose.
                    m_wpRefObject.Dispose();
                }
            } else 
            {
                // The finalizer path leaves the handle alone; IFCProductWrapperWeakHandle frees
                // its link in its own finalizer.
                ReleaseUnmanagedResources(false); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from repeating a release that Dispose has already done.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
