/*
 * Passes a FamilyProxy to native code by writing its native Family pointer through nativeObj. A
 * null proxy writes zero under Nullify, throws ArgumentNullExceptionProxy under other options, and
 * does nothing when convParam is null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void FamilyToNative(FamilyProxy managedObj, Family** nativeObj, 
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\inc\\APIFamilyProxyTypeConverter.h", 76, "APIFamilyProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsFamily();
    
  }

}

} // class Module1
