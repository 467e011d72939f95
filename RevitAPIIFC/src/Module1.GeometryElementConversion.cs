/*
 * Converts between native GRep pointers and GeometryElementProxy objects.
 * GeometryElementFromNative downcasts through NativeToManagedDowncastCore and marks any non-null
 * proxy read-only. GeometryElementToNative writes the proxy's const GRep pointer through
 * nativeObj.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.Interop.Native;

internal partial class Module1
{

internal static unsafe 
void GeometryElementFromNative(GRep* nativeObj, ref GeometryElementProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
  if (managedObj != null)
    managedObj.SetReadOnlyInternal(true);
}

internal static unsafe 
void GeometryElementToNative(GeometryElementProxy managedObj, GRep** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    // A null convParam skips both branches, so a null proxy then leaves the slot as the caller set
    // it.
    if (convParam != null)
    {
      // Nullify turns a null proxy into a zero pointer; any other option throws with convParam's
      // ArgName.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGRepProxyTypeConverter.h", 96, "APIGRepProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsConstGRep();
    
  }

}

} // class Module1
