/*
 * Converts IFCLevelInfo in three ways. IFCLevelInfoFromNative takes the object out of a unique
 * holder, clears the holder and builds the proxy with true. IFCLevelInfoWrapNative wraps a bare
 * pointer with false and touches no holder. IFCLevelInfoToNative writes the proxy's native pointer
 * into the caller's slot. A null input gives a null proxy in the first two; the third follows
 * convParam.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCLevelInfoFromNative(UniqueIFCLevelInfoPtr* nativeObj, 
	ref IFCLevelInfoProxy managedObj)
{
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    IFCLevelInfo* pReleasedNative 
		= (IFCLevelInfo*) pNative;
    
    *(long*) nativeObj = 0;

    // Built only after the holder's slot is zeroed, so the holder and the proxy do not both refer
    // to the object.
    managedObj = new IFCLevelInfoProxy(pReleasedNative, true);


  } 

}

internal static unsafe 
void IFCLevelInfoWrapNative(IFCLevelInfo* pNative, 
	ref IFCLevelInfoProxy managedObj)
{
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    // Same constructor as in IFCLevelInfoFromNative but with false, and the pointer comes straight
    // from the caller rather than from a holder that is then cleared.
    managedObj = new IFCLevelInfoProxy(pNative, false);
  } 

}

internal static unsafe 
void IFCLevelInfoToNative(IFCLevelInfoProxy managedObj, IFCLevelInfo** nativeObj, 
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
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCLevelInfoProxyTypeConverter.h", 72, "APIIFCLevelInfoProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = (long) managedObj.getNativeObjectAsIFCLevelInfo();
    
  }

}

} // class Module1
