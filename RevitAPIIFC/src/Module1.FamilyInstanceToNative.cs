/*
 * Writes the native FamilyInstance pointer behind a FamilyInstanceProxy into the caller's slot. A
 * null proxy gives a zero pointer under the Nullify option and ArgumentNullExceptionProxy under
 * any other option.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void FamilyInstanceToNative(FamilyInstanceProxy managedObj, FamilyInstance** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  // A null proxy with a null convParam leaves the slot untouched and raises nothing.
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\inc\\APIFamilyInstanceProxyTypeConverter.h", 76, "APIFamilyInstanceProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsFamilyInstance();
    
  }

}

} // class Module1
