/*
 * Wraps native IFC export objects in disposable managed proxies that either own the native pointer
 * or reach it through a weak link. Callers get the native object through getValidObject, which
 * uses the owned pointer first, falls back to the weak holder, and throws
 * InvalidObjectExceptionProxy when neither yields an object. Dispose(true) frees an owned object
 * at once and then disposes the weak holder. The finalizer path instead hands the object to the
 * discarded-objects hospice or to a delete gated by MayDestroyOnFinalizer. A bridge creator
 * registers itself for the exporter interface, and a native wrapper chains its cleanup to the
 * external-server base wrapper.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.ExternalService;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Proxy that may own a native IFCLevelInfo or only observe it; whenever m_pOwnedObject is
    /// null, IsValidObject and getValidObject fall back to the weak reference.
    /// </summary>
    internal class IFCLevelInfoProxy : IDisposable
    {
        /// <summary>
        /// Built from the pointer in every case, including when the proxy owns it.
        /// </summary>
        protected readonly Autodesk.Revit.IFCLevelInfoWeakRef m_wpRefObject;
        /// <summary>
        /// Non-null only while this proxy owns the native object; ReleaseUnmanagedResources sets it
        /// to null, which is what limits release to one time.
        /// </summary>
        protected unsafe IFCLevelInfo* m_pOwnedObject;

        /// <summary>
        /// With owned true the pointer lands in both fields; with owned false m_pOwnedObject stays
        /// null, so this proxy never frees the object and only tracks it through the weak
        /// reference.
        /// </summary>
        internal unsafe IFCLevelInfoProxy(IFCLevelInfo* @object, bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.IFCLevelInfoWeakRef(@object);
            m_pOwnedObject = owned ? @object : null;
        }

        /// <summary>
        /// Map the dispose and finalize paths onto the two release modes.
        /// </summary>
        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        /// <summary>
        /// Frees the owned native object at most once, because the pointer is cleared afterwards.
        /// When disposing, it is destroyed and deleted at once. On the finalizer path it is handed
        /// to the discarded-objects hospice if one exists, otherwise it is deleted only when
        /// Module1.MayDestroyOnFinalizer() allows it. If neither holds, the pointer is dropped without freeing.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The field is copied into a local so that the null test and the disposing branch work
            // on one value.
            IFCLevelInfo* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    IFCLevelInfo* refObj = owned;
                    // Destruction comes before delete, and the finalizer branch below passes
                    // delete the same constant, so the two calls must stay in step.
                    Module1.DestructIFCLevelInfo(refObj);
                    Module1.delete(refObj, 104UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    DiscardedObjectsHospice* hospice = Module1.HospicePointer(Module1.HospiceInstance());
                    // The field is read again here; nothing between the first read and this one
                    // changes it, so it holds the same pointer.
                    owned = m_pOwnedObject;
                    // After the handoff this proxy no longer frees the object, because the pointer
                    // is cleared below.
                    Module1.AddToHospice(hospice, owned);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    owned = m_pOwnedObject;
                    IFCLevelInfo* toDelete = owned;
                    if (toDelete != null)
                    {
                        Module1.DestructIFCLevelInfo(toDelete);
                        Module1.delete(toDelete, 104UL);
                    }
                }
                // Cleared on every branch, including when neither the hospice nor the gated delete
                // took the object, so a second call finds null and does nothing.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// An owned pointer counts as valid without further checks; otherwise the answer comes from
        /// whether the weak reference still has a live target.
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
                // Keeps the proxy reachable until the check finishes, so the finalizer cannot
                // release the native object partway through.
                GC.KeepAlive(this);
                return valid;
            }
        }

        /// <summary>
        /// Returns a non-null pointer or throws, so callers never need their own null test.
        /// </summary>
        protected unsafe IFCLevelInfo* getValidObject()
        {
            IFCLevelInfo* obj;
            IFCLevelInfo* owned = m_pOwnedObject;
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
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCProxy.cpp", 915, "Autodesk::Revit::Proxy::DB::IFC::IFCLevelInfoProxy::getValidObject"), "Cannot access disposed object of type IFCLevelInfo.");
            }
            GC.KeepAlive(this);
            return obj;
        }

        /// <summary>
        /// Internal accessor for other proxy code; it throws the same way getValidObject does on a
        /// released object.
        /// </summary>
        internal unsafe IFCLevelInfo* getNativeObjectAsIFCLevelInfo() => getValidObject();

        /// <summary>
        /// Only the disposing path disposes the weak reference, and the finally makes that happen
        /// even if the release throws; the finalizer path touches only the owned object.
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
        /// SuppressFinalize follows Dispose(true), so the finalizer-path release does not run later
        /// for an object that has already been released.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Always owns its native object and keeps no weak reference, so after release every access
    /// through getValidObject throws.
    /// </summary>
    internal class IFCConnectedWallDataProxy : IDisposable
    {
        protected unsafe IFCConnectedWallData* m_pOwnedObject;

        /// <summary>
        /// The pointer is stored before the null check; on a null argument the field stays null and
        /// the exception names the parameter object.
        /// </summary>
        internal unsafe IFCConnectedWallDataProxy(IFCConnectedWallData* @object)
        {
            m_pOwnedObject = @object;
            if (@object == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCProxy.cpp", 931, "Autodesk::Revit::Proxy::DB::IFC::IFCConnectedWallDataProxy::IFCConnectedWallDataProxy"), "object");
            }
        }

        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IFCConnectedWallData* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    // Disposing frees the object with a single delete call, and the finalizer
                    // branches below follow the same order of hospice first, then gated delete.
                    Module1.delete(owned, 16UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    Module1.AddToHospice(Module1.HospicePointer(Module1.HospiceInstance()), m_pOwnedObject);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    Module1.delete(m_pOwnedObject, 16UL);
                }
                // Setting the field to null makes later releases and accesses see the object as
                // gone.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Only the owned pointer is consulted, so null means the proxy was released.
        /// </summary>
        protected unsafe IFCConnectedWallData* getValidObject()
        {
            IFCConnectedWallData* obj = m_pOwnedObject;
            if (obj == null)
            {
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCProxy.cpp", 1006, "Autodesk::Revit::Proxy::DB::IFC::IFCConnectedWallDataProxy::getValidObject"), "Cannot access disposed object of type IFCConnectedWallData.");
            }
            return obj;
        }

        internal unsafe IFCConnectedWallData* getNativeObjectAsIFCConnectedWallData() => getValidObject();

        /// <summary>
        /// Both branches only release the owned object, since this class has no weak reference to
        /// dispose.
        /// </summary>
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
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit
{
    // WeakPointerHolder – обёртка для ExporterIFC
    internal class WeakPointerHolder : IDisposable
    {
        /// <summary>
        /// Native weak link to an ExporterIFC; null by default and again after deleteWeakPointer
        /// runs.
        /// </summary>
        private unsafe NativeWeakHandle* m_weakPtr;
        /// <summary>
        /// False both when there is no link and when the link no longer resolves to a target.
        /// </summary>
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

        /// <summary>
        /// Checks the handle, resolves the link target, then checks that target before returning
        /// it; Module1 decides what happens when either check fails.
        /// </summary>
        internal unsafe ExporterIFC* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            ExporterIFC* ptr = (ExporterIFC*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(ptr);
            return ptr;
        }

        private unsafe void OnDispose() => deleteWeakPointer();
        private unsafe void OnFinalize() => deleteWeakPointer();

        /// <summary>
        /// The finally clears the field even if DeleteWeakLink throws, so a later call never
        /// deletes the same link twice.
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
        /// Both paths free the weak link the same way, because the holder owns nothing but the
        /// link.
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

        /// <summary>
        /// SuppressFinalize stops the finalizer path from deleting the link again after an explicit
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Uses the same owned-or-weak scheme as IFCLevelInfoProxy, but its weak holder starts empty
    /// instead of being built from a pointer.
    /// </summary>
    internal class ExporterIFCProxy : IDisposable
    {
        /// <summary>
        /// Created empty with the proxy, so isValid stays false until it holds a link.
        /// </summary>
        protected readonly Autodesk.Revit.WeakPointerHolder m_wpRefObject = new Autodesk.Revit.WeakPointerHolder();
        /// <summary>
        /// Non-null only while this proxy owns the exporter; release sets it to null.
        /// </summary>
        protected unsafe ExporterIFC* m_pOwnedObject;

        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        /// <summary>
        /// Release is used only here for owned exporters. On the finalizer path the object is
        /// deferred to the hospice, or deleted only when Module1.MayDestroyOnFinalizer() allows it.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Snapshot of the owned pointer; a null here means there is nothing to release.
            ExporterIFC* owned = m_pOwnedObject;
            if (owned != null)
            {
                if (disposing)
                {
                    ExporterIFC* refObj = owned;
                    // The exporter is destroyed before delete frees it, and the gated finalizer
                    // branch repeats this pair with the same constant.
                    Module1.DestructExporterIFC(refObj);
                    Module1.delete(refObj, 496UL);
                }
                else if (Module1.HospiceInstance() != null)
                {
                    DiscardedObjectsHospice* hospice = Module1.HospicePointer(Module1.HospiceInstance());
                    // Reads the field again before the handoff; it is unchanged since the snapshot
                    // above.
                    owned = m_pOwnedObject;
                    Module1.AddToHospice(hospice, owned);
                }
                else if (Module1.MayDestroyOnFinalizer())
                {
                    owned = m_pOwnedObject;
                    ExporterIFC* toDelete = owned;
                    if (toDelete != null)
                    {
                        Module1.DestructExporterIFC(toDelete);
                        Module1.delete(toDelete, 496UL);
                    }
                }
                // Cleared even when no branch freed the object, which keeps release to at most one
                // call.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// An owned exporter is always reported valid; a borrowed one is valid only while its weak
        /// link resolves.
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
        /// Prefers the owned pointer; otherwise WeakPointerHolder.getValidPtr resolves the link,
        /// and a null result becomes InvalidObjectExceptionProxy.
        /// </summary>
        protected unsafe ExporterIFC* getValidObject()
        {
            ExporterIFC* obj;
            ExporterIFC* owned = m_pOwnedObject;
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
                throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCProxy.cpp", 1759, "Autodesk::Revit::Proxy::DB::IFC::ExporterIFCProxy::getValidObject"), "Cannot access disposed object of type ExporterIFC.");
            }
            GC.KeepAlive(this);
            return obj;
        }

        internal unsafe ExporterIFC* getNativeObjectAsExporterIFC() => getValidObject();

        /// <summary>
        /// The finally disposes the weak holder even when releasing the owned exporter throws.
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
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Each call to create() builds a new instance, whose constructor registers it in
    /// MapOfBridgeCreators under IExporterIFCBase; the static field keeps the latest instance
    /// reachable.
    /// </summary>
    internal class IExporterIFCBridgeCreator : InterfaceBridgeCreator
    {
        private static IExporterIFCBridgeCreator s_bridgeCreator;
        public static void create() => s_bridgeCreator = new IExporterIFCBridgeCreator();
        private IExporterIFCBridgeCreator()
        {
            MapOfBridgeCreators.@add(typeof(IExporterIFCBase), this);
        }
        static IExporterIFCBridgeCreator() { }
    }

    /// <summary>
    /// Holds no native state of its own: ReleaseUnmanagedResources is empty and disposal forwards
    /// to the external-server base wrapper.
    /// </summary>
    internal class IExporterIFCNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IExporterIFCBase
    {
        private unsafe void OnDispose() => ReleaseUnmanagedResources(true);
        private unsafe void OnFinalize() => ReleaseUnmanagedResources(false);

        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing) { }

        /// <summary>
        /// In both branches the finally runs the base wrapper's cleanup with the same disposing
        /// flag, even if the local release throws.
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
