/*
 * Handles native IFCAPIProductWrapper objects. IFCProductWrapperFromNative takes the wrapper out
 * of a unique holder, clears the holder and wraps it in a proxy built with true.
 * IFCProductWrapperToNative writes a proxy's native pointer into the caller's slot under the usual
 * convParam rules. DestroyProductWrapper tears a native wrapper down.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCProductWrapperFromNative(UniqueIFCAPIProductWrapperPtr* nativeObj, 
	ref IFCProductWrapperProxy managedObj)
{
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    IFCAPIProductWrapper* pReleasedNative 
		= (IFCAPIProductWrapper*) pNative;
    
    *(long*) nativeObj = 0;

    managedObj = new IFCProductWrapperProxy(pReleasedNative, true);


  } 

}

internal static unsafe 
void IFCProductWrapperToNative(IFCProductWrapperProxy managedObj, IFCAPIProductWrapper** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCAPIProductWrapperProxyTypeConverter.h", 72, "APIIFCAPIProductWrapperProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = (long) managedObj.getNativeObjectAsIFCAPIProductWrapper();
    
  }

}

internal static unsafe 
void* DestroyProductWrapper(IFCAPIProductWrapper* wrapper, uint flags)
{
  DestructProductWrapper(wrapper);
  // Only bit 0 of flags is tested. Flags 1 or 3 destruct and then delete; flags 0 or 2 destruct
  // without calling delete.
  if ((flags & 1u) != 0u)
  {
    delete(wrapper, 80UL);
  }
  // The pointer is returned either way, so after the delete branch it no longer refers to live
  // memory.
  return wrapper;
}

} // class Module1
