/*
 * Takes an IFCLegacyStairOrRamp out of its native unique holder, clears the holder, and wraps the
 * object in a new IFCLegacyStairOrRampProxy; an empty holder gives a null proxy.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCLegacyStairOrRampFromNative(UniqueIFCLegacyStairOrRampPtr* nativeObj, 
	ref IFCLegacyStairOrRampProxy managedObj)
{
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    IFCLegacyStairOrRamp* pReleasedNative 
		= (IFCLegacyStairOrRamp*) pNative;
    
    *(long*) nativeObj = 0;

    managedObj = new IFCLegacyStairOrRampProxy(pReleasedNative);


  } 

}

} // class Module1
