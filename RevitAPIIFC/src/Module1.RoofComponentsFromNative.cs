/*
 * Takes a RoofComponents object out of its native unique holder, clears the holder and wraps the
 * object in a new RoofComponentsProxy built with true; an empty holder yields null.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void RoofComponentsFromNative(UniqueRoofComponentsPtr* nativeObj, 
	ref RoofComponentsProxy managedObj)
{
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    RoofComponents* pReleasedNative 
		= (RoofComponents*) pNative;
    
    *(long*) nativeObj = 0;

    managedObj = new RoofComponentsProxy(pReleasedNative, true);


  } 

}

} // class Module1
