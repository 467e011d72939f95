/*
 * Gets the managed IFCConnectedWallDataProxy for a native IFCConnectedWallData pointer from
 * NativeToManagedDowncastCore, without marking it read-only.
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
void IFCConnectedWallDataFromNative(IFCConnectedWallData* nativeObj, 
	ref IFCConnectedWallDataProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
}

} // class Module1
