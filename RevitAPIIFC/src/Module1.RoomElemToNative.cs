/*
 * Writes the native RoomElem pointer of a SpatialElementProxy into the caller's slot, so any
 * spatial element proxy is passed as a RoomElem. A null proxy writes zero under Nullify and throws
 * otherwise.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void RoomElemToNative(SpatialElementProxy managedObj, RoomElem** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    // A null convParam with a null proxy writes nothing and throws nothing.
    if (convParam != null)
    {
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\RoomAreaPlan\\RoomAreaPlanDBAPI\\inc\\APIRoomElemProxyTypeConverter.h", 76, "APIRoomElemProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsRoomElem();
    
  }

}

} // class Module1
