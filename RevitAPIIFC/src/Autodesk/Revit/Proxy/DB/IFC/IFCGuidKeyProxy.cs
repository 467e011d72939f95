/*
 * Owns a native IFC GUID key, created from a string or from another proxy, and frees it on
 * disposal or through the finalizer path. The proxy has no weak reference, so once the owned
 * pointer is released every getValidObject call throws. The disposing path always destroys and
 * deletes the key at once, while the finalizer path follows the same hospice-or-gated-delete order
 * as the other proxies.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.ExternalService;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCGuidKeyProxy : IDisposable
    {
        protected unsafe IFCGuidKey* m_pOwnedObject;

        /// <summary>
        /// The proxy owns the pointer that NewIFCGuidKey returns, and KeepAlive holds the proxy
        /// reachable until the constructor finishes.
        /// </summary>
        internal unsafe IFCGuidKeyProxy(string ifcGuid)
        {
            m_pOwnedObject = Module1.NewIFCGuidKey(ifcGuid);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Builds the key from the whole other proxy rather than its native pointer, and owns the
        /// result.
        /// </summary>
        internal unsafe IFCGuidKeyProxy(IFCGuidKeyProxy other)
        {
            m_pOwnedObject = Module1.NewIFCGuidKey(other);
            GC.KeepAlive(this);
        }

        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        /// <summary>
        /// Destroy and delete the 8-byte key when disposing. On the finalizer path it is deferred
        /// to the hospice, or deleted only when MayDestroyOnFinalizer() allows it. The pointer is cleared afterwards
        /// so release happens at most once.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IFCGuidKey* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    IFCGuidKey* refObj = owned;
                    Module1.DestructIFCGuidKey(refObj);
                    Module1.delete(refObj, 8UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    DiscardedObjectsHospice* hospice = Module1.HospicePointer(Module1.HospiceInstance());
                    owned = m_pOwnedObject;
                    // The hospice takes the key, and the field is cleared below so this proxy
                    // never frees it.
                    Module1.AddToHospice(hospice, owned);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    owned = m_pOwnedObject;
                    IFCGuidKey* toDelete = owned;
                    if (toDelete != null)
                    {
                        Module1.DestructIFCGuidKey(toDelete);
                        Module1.delete(toDelete, 8UL);
                    }
                }
                // Cleared on every branch, so a repeat release does nothing.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Only the owned pointer is checked; null means the key was released, and it throws.
        /// </summary>
        protected unsafe IFCGuidKey* getValidObject()
        {
            IFCGuidKey* obj = m_pOwnedObject;
            if (obj == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIIFCGuidKeyProxy.cpp", 120, "Autodesk::Revit::Proxy::DB::IFC::IFCGuidKeyProxy::getValidObject"), "Cannot access disposed object of type IFCGuidKey.");
            }
            return obj;
        }

        internal unsafe IFCGuidKey* getNativeObjectAsIFCGuidKey() => getValidObject();

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseUnmanagedResources(true);
            }
            else
            {
                ReleaseUnmanagedResources(false);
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
