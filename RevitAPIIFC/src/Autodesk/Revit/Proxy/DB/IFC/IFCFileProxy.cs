/*
 * Managed proxy for a native IFCFileOwner, reached either through an owned pointer or through a
 * non-owning link handle. Every access goes through getValidObject, which prefers the owned
 * pointer, falls back to the handle, and throws when neither yields an object. Dispose destroys
 * the owned object and then frees the handle's link. The finalizer deals only with the owned
 * object and leaves the handle to its own finalizer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCFileProxy : IDisposable
    {
        /// <summary>
        /// Created empty, and this class never assigns a link to it, so the handle matters only
        /// when m_pOwnedObject is null.
        /// </summary>
        protected readonly global::Autodesk.Revit.IFCFileOwnerWeakHandle m_wpRefObject = new global::Autodesk.Revit.IFCFileOwnerWeakHandle();
        /// <summary>
        /// Non-null only while this proxy owns the native object; ReleaseUnmanagedResources clears
        /// it.
        /// </summary>
        protected unsafe global::IFCFileOwner* m_pOwnedObject;

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCFileProxy()
        {
            ReleaseUnmanagedResources(false);
        }

        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCFileOwner* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                // Explicit dispose: the native destructor runs first, then the 40-byte block is
                // freed.
                if (disposing)
                {
                    global::Module1.DestructIFCFileOwner(ownedObject);
                    global::Module1.delete(ownedObject, 40ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    // On the finalizer path the object goes to the hospice when one exists,
                    // instead of being destroyed on this thread.
                    global::DiscardedObjectsHospice* hospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());
                    global::Module1.AddToHospice(hospice, m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    // With no hospice, the object is destroyed here only if MayDestroyOnFinalizer
                    // allows it; otherwise nothing is destroyed and only the field is cleared.
                    ownedObject = m_pOwnedObject;
                    if (ownedObject != null)
                    {
                        global::Module1.DestructIFCFileOwner(ownedObject);
                        global::Module1.delete(ownedObject, 40ul);
                    }
                }
                // Once a branch completes, a later call finds null and returns at once.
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
                    // An owned object counts as valid without any further check; only the borrowed
                    // case consults the link's target.
                    isValid = true;
                }
                else
                {
                    isValid = m_wpRefObject.isValid();
                }
                // Keeps the proxy reachable while its fields are read, so the finalizer cannot
                // release the object mid-check.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCFileOwner* getValidObject()
        {
            global::IFCFileOwner* validObject;
            global::IFCFileOwner* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                validObject = ownedObject;
            }
            else
            {
                // Borrowed case: the handle validates both the link and its target before
                // returning.
                validObject = m_wpRefObject.getValidPtr();
            }
            if (validObject == null)
            {
                // Reached only if the chosen pointer is null, which for the owned path means the
                // proxy was released.
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCToolkitWrapperProxy.cpp", 2243, "Autodesk::Revit::Proxy::DB::IFC::IFCFileProxy::getValidObject"), "Cannot access disposed object of type IFCFileOwner.");
            }
            GC.KeepAlive(this);
            return validObject;
        }

        // Returns a native IFCFileOwner pointer.
        internal unsafe global::IFCFileOwner* getNativeObjectAsIFCFileOwner()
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
                    // Runs even if native destruction throws, so the link block is still freed.
                    m_wpRefObject.Dispose();
                }
            } else 
            {
                // The finalizer path does not touch m_wpRefObject; that handle releases its link
                // through its own finalizer.
                ReleaseUnmanagedResources(false); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from starting a second release after an explicit dispose.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
