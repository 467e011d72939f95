/*
 * Stores the native RoofBase pointer behind a RoofBaseProxy through nativeObj. A null proxy
 * becomes zero under Nullify, throws ArgumentNullExceptionProxy under other options, and is
 * ignored without a convParam.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void RoofBaseToNative(RoofBaseProxy managedObj, RoofBase** nativeObj, 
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIRoofBaseProxyTypeConverter.h", 76, "APIRoofBaseProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsRoofBase();
    
  }

}

} // class Module1
