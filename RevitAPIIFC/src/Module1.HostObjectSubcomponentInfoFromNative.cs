/*
 * Takes the object out of a native unique holder and gives it to a new
 * HostObjectSubcomponentInfoProxy, leaving the holder empty; an empty holder yields a null proxy.
 */
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void HostObjectSubcomponentInfoFromNative(UniqueHostObjectSubcomponentInfoPtr* nativeObj, 
	ref HostObjectSubcomponentInfoProxy managedObj)
{
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    // The holder's slot is cleared before the proxy is built, so the holder no longer refers to
    // the object the proxy wraps.
    HostObjectSubcomponentInfo* pReleasedNative 
		= (HostObjectSubcomponentInfo*) pNative;
    
    *(long*) nativeObj = 0;

    managedObj = new HostObjectSubcomponentInfoProxy(pReleasedNative, true);


  } 

}

} // class Module1
