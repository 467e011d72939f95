/*
 * Converts between native GNode pointers and GeometryObjectProxy objects. GeometryObjectFromNative
 * obtains the proxy from NativeToManagedDowncastCore and sets a non-null result read-only.
 * GeometryObjectToNative stores the proxy's const GNode pointer in the caller's slot.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.Interop.Native;

internal partial class Module1
{

internal static unsafe 
void GeometryObjectFromNative(GNode* nativeObj, ref GeometryObjectProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
  if (managedObj != null)
    managedObj.SetReadOnlyInternal(true);
}

internal static unsafe 
void GeometryObjectToNative(GeometryObjectProxy managedObj, GNode** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // Only Nullify accepts a null proxy, by writing a zero pointer; every other option throws
      // ArgumentNullExceptionProxy naming convParam's argument.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 96, "APIGNodeProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsConstGNode();
    
  }

}

} // class Module1
