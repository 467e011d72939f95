/*
 * Takes an IFCOpeningData out of its native unique holder and clears the holder, so it no longer
 * refers to the object that the new IFCOpeningDataProxy wraps. An empty holder returns a null
 * proxy.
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
void IFCOpeningDataFromNative(UniqueIFCOpeningDataPtr* nativeObj, 
	ref IFCOpeningDataProxy managedObj)
{
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    IFCOpeningData* pReleasedNative 
		= (IFCOpeningData*) pNative;
    
    *(long*) nativeObj = 0;

    managedObj = new IFCOpeningDataProxy(pReleasedNative, true);


  } 

}

} // class Module1
