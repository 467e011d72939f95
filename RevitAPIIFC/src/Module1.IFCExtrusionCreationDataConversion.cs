/*
 * Pairs native IFCExportBodyParams objects with IFCExtrusionCreationDataProxy. The FromNative
 * method is named for the proxy and the ToNative method for the native type, but both handle the
 * same two types. Native-to-managed goes through NativeToManagedDowncastCore. Managed-to-native
 * writes the pointer from getNativeObjectAsIFCExportBodyParams into the caller's slot.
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
void IFCExtrusionCreationDataFromNative(IFCExportBodyParams* nativeObj, 
	ref IFCExtrusionCreationDataProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
}

internal static unsafe 
void IFCExportBodyParamsToNative(IFCExtrusionCreationDataProxy managedObj, IFCExportBodyParams** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // A null proxy becomes a zero pointer only under Nullify; other options throw
      // ArgumentNullExceptionProxy, and a null convParam writes nothing.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCExportBodyParamsProxyTypeConverter.h", 80, "APIIFCExportBodyParamsProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = (long) managedObj.getNativeObjectAsIFCExportBodyParams();
    
  }

}

} // class Module1
