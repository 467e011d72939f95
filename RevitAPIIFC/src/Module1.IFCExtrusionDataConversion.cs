/*
 * Converts between native IFCExtrusionData pointers and IFCExtrusionDataProxy objects. The
 * native-to-managed direction relies wholly on NativeToManagedDowncastCore and does not lock the
 * proxy. The managed-to-native direction writes getNativeObjectAsIFCExtrusionData into the
 * caller's slot.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCExtrusionDataFromNative(IFCExtrusionData* nativeObj, 
	ref IFCExtrusionDataProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
}

internal static unsafe 
void IFCExtrusionDataToNative(IFCExtrusionDataProxy managedObj, IFCExtrusionData** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // With a null proxy, Nullify stores zero; any other option throws, carrying convParam's
      // ArgName.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCExtrusionDataProxyTypeConverter.h", 80, "APIIFCExtrusionDataProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsIFCExtrusionData();
    
  }

}

} // class Module1
