/*
 * PlaneToNative writes a PlaneProxy's native Plane pointer into the caller's slot, following
 * convParam for a null proxy. DisposePlaneWrapper treats the wrapper's address as a Plane and
 * passes it to DestroyPlane.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void PlaneToNative(PlaneProxy managedObj, Plane** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // Nullify accepts a null proxy by storing zero; any other option throws
      // ArgumentNullExceptionProxy.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPlaneProxyTypeConverter.h", 70, "APIPlaneProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsPlane();
    
  }

}

internal static unsafe 
void DisposePlaneWrapper(HandlePositions.PlaneWrapper* wrapper)
{
  DestroyPlane((Plane*) wrapper);
}

} // class Module1
