/*
 * Stores the native FamilySymbol pointer of a FamilySymbolProxy in the caller's slot for native
 * calls. A null proxy becomes a zero pointer when convParam asks for Nullify, and
 * ArgumentNullExceptionProxy otherwise.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void FamilySymbolToNative(FamilySymbolProxy managedObj, FamilySymbol** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    // Without a convParam a null proxy is ignored and the slot is not written.
    if (convParam != null)
    {
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\inc\\APIFamilySymbolProxyTypeConverter.h", 76, "APIFamilySymbolProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsFamilySymbol();
    
  }

}

} // class Module1
