/*
 * Passes a SolidProxy to native code as a Geometry pointer taken from
 * getNativeObjectAsConstGeometry. A null proxy gives zero under Nullify,
 * ArgumentNullExceptionProxy under other options, and no write when convParam is null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void SolidToNative(SolidProxy managedObj, Geometry** nativeObj, 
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGeometryProxyTypeConverter.h", 96, "APIGeometryProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsConstGeometry();
    
  }

}

} // class Module1
