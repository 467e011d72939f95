/*
 * Moves faces between native GFace pointers and FaceProxy objects. FaceFromNative downcasts
 * through NativeToManagedDowncastCore and makes a non-null result read-only. FaceToNative stores
 * the proxy's native face pointer in the caller's slot.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.Interop.Native;

internal partial class Module1
{

internal static unsafe 
void FaceFromNative(GFace* nativeObj, ref FaceProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
  if (managedObj != null)
    managedObj.SetReadOnlyInternal(true);
}

internal static unsafe 
void FaceToNative(FaceProxy managedObj, GFace** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // For a null proxy, Nullify writes a zero pointer into the slot, and any other option raises
      // ArgumentNullExceptionProxy carrying convParam's ArgName and its text.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGFaceProxyTypeConverter.h", 96, "APIGFaceProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsConstGFace();
    
  }

}

} // class Module1
