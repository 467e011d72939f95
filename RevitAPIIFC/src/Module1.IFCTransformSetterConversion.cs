/*
 * Converts temporary transform setters. IFCTransformSetterFromNative takes the IFCAPITmpTrfSetter
 * out of its unique holder, zeroes the holder and wraps the object in a proxy built with true.
 * IFCTransformSetterToNative hands a proxy's native pointer back to native code.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCTransformSetterFromNative(UniqueIFCAPITmpTrfSetterPtr* nativeObj, 
	ref IFCTransformSetterProxy managedObj)
{
  // A null object in the holder maps to a null proxy, and the holder is left unchanged.
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    IFCAPITmpTrfSetter* pReleasedNative 
		= (IFCAPITmpTrfSetter*) pNative;
    
    *(long*) nativeObj = 0;

    managedObj = new IFCTransformSetterProxy(pReleasedNative, true);


  } 

}

internal static unsafe 
void IFCTransformSetterToNative(IFCTransformSetterProxy managedObj, IFCAPITmpTrfSetter** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // For a null proxy, Nullify writes zero and any other option throws with convParam's
      // argument name.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCAPITmpTrfSetterProxyTypeConverter.h", 72, "APIIFCAPITmpTrfSetterProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = (long) managedObj.getNativeObjectAsIFCAPITmpTrfSetter();
    
  }

}

} // class Module1
