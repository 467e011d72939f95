/*
 * Resolves a native arc pointer to its managed ArcProxy through NativeToManagedDowncastCore and
 * marks the proxy read-only whenever one comes back.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Interop.Native;

internal partial class Module1
{

internal static unsafe 
void ArcFromNative(GArc* nativeObj, ref ArcProxy managedObj)
{
  NativeToManagedDowncastCore(nativeObj, ref managedObj);
  if (managedObj != null)
    managedObj.SetReadOnlyInternal(true);
}

} // class Module1
