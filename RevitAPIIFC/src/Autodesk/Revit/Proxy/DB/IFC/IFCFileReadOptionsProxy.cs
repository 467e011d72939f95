using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Owns one native IFCFileReadOptions; the pointer is non-null from construction until release,
    /// and every access goes through getValidObject.
    /// </summary>
    internal class IFCFileReadOptionsProxy : IDisposable
    {
        protected unsafe global::IFCFileReadOptions* m_pOwnedObject;

        /// <summary>
        /// Adopts an existing native object. The field is set before the null check, so a null
        /// argument throws with the field already null and the finalizer has nothing to release.
        /// </summary>
        internal unsafe IFCFileReadOptionsProxy(global::IFCFileReadOptions* @object)
        {
            m_pOwnedObject = @object;
            if (@object == null) 
            { 
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCToolkitWrapperProxy.cpp", 1810, "Autodesk::Revit::Proxy::DB::IFC::IFCFileReadOptionsProxy::IFCFileReadOptionsProxy"), "object"); 
            }
        }

        internal unsafe IFCFileReadOptionsProxy()
        {
            m_pOwnedObject = global::Module1.NewIFCFileReadOptions();
            // Keeps this wrapper reachable until the native pointer is stored, so the finalizer
            // cannot run in between.
            GC.KeepAlive(this);
        }

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCFileReadOptionsProxy()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Three release paths: an explicit dispose destroys the object at once; a finalizer hands
        /// it to the hospice when one exists; otherwise it is destroyed inline only when MayDestroyOnFinalizer()
        /// allows it. In every path the field is then cleared, so a second call does nothing.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCFileReadOptions* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    global::Module1.DestructIFCFileReadOptions(ownedObject);
                    // The destructor call runs first, then the 16-byte block is freed; the size
                    // must match the native allocation.
                    global::Module1.delete(ownedObject, 16ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    // On the finalizer thread the object is handed to the hospice instead of being
                    // destroyed in place.
                    global::DiscardedObjectsHospice* hospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());
                    global::Module1.AddToHospice(hospice, m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    ownedObject = m_pOwnedObject;
                    if (ownedObject != null)
                    {
                        global::Module1.DestructIFCFileReadOptions(ownedObject);
                        global::Module1.delete(ownedObject, 16ul);
                    }
                }
                // Clearing the pointer makes later access throw through getValidObject and makes
                // repeated release a no-op.
                m_pOwnedObject = null;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCFileReadOptions* getValidObject()
        {
            global::IFCFileReadOptions* ownedObject = m_pOwnedObject;
            if (ownedObject == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCToolkitWrapperProxy.cpp", 1935, "Autodesk::Revit::Proxy::DB::IFC::IFCFileReadOptionsProxy::getValidObject"), "Cannot access disposed object of type IFCFileReadOptions.");
            }
            return ownedObject;
        }

        // Returns a native IFCFileReadOptions pointer.
        internal unsafe global::IFCFileReadOptions* getNativeObjectAsIFCFileReadOptions()
        {
            return getValidObject();
        }

        #region IDisposable Members

        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches only differ in the flag passed on; a finalizer-style release never
            // frees the object directly.
            if (disposing) 
            { 
                ReleaseUnmanagedResources(true); 
            } else 
            {
                ReleaseUnmanagedResources(false); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit release the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
