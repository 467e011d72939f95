/*
 * Converts curves in both directions between native GCurve pointers and CurveProxy objects.
 * CurveFromNative gets the proxy from NativeToManagedDowncastCore and locks any non-null result
 * read-only. CurveToNative writes the proxy's native curve pointer into the caller's slot and
 * handles a null proxy according to convParam.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.Interop.Native;

internal partial class Module1
{

internal static unsafe 
void CurveFromNative(GCurve* nativeObj, ref CurveProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
  if (managedObj != null)
    managedObj.SetReadOnlyInternal(true);
}

internal static unsafe 
void CurveToNative(CurveProxy managedObj, GCurve** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    // When both the proxy and convParam are null, nothing is written and nothing is thrown, so the
    // slot keeps whatever the caller put there.
    if (convParam != null)
    {
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGCurveProxyTypeConverter.h", 96, "APIGCurveProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsConstGCurve();
    
  }

}

} // class Module1
