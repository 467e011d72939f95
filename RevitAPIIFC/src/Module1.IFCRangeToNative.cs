/*
 * Writes the native IFCRange pointer held by an IFCRangeProxy into the caller's slot. A null proxy
 * gives a zero pointer under Nullify and ArgumentNullExceptionProxy under other options, and
 * writes nothing when convParam is null.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCRangeToNative(IFCRangeProxy managedObj, IFCRange** nativeObj, 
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCRangeProxyTypeConverter.h", 80, "APIIFCRangeProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = (long) managedObj.getNativeObjectAsIFCRange();
    
  }

}

} // class Module1
