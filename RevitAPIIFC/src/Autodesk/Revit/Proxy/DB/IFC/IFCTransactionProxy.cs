/*
 * Managed proxy that owns a native IFCTransaction outright, with no weak handle. One constructor
 * adopts an existing pointer and rejects null; the other asks Module1.NewIFCTransaction for a new
 * one from an IFCFileProxy. The owned pointer is the only state: getValidObject returns it or
 * throws, and ReleaseUnmanagedResources destroys it or hands it off, then nulls it.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCTransactionProxy : IDisposable
    {
        /// <summary>
        /// The single source of truth for this proxy; null means the transaction was released or
        /// never existed.
        /// </summary>
        protected unsafe global::IFCTransaction* m_pOwnedObject;

        internal unsafe IFCTransactionProxy(global::IFCTransaction* @object)
        {
            // Stored before the null check; when null is passed, the constructor throws with the
            // field still null, so the finalizer does nothing.
            m_pOwnedObject = @object;
            if (@object == null) 
            { 
                // The exception names the parameter "object".
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCToolkitWrapperProxy.cpp", 2259, "Autodesk::Revit::Proxy::DB::IFC::IFCTransactionProxy::IFCTransactionProxy"), "object"); 
            }
        }

        internal unsafe IFCTransactionProxy(IFCFileProxy @file)
        {
            // The file proxy is passed as is to NewIFCTransaction, which is responsible for
            // reading its native owner.
            m_pOwnedObject = global::Module1.NewIFCTransaction(@file);
            // Keeps the new proxy alive until the native pointer is stored, so the finalizer
            // cannot run on it before then.
            GC.KeepAlive(this);
        }

        // Release the native object.
        // Should not reference other objects since this may be called from the finalizer thread.
        ~IFCTransactionProxy()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// An explicit dispose destroys the transaction and frees its 16 bytes. A finalizer defers
        /// to the hospice when one exists, and otherwise destroys it only if MayDestroyOnFinalizer() allows. The
        /// pointer is then cleared, so repeated calls are harmless.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            global::IFCTransaction* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    global::Module1.DestructIFCTransaction(ownedObject);
                    global::Module1.delete(ownedObject, 16ul);
                }
                else if (global::Module1.HospiceInstance() != null)
                {
                    global::DiscardedObjectsHospice* hospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());
                    // The hospice receives the same pointer read at the start; the field is
                    // cleared below either way.
                    global::Module1.AddToHospice(hospice, m_pOwnedObject);
                }
                else if (global::Module1.MayDestroyOnFinalizer())
                {
                    // The field is read again before the inline destroy, and this branch is
                    // entered only when MayDestroyOnFinalizer returned true.
                    ownedObject = m_pOwnedObject;
                    if (ownedObject != null)
                    {
                        global::Module1.DestructIFCTransaction(ownedObject);
                        global::Module1.delete(ownedObject, 16ul);
                    }
                }
                m_pOwnedObject = null;
            }
        }

        // Returns the valid native object pointer, throws InvalidObjectException if disposed.
        protected unsafe global::IFCTransaction* getValidObject()
        {
            global::IFCTransaction* ownedObject = m_pOwnedObject;
            // Null here means Dispose or the finalizer has already released the transaction, or
            // the constructor threw.
            if (ownedObject == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCToolkitWrapperProxy.cpp", 2346, "Autodesk::Revit::Proxy::DB::IFC::IFCTransactionProxy::getValidObject"), "Cannot access disposed object of type IFCTransaction.");
            }
            // Unlike the weak-handle proxies, there is no fallback path, so null is always an
            // error.
            return ownedObject;
        }

        // Returns a native IFCTransaction pointer.
        internal unsafe global::IFCTransaction* getNativeObjectAsIFCTransaction()
        {
            return getValidObject();
        }

        #region IDisposable Members

        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) 
            { 
                // Nothing else needs releasing, so both Dispose branches only differ in the flag
                // they pass.
                ReleaseUnmanagedResources(true); 
            } else 
            {
                ReleaseUnmanagedResources(false); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Skips the finalizer after an explicit dispose; it would otherwise find a null field
            // and return.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
