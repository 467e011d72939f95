/*
 * Wraps native IFC export objects in disposable managed objects that hand out their native
 * pointers and decide when to free them. Two shapes appear: proxies that own one native pointer
 * and free it on release, and proxies that pair an optional owned pointer with a WeakRef object
 * holding a native ProxyLink to the same target. Native access goes through getNativeObjectAs…,
 * which calls getValidObject and throws InvalidObjectExceptionProxy once nothing usable is held.
 * Dispose calls Dispose(true), which reaches ReleaseUnmanagedResources. When the disposing flag is
 * false, that method consults the shared hospice from Module1.HospiceInstance() and the
 * MayDestroyOnFinalizer() setting instead of destroying on the calling thread.
 */
using System;

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Owns one native IFCFamilyInstanceExtrusionExportResults through m_pOwnedObject. The pointer
    /// is non-null from construction until the first release and null afterwards, and
    /// getValidObject checks exactly that state.
    /// </summary>
    internal class IFCFamilyInstanceExtrusionExportResultsProxy: IDisposable
    {
      /// <summary>
      /// Protected so derived wrappers can read it. In the shown code it is written only by the
      /// constructor and by the final reset in ReleaseUnmanagedResources.
      /// </summary>
      protected unsafe IFCFamilyInstanceExtrusionExportResults* m_pOwnedObject;

      internal unsafe IFCFamilyInstanceExtrusionExportResultsProxy(IFCFamilyInstanceExtrusionExportResults* @object)
      {
        // The field is assigned before the null test, so a null argument leaves it null while the
        // constructor throws, and no usable wrapper reaches the caller.
        m_pOwnedObject = @object;
        if(@object == null)
        {
          throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 802, "Autodesk::Revit::Proxy::DB::IFC::IFCFamilyInstanceExtrusionExportResultsProxy::IFCFamilyInstanceExtrusionExportResultsProxy"), "object");
        }
      }

      /// <summary>
      /// Frees the owned native object at most once: the early return on null and the reset at the
      /// end make later calls do nothing. With disposing true the object is destroyed on the
      /// calling thread. During finalization it goes to the hospice when HospiceInstance() is non-null, is
      /// destroyed directly only when MayDestroyOnFinalizer() is true, and is otherwise left alone while the field is
      /// still cleared.
      /// </summary>
      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        // Reading the field once into a local means the null test and the disposing branch act on
        // the same pointer value.
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          IFCFamilyInstanceExtrusionExportResults* pObj = obj;
          // The destruct call gets the pointer before delete receives it. The disposing branch and
          // the MayDestroyOnFinalizer branch use the same pair in the same order.
          global::Module1.DestructIFCFamilyInstanceExtrusionExportResults(pObj);
          global::Module1.delete(pObj, 56ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           // On the finalizer thread the object is queued on the hospice through AddToHospice instead of
           // being destroyed, so DestructIFCFamilyInstanceExtrusionExportResults and delete do not run here.
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           // The field is read again although obj already holds it. Nothing writes the field in
           // between, so the hospice receives the pointer that was owned on entry.
           obj = m_pOwnedObject;
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           // Reached only when HospiceInstance() is null and MayDestroyOnFinalizer() is true; this repeats the disposing path,
           // including the size 56.
           obj = m_pOwnedObject;
           IFCFamilyInstanceExtrusionExportResults* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructIFCFamilyInstanceExtrusionExportResults(pOwnedObj);
             global::Module1.delete(pOwnedObj, 56ul);
           }
        }
        // Cleared on every path past the null check, including when neither HospiceInstance() nor MayDestroyOnFinalizer()
        // allowed a release, so getValidObject treats the wrapper as disposed from here on.
        m_pOwnedObject = null;
      }
      
      /// <summary>
      /// Native access is checked here, so once ReleaseUnmanagedResources has cleared the field a
      /// caller gets InvalidObjectExceptionProxy instead of a released pointer.
      /// </summary>
      protected unsafe IFCFamilyInstanceExtrusionExportResults* getValidObject()
      {
        var pOwnedObject = m_pOwnedObject;
        if (pOwnedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 913, "Autodesk::Revit::Proxy::DB::IFC::IFCFamilyInstanceExtrusionExportResultsProxy::getValidObject"), "Cannot access disposed object of type IFCFamilyInstanceExtrusionExportResults.");
        return pOwnedObject;
      }
      
      /// <summary>
      /// Internal accessor for code outside the class hierarchy. It adds nothing to getValidObject,
      /// so it throws in the same cases.
      /// </summary>
      internal unsafe IFCFamilyInstanceExtrusionExportResults* getNativeObjectAsIFCFamilyInstanceExtrusionExportResults()
      {
      return getValidObject();
      }
      
      /// <summary>
      /// Both branches make the same call with the flag unchanged, so every difference between the
      /// two kinds of release is decided inside ReleaseUnmanagedResources.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          ReleaseUnmanagedResources(disposing);
        }
        else
        {
          ReleaseUnmanagedResources(disposing);
        }
      }
      
      /// <summary>
      /// Dispose(true) frees the native object on the calling thread. SuppressFinalize then tells
      /// the garbage collector not to finalize this instance, and KeepAlive holds the instance
      /// reachable until those calls have returned.
      /// </summary>
      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// Same ownership scheme for IFCLegacyStairOrRamp, released through DestructIFCLegacyStairOrRamp, the hospice call AddToHospice
    /// and the size 80.
    /// </summary>
    internal class IFCLegacyStairOrRampProxy: IDisposable
    {
      protected unsafe IFCLegacyStairOrRamp* m_pOwnedObject;

      internal unsafe IFCLegacyStairOrRampProxy(IFCLegacyStairOrRamp* @object)
      {
        // A null pointer is rejected with ArgumentNullExceptionProxy naming the parameter object,
        // matching the other owning constructors here.
        m_pOwnedObject = @object;
        if(@object == null)
        {
          throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 929, "Autodesk::Revit::Proxy::DB::IFC::IFCLegacyStairOrRampProxy::IFCLegacyStairOrRampProxy"), "object");
        }
      }

      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        // Example: a second Dispose finds the field already null and returns here, so
        // DestructIFCLegacyStairOrRamp and delete run at most once per wrapper.
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          IFCLegacyStairOrRamp* pObj = obj;
          global::Module1.DestructIFCLegacyStairOrRamp(pObj);
          // The value 80 is passed with the pointer on both destroy paths of this class. Each
          // owning class passes its own fixed value in the same position.
          global::Module1.delete(pObj, 80ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           obj = m_pOwnedObject;
           // On this branch the native object is handed to the hospice and not destroyed here, yet
           // the field is still cleared below, so this wrapper no longer reaches it.
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           obj = m_pOwnedObject;
           IFCLegacyStairOrRamp* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructIFCLegacyStairOrRamp(pOwnedObj);
             global::Module1.delete(pOwnedObj, 80ul);
           }
        }
        m_pOwnedObject = null;
      }
      
      protected unsafe IFCLegacyStairOrRamp* getValidObject()
      {
        var pOwnedObject = m_pOwnedObject;
        // The message names the native type IFCLegacyStairOrRamp, which here matches the wrapper's
        // own name apart from the Proxy suffix.
        if (pOwnedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 1148, "Autodesk::Revit::Proxy::DB::IFC::IFCLegacyStairOrRampProxy::getValidObject"), "Cannot access disposed object of type IFCLegacyStairOrRamp.");
        return pOwnedObject;
      }
      
      internal unsafe IFCLegacyStairOrRamp* getNativeObjectAsIFCLegacyStairOrRamp()
      {
      return getValidObject();
      }
      
      /// <summary>
      /// Same pass-through as in the other owning wrappers: the disposing flag selects the branch
      /// inside ReleaseUnmanagedResources and nothing else.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          ReleaseUnmanagedResources(disposing);
        }
        else
        {
          ReleaseUnmanagedResources(disposing);
        }
      }
      
      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
        // KeepAlive comes last so this instance cannot be collected while Dispose(true) and
        // SuppressFinalize are still using it.
        GC.KeepAlive(this);
      }
    }
}

namespace Autodesk.Revit
{
    /// <summary>
    /// Holds a native weak pointer to a HostObjectSubcomponentInfo; disposing deletes that weak
    /// pointer through DeleteWeakLink.
    /// </summary>
    internal class HostObjectSubcomponentInfoWeakRef: IDisposable
    {
      /// <summary>
      /// Holds the 8-byte native link allocated in the constructor. Null means the link has been
      /// deleted through deleteWeakPointer.
      /// </summary>
      private unsafe WeakHostObjectSubcomponentInfoPtr* m_weakPtr;
      /// <summary>
      /// Example: after Dispose the field is null and this returns false without calling
      /// GetProxyLinkTarget. Before that it returns true only while the link's target is non-null.
      /// </summary>
      internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

      internal unsafe HostObjectSubcomponentInfoWeakRef(global::HostObjectSubcomponentInfo* pObject)
      {
        // The link gets its own 8-byte block from Module1.@new. The target is not copied, only
        // referred to.
        m_weakPtr = (WeakHostObjectSubcomponentInfoPtr*)Module1.@new(8ul);
        // The target is cast to ReferenceableClass and passed through AsReferenceable, and the
        // link is constructed in place from that result.
        Module1.ConstructProxyLink((ProxyLink*)m_weakPtr, Module1.AsReferenceable((ReferenceableClass*)pObject));
      }

      /// <summary>
      /// The finally clears the field even if DeleteWeakLink throws, so a second call can never pass the same
      /// weak pointer to DeleteWeakLink again.
      /// </summary>
      private unsafe void deleteWeakPointer()
      {
        try
        {
          var weakPtr = m_weakPtr;
          if (weakPtr != null)
            Module1.DeleteWeakLink(weakPtr, 1u);
        }
        finally
        {
          m_weakPtr = null;
        }
      }
      
      /// <summary>
      /// The weak pointer goes through validateManagedInstance before GetProxyLinkTarget reads it, and the
      /// resolved object goes through validateNativeInstance before it is returned. KeepAlive keeps
      /// this wrapper from being collected while m_weakPtr is still in use.
      /// </summary>
      internal unsafe global::HostObjectSubcomponentInfo* getValidPtr()
      {
        Module1.validateManagedInstance(m_weakPtr);
        global::HostObjectSubcomponentInfo* ownedPointer = (global::HostObjectSubcomponentInfo*) Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
        Module1.validateNativeInstance(ownedPointer);
        GC.KeepAlive(this);
        return ownedPointer;
      }
      
      /// <summary>
      /// This wrapper owns only the link itself, so unlike the proxies it has no hospice branch and
      /// deletes the link for either flag.
      /// </summary>
      protected virtual void Dispose(bool disposing)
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
        GC.SuppressFinalize(this);
        // As in the proxies, KeepAlive keeps the instance reachable until disposal and
        // SuppressFinalize have finished.
        GC.KeepAlive(this);
      }
    }
}

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Pairs an optional owning pointer with a weak reference to the same native object.
    /// m_pOwnedObject is set only when the caller passes owned true, while m_wpRefObject is always
    /// created so a non-owning wrapper can test whether its link still has a target.
    /// </summary>
    internal class HostObjectSubcomponentInfoProxy: IDisposable
    {
      /// <summary>
      /// Assigned once in the constructor; Dispose(bool) disposes it only when disposing is true.
      /// </summary>
      protected readonly Autodesk.Revit.HostObjectSubcomponentInfoWeakRef m_wpRefObject;
      /// <summary>
      /// Non-null only for an owned object that has not been released yet. For a non-owning wrapper
      /// it is null from the start.
      /// </summary>
      protected unsafe global::HostObjectSubcomponentInfo* m_pOwnedObject;

      internal unsafe HostObjectSubcomponentInfoProxy(global::HostObjectSubcomponentInfo* @object, bool owned)
      {
        // The weak reference is built even when owned is true, so getValidObject and IsValidObject
        // can fall back to the link whenever m_pOwnedObject is null. This constructor does not
        // check the pointer for null.
        m_wpRefObject = new Autodesk.Revit.HostObjectSubcomponentInfoWeakRef(@object);
        m_pOwnedObject = owned ? @object : null;
      }

      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          global::HostObjectSubcomponentInfo* pObj = obj;
          global::Module1.DestructHostObjectSubcomponentInfo(pObj);
          // Here the value passed with the pointer is 264, the same on the disposing path and the
          // MayDestroyOnFinalizer path.
          global::Module1.delete(pObj, 264ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           obj = m_pOwnedObject;
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           obj = m_pOwnedObject;
           global::HostObjectSubcomponentInfo* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructHostObjectSubcomponentInfo(pOwnedObj);
             global::Module1.delete(pOwnedObj, 264ul);
           }
        }
        m_pOwnedObject = null;
      }
      
      public unsafe bool IsValidObject
      {
          get
          {
            bool flag;
            var obj = m_pOwnedObject;
          // Example: an owned wrapper that has not been released returns true without touching the
          // link. A non-owning wrapper returns what isValid reports, which is false once the weak
          // reference has been disposed, because its m_weakPtr is then null.
          flag = obj != null ? true : m_wpRefObject.isValid();
            // Keeps this wrapper, and with it m_wpRefObject, reachable until the check has read
            // both fields.
            GC.KeepAlive(this);
            return flag;
          }
      }

      protected unsafe global::HostObjectSubcomponentInfo* getValidObject()
      {
        global::HostObjectSubcomponentInfo* ownedObject;
        global::HostObjectSubcomponentInfo* pOwnedObject = m_pOwnedObject;
        // The owned pointer takes precedence when present. Only a non-owning or already released
        // wrapper asks the weak reference, whose getValidPtr runs its own validation calls before
        // returning.
        if (pOwnedObject != null)
          ownedObject = pOwnedObject;
        else
          ownedObject = m_wpRefObject.getValidPtr();

        // This can be null only on the weak path, since the owned branch is taken only for a
        // non-null pointer.
        if (ownedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 1302, "Autodesk::Revit::Proxy::DB::IFC::HostObjectSubcomponentInfoProxy::getValidObject"), "Cannot access disposed object of type HostObjectSubcomponentInfo.");
        GC.KeepAlive(this);
        return ownedObject;
      }
      
      internal unsafe global::HostObjectSubcomponentInfo* getNativeObjectAsHostObjectSubcomponentInfo()
      {
      return getValidObject();
      }
      
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          try
          {
            // Releasing the owned object comes first; the finally deletes the weak link afterwards
            // even if that release throws.
            ReleaseUnmanagedResources(disposing);
          }
          finally
          {
            m_wpRefObject.Dispose();
          }
        }
        else
        {
          // With false only the owned object is handled; m_wpRefObject is not disposed by this
          // call.
          ReleaseUnmanagedResources(disposing);
        }
      }
      
      /// <summary>
      /// Once this returns normally, IsValidObject is false, because both m_pOwnedObject and the
      /// weak reference's m_weakPtr have been set to null.
      /// </summary>
      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }
    }
}

namespace Autodesk.Revit
{
    /// <summary>
    /// Same weak-pointer scheme for RoofComponents, deleted through DeleteWeakLink.
    /// </summary>
    internal class RoofComponentsWeakRef: IDisposable
    {
      private unsafe WeakRoofComponentsPtr* m_weakPtr;
      internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

      internal unsafe RoofComponentsWeakRef(global::RoofComponents* pObject)
      {
        // Same 8-byte link allocation as the other weak references. The size passed does not
        // change with the target type.
        m_weakPtr = (WeakRoofComponentsPtr*)Module1.@new(8ul);
        Module1.ConstructProxyLink((ProxyLink*)m_weakPtr, Module1.AsReferenceable((ReferenceableClass*)pObject));
      }

      private unsafe void deleteWeakPointer()
      {
        try
        {
          var weakPtr = m_weakPtr;
          if (weakPtr != null)
            Module1.DeleteWeakLink(weakPtr, 1u);
        }
        finally
        {
          m_weakPtr = null;
        }
      }
      
      /// <summary>
      /// RoofComponentsProxy.getValidObject calls this when its owned pointer is null, so a
      /// non-owning proxy's native access depends entirely on these validation calls.
      /// </summary>
      internal unsafe global::RoofComponents* getValidPtr()
      {
        Module1.validateManagedInstance(m_weakPtr);
        global::RoofComponents* ownedPointer = (global::RoofComponents*) Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
        Module1.validateNativeInstance(ownedPointer);
        GC.KeepAlive(this);
        return ownedPointer;
      }
      
      /// <summary>
      /// Deletes the link for either flag; there is no native RoofComponents object to destroy from
      /// here.
      /// </summary>
      protected virtual void Dispose(bool disposing)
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
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }
    }
}

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Same owned-or-weak scheme for RoofComponents, released through DestructRoofComponents, AddToHospice and the size 64.
    /// </summary>
    internal class RoofComponentsProxy: IDisposable
    {
      protected readonly Autodesk.Revit.RoofComponentsWeakRef m_wpRefObject;
      protected unsafe global::RoofComponents* m_pOwnedObject;

      internal unsafe RoofComponentsProxy(global::RoofComponents* @object, bool owned)
      {
        // Example: with owned false, m_pOwnedObject stays null, so ReleaseUnmanagedResources
        // returns at its first check and DestructRoofComponents never runs for this wrapper; the
        // object is only referred to through the link.
        m_wpRefObject = new Autodesk.Revit.RoofComponentsWeakRef(@object);
        m_pOwnedObject = owned ? @object : null;
      }

      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          global::RoofComponents* pObj = obj;
          global::Module1.DestructRoofComponents(pObj);
          // Here the value passed with the pointer is 64 on both destroy paths.
          global::Module1.delete(pObj, 64ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           obj = m_pOwnedObject;
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           obj = m_pOwnedObject;
           global::RoofComponents* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructRoofComponents(pOwnedObj);
             global::Module1.delete(pOwnedObj, 64ul);
           }
        }
        // After this, getValidObject no longer uses the owned pointer and turns to the weak
        // reference for as long as it has not been disposed.
        m_pOwnedObject = null;
      }
      
      public unsafe bool IsValidObject
      {
          get
          {
            bool flag;
            var obj = m_pOwnedObject;
          // An owned pointer counts as valid without consulting the link; otherwise the answer
          // comes from RoofComponentsWeakRef.isValid.
          flag = obj != null ? true : m_wpRefObject.isValid();
            GC.KeepAlive(this);
            return flag;
          }
      }

      protected unsafe global::RoofComponents* getValidObject()
      {
        global::RoofComponents* ownedObject;
        global::RoofComponents* pOwnedObject = m_pOwnedObject;
        if (pOwnedObject != null)
          ownedObject = pOwnedObject;
        else
          ownedObject = m_wpRefObject.getValidPtr();

        // Reached with null only through the weak branch, after getValidPtr has returned a null
        // target.
        if (ownedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 1474, "Autodesk::Revit::Proxy::DB::IFC::RoofComponentsProxy::getValidObject"), "Cannot access disposed object of type RoofComponents.");
        GC.KeepAlive(this);
        return ownedObject;
      }
      
      internal unsafe global::RoofComponents* getNativeObjectAsRoofComponents()
      {
      return getValidObject();
      }
      
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          try
          {
            // Owned object first, then the link in the finally, so a throwing release still leaves
            // m_wpRefObject disposed.
            ReleaseUnmanagedResources(disposing);
          }
          finally
          {
            m_wpRefObject.Dispose();
          }
        }
        else
        {
          ReleaseUnmanagedResources(disposing);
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

namespace Autodesk.Revit
{
    /// <summary>
    /// Same weak-pointer scheme for IFCOpeningData, deleted through DeleteWeakLink.
    /// </summary>
    internal class IFCOpeningDataWeakRef: IDisposable
    {
      private unsafe WeakIFCOpeningDataPtr* m_weakPtr;
      internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

      internal unsafe IFCOpeningDataWeakRef(global::IFCOpeningData* pObject)
      {
        // Same 8-byte link as the other weak references, built from the IFCOpeningData pointer's
        // referenceable view in the next line.
        m_weakPtr = (WeakIFCOpeningDataPtr*)Module1.@new(8ul);
        Module1.ConstructProxyLink((ProxyLink*)m_weakPtr, Module1.AsReferenceable((ReferenceableClass*)pObject));
      }

      private unsafe void deleteWeakPointer()
      {
        try
        {
          var weakPtr = m_weakPtr;
          if (weakPtr != null)
            Module1.DeleteWeakLink(weakPtr, 1u);
        }
        finally
        {
          m_weakPtr = null;
        }
      }
      
      internal unsafe global::IFCOpeningData* getValidPtr()
      {
        // The link pointer is validated before it is dereferenced, and the resolved target after,
        // so neither step sees an unchecked pointer.
        Module1.validateManagedInstance(m_weakPtr);
        global::IFCOpeningData* ownedPointer = (global::IFCOpeningData*) Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
        Module1.validateNativeInstance(ownedPointer);
        GC.KeepAlive(this);
        return ownedPointer;
      }
      
      protected virtual void Dispose(bool disposing)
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
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }
    }
}

namespace Autodesk.Revit.Proxy.DB.IFC
{
    /// <summary>
    /// Same owned-or-weak scheme for IFCOpeningData, released through DestructIFCOpeningData, AddToHospice and the size 48.
    /// </summary>
    internal class IFCOpeningDataProxy: IDisposable
    {
      protected readonly Autodesk.Revit.IFCOpeningDataWeakRef m_wpRefObject;
      protected unsafe global::IFCOpeningData* m_pOwnedObject;

      internal unsafe IFCOpeningDataProxy(global::IFCOpeningData* @object, bool owned)
      {
        // Example: with owned true both fields refer to the same object, and Dispose() destroys it
        // through DestructIFCOpeningData and then deletes the link, in that order.
        m_wpRefObject = new Autodesk.Revit.IFCOpeningDataWeakRef(@object);
        m_pOwnedObject = owned ? @object : null;
      }

      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          global::IFCOpeningData* pObj = obj;
          global::Module1.DestructIFCOpeningData(pObj);
          // Here the value passed with the pointer is 48, shared by this branch and the
          // MayDestroyOnFinalizer branch.
          global::Module1.delete(pObj, 48ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           obj = m_pOwnedObject;
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           obj = m_pOwnedObject;
           global::IFCOpeningData* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructIFCOpeningData(pOwnedObj);
             global::Module1.delete(pOwnedObj, 48ul);
           }
        }
        m_pOwnedObject = null;
      }
      
      public unsafe bool IsValidObject
      {
          get
          {
            bool flag;
            var obj = m_pOwnedObject;
          // For a non-owning wrapper this depends only on the link; for an owned one that has not
          // been released it is true even if the link would report no target.
          flag = obj != null ? true : m_wpRefObject.isValid();
            GC.KeepAlive(this);
            return flag;
          }
      }

      protected unsafe global::IFCOpeningData* getValidObject()
      {
        global::IFCOpeningData* ownedObject;
        global::IFCOpeningData* pOwnedObject = m_pOwnedObject;
        if (pOwnedObject != null)
          ownedObject = pOwnedObject;
        else
          ownedObject = m_wpRefObject.getValidPtr();

        if (ownedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 1610, "Autodesk::Revit::Proxy::DB::IFC::IFCOpeningDataProxy::getValidObject"), "Cannot access disposed object of type IFCOpeningData.");
        GC.KeepAlive(this);
        return ownedObject;
      }
      
      internal unsafe global::IFCOpeningData* getNativeObjectAsIFCOpeningData()
      {
      return getValidObject();
      }
      
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          try
          {
            ReleaseUnmanagedResources(disposing);
          }
          finally
          {
            // Runs even when ReleaseUnmanagedResources throws, so the link is always deleted on
            // the disposing path.
            m_wpRefObject.Dispose();
          }
        }
        else
        {
          ReleaseUnmanagedResources(disposing);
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
    /// Owns one native IFCAPIGeometryInfo, released through DestructIFCAPIGeometryInfo, AddToHospice and the size 96.
    /// </summary>
    internal class IFCGeometryInfoProxy: IDisposable
    {
      /// <summary>
      /// The wrapper is named IFCGeometryInfoProxy but holds an IFCAPIGeometryInfo, and its
      /// exception messages and accessor use that native name.
      /// </summary>
      protected unsafe IFCAPIGeometryInfo* m_pOwnedObject;

      internal unsafe IFCGeometryInfoProxy(IFCAPIGeometryInfo* @object)
      {
        // Assigned before the null test; a null pointer makes the constructor throw
        // ArgumentNullExceptionProxy.
        m_pOwnedObject = @object;
        if(@object == null)
        {
          throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 2786, "Autodesk::Revit::Proxy::DB::IFC::IFCGeometryInfoProxy::IFCGeometryInfoProxy"), "object");
        }
      }

      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          IFCAPIGeometryInfo* pObj = obj;
          global::Module1.DestructIFCAPIGeometryInfo(pObj);
          // Here the value passed with the pointer is 96 on both destroy paths.
          global::Module1.delete(pObj, 96ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           obj = m_pOwnedObject;
           // The pointer goes to the hospice unchanged, and the field is cleared right after, so a
           // later getValidObject throws even though the native object has not been destroyed
           // here.
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           obj = m_pOwnedObject;
           IFCAPIGeometryInfo* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructIFCAPIGeometryInfo(pOwnedObj);
             global::Module1.delete(pOwnedObj, 96ul);
           }
        }
        m_pOwnedObject = null;
      }
      
      protected unsafe IFCAPIGeometryInfo* getValidObject()
      {
        var pOwnedObject = m_pOwnedObject;
        if (pOwnedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCAPIProxy.cpp", 2994, "Autodesk::Revit::Proxy::DB::IFC::IFCGeometryInfoProxy::getValidObject"), "Cannot access disposed object of type IFCAPIGeometryInfo.");
        return pOwnedObject;
      }
      
      internal unsafe IFCAPIGeometryInfo* getNativeObjectAsIFCAPIGeometryInfo()
      {
      // Throws InvalidObjectExceptionProxy once the wrapper has been released by either path.
      return getValidObject();
      }
      
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          ReleaseUnmanagedResources(disposing);
        }
        else
        {
          // As in the other owning wrappers, the flag is only passed through.
          ReleaseUnmanagedResources(disposing);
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
    /// Owns one native IFCExportBodyParams, released through DestructIFCExportBodyParams, AddToHospice and the size 168; its
    /// exception messages name that native type, not the wrapper.
    /// </summary>
    internal class IFCExtrusionCreationDataProxy: IDisposable
    {
      protected unsafe IFCExportBodyParams* m_pOwnedObject;

      internal unsafe IFCExtrusionCreationDataProxy(IFCExportBodyParams* @object)
      {
        // The field is set before the null check, so on a null argument the thrown exception
        // leaves the field null.
        m_pOwnedObject = @object;
        if(@object == null)
        {
          throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCProxy.cpp", 46, "Autodesk::Revit::Proxy::DB::IFC::IFCExtrusionCreationDataProxy::IFCExtrusionCreationDataProxy"), "object");
        }
      }

      /// <summary>
      /// Allocates its own native object through NewIFCExportBodyParams and owns it. Unlike the pointer constructor, a
      /// null result is not rejected, and the wrapper then acts as already disposed.
      /// </summary>
      internal unsafe IFCExtrusionCreationDataProxy()
      {
        m_pOwnedObject = global::Module1.NewIFCExportBodyParams();
        // Keeps the new wrapper reachable until the field has been assigned.
        GC.KeepAlive(this);
      }

      internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
      {
        var obj = m_pOwnedObject;
        if(obj == null)
          return;
        if(disposing)
        {
          IFCExportBodyParams* pObj = obj;
          global::Module1.DestructIFCExportBodyParams(pObj);
          // Here the value passed with the pointer is 168, shared with the MayDestroyOnFinalizer
          // branch.
          global::Module1.delete(pObj, 168ul);
        }
        else if (global::Module1.HospiceInstance() != null)
        {
           DiscardedObjectsHospice* pHospice = global::Module1.HospicePointer(global::Module1.HospiceInstance());

           obj = m_pOwnedObject;
           // On this path DestructIFCExportBodyParams does not run here; the object is handed to
           // the hospice from HospicePointer.
           global::Module1.AddToHospice(pHospice, obj);
        }
        else if (global::Module1.MayDestroyOnFinalizer())
        {
           obj = m_pOwnedObject;
           IFCExportBodyParams* pOwnedObj = obj;
           if(pOwnedObj != null)
           {
             global::Module1.DestructIFCExportBodyParams(pOwnedObj);
             global::Module1.delete(pOwnedObj, 168ul);
           }
        }
        // Cleared on every path past the first check, including the hospice path, so this wrapper
        // gives up the pointer either way.
        m_pOwnedObject = null;
      }
      
      protected unsafe IFCExportBodyParams* getValidObject()
      {
        var pOwnedObject = m_pOwnedObject;
        // Example: a wrapper from the parameterless constructor that received null, or one already
        // disposed, throws here on its first native access.
        if (pOwnedObject == null)
          throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\gensrc\\APIExporterIFCProxy.cpp", 716, "Autodesk::Revit::Proxy::DB::IFC::IFCExtrusionCreationDataProxy::getValidObject"), "Cannot access disposed object of type IFCExportBodyParams.");
        return pOwnedObject;
      }
      
      internal unsafe IFCExportBodyParams* getNativeObjectAsIFCExportBodyParams()
      {
      // Internal accessor named after the native type IFCExportBodyParams, not after the wrapper.
      return getValidObject();
      }
      
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          ReleaseUnmanagedResources(disposing);
        }
        else
        {
          ReleaseUnmanagedResources(disposing);
        }
      }
      
      public void Dispose()
      {
        // Dispose(true) runs the disposing branch, which destroys the object at once regardless of
        // the hospice or MayDestroyOnFinalizer.
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }
    }
}

namespace Autodesk.Revit
{
    /// <summary>
    /// Same weak-pointer scheme for IFCLevelInfo, deleted through DeleteWeakLink.
    /// </summary>
    internal class IFCLevelInfoWeakRef: IDisposable
    {
      /// <summary>
      /// Null after deleteWeakPointer; isValid and getValidPtr read this field.
      /// </summary>
      private unsafe WeakIFCLevelInfoPtr* m_weakPtr;
      /// <summary>
      /// Example: a link whose target reports null gives false here even though m_weakPtr itself is
      /// still set.
      /// </summary>
      internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

      internal unsafe IFCLevelInfoWeakRef(global::IFCLevelInfo* pObject)
      {
        // The link gets its own 8-byte block, independent of the IFCLevelInfo it points at.
        m_weakPtr = (WeakIFCLevelInfoPtr*)Module1.@new(8ul);
        // The link is constructed in place from the result of AsReferenceable on the target's
        // ReferenceableClass view.
        Module1.ConstructProxyLink((ProxyLink*)m_weakPtr, Module1.AsReferenceable((ReferenceableClass*)pObject));
      }

      private unsafe void deleteWeakPointer()
      {
        try
        {
          var weakPtr = m_weakPtr;
          if (weakPtr != null)
            Module1.DeleteWeakLink(weakPtr, 1u);
        }
        finally
        {
          m_weakPtr = null;
        }
      }
      
      internal unsafe global::IFCLevelInfo* getValidPtr()
      {
        // Both validation calls run before the pointer is returned, and KeepAlive keeps this
        // instance alive while m_weakPtr is used.
        Module1.validateManagedInstance(m_weakPtr);
        global::IFCLevelInfo* ownedPointer = (global::IFCLevelInfo*) Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
        Module1.validateNativeInstance(ownedPointer);
        GC.KeepAlive(this);
        return ownedPointer;
      }
      
      /// <summary>
      /// Either flag deletes the link; the IFCLevelInfo target itself is never destroyed through
      /// this class.
      /// </summary>
      protected virtual void Dispose(bool disposing)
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
        // After this call isValid returns false, because deleteWeakPointer has set m_weakPtr to
        // null.
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
      }
    }
}
