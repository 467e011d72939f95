using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Owns one native IFCRange, a plain 16-byte value; release frees it directly with no separate
    /// destructor call.
    /// </summary>
    internal class IFCRangeProxy : IDisposable
    {
        protected unsafe global::IFCRange* m_pOwnedObject;

        /// <summary>
        /// The pointer is stored before the null check, so a null argument throws without leaving
        /// anything to free.
        /// </summary>
        internal unsafe IFCRangeProxy(global::IFCRange* @object)
        {
            m_pOwnedObject = @object;
            if (@object == null) 
            { 
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 163, "Autodesk::Revit::Proxy::DB::IFC::IFCRangeProxy::IFCRangeProxy"), "object"); 
            }
        }

        internal unsafe IFCRangeProxy(IFCRangeProxy from)
        {
            // Creates an independent native copy of the source range, and this wrapper owns that
            // copy.
            m_pOwnedObject = global::Module1.NewIFCRange(from);
            GC.KeepAlive(this);
        }

        internal unsafe IFCRangeProxy(double start, double end)
        {
            // Builds a native range from the given start and end values.
            m_pOwnedObject = global::Module1.NewIFCRange(start, end);
            GC.KeepAlive(this);
        }

        internal unsafe IFCRangeProxy()
        {
            m_pOwnedObject = global::Module1.NewIFCRange();
            // Keeps the wrapper reachable until the new pointer is stored.
            GC.KeepAlive(this);
        }

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCRangeProxy()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// An explicit dispose frees the 16 bytes at once. A finalizer hands the range to the
        /// hospice when one exists, and otherwise frees it only if MayDestroyOnFinalizer() allows. The pointer is
        /// cleared afterwards in every case.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCRange* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    global::Module1.delete(ownedObject, 16ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    global::Module1.AddToHospice(global::Module1.HospicePointer(global::Module1.HospiceInstance()), m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    global::Module1.delete(m_pOwnedObject, 16ul);
                }
                m_pOwnedObject = null;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCRange* getValidObject()
        {
            global::IFCRange* ownedObject = m_pOwnedObject;
            // A released range throws here instead of exposing freed memory.
            if (ownedObject == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 326, "Autodesk::Revit::Proxy::DB::IFC::IFCRangeProxy::getValidObject"), "Cannot access disposed object of type IFCRange.");
            }
            return ownedObject;
        }

        // Returns a native IFCRange pointer.
        internal unsafe global::IFCRange* getNativeObjectAsIFCRange()
        {
            return getValidObject();
        }

        #region IDisposable Members

        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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
            // Everything has already been freed, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
