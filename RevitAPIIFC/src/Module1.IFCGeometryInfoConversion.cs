/*
 * Moves IFC geometry info between a native unique holder, IFCGeometryInfoProxy and raw
 * IFCAPIGeometryInfo pointers. IFCGeometryInfoFromNative takes the object out of the holder,
 * clears the holder and hands the raw pointer to a new proxy. IFCGeometryInfoToNative reads the
 * pointer back from a proxy for native calls.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.Proxy.DB.IFC;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void IFCGeometryInfoFromNative(UniqueIFCAPIGeometryInfoPtr* nativeObj, ref IFCGeometryInfoProxy managedObj)
{
  // The holder is read as a bare pointer; an empty holder yields a null proxy and is left as it
  // is.
  void* pNative = *(void**) nativeObj;
    
  if (pNative == null)
  {
    managedObj = null;
  } 
  else
  {
    IFCAPIGeometryInfo* pReleasedNative 
		= (IFCAPIGeometryInfo*) pNative;
    
    *(long*) nativeObj = 0;

    // The slot was cleared first, so the holder no longer refers to the wrapped object. This
    // constructor takes only the pointer, while the other holder converters also pass true.
    managedObj = new IFCGeometryInfoProxy(pReleasedNative);


  } 

}

internal static unsafe 
void IFCGeometryInfoToNative(IFCGeometryInfoProxy managedObj, IFCAPIGeometryInfo** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    if (convParam != null)
    {
      // Nullify writes a zero pointer for a null proxy; other options throw
      // ArgumentNullExceptionProxy.
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Interface\\IntfIFCAPI\\inc\\APIIFCAPIGeometryInfoProxyTypeConverter.h", 80, "APIIFCAPIGeometryInfoProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = (long) managedObj.getNativeObjectAsIFCAPIGeometryInfo();
    
  }

}

} // class Module1
