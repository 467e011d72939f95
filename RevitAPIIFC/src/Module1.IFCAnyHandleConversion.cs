/*
 * Converts IFC handles between native IFCAnyHandle pointers and IFCAnyHandleProxy objects.
 * IFCAnyHandleFromNative returns whatever NativeToManagedDowncastCore produces.
 * IFCAnyHandleToNative writes the proxy's native handle pointer into the caller's slot, and
 * handles a null proxy by convParam's option.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCAnyHandleFromNative(IFCAnyHandle* nativeObj, ref IFCAnyHandleProxy managedObj)
{
  // Unlike the geometry converters, the resulting proxy is not set read-only.
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
}

internal static unsafe 
void IFCAnyHandleToNative(IFCAnyHandleProxy managedObj, IFCAnyHandle** nativeObj, 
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCAnyHandleProxyTypeConverter.h", 80, "APIIFCAnyHandleProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsIFCAnyHandle();
    
  }

}

} // class Module1
