/*
 * Writes the native SpatialElementBoundaryOptions pointer behind its proxy into the caller's slot
 * for native calls. A null proxy is turned into a zero pointer under Nullify and into
 * ArgumentNullExceptionProxy otherwise.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{

internal static unsafe 
void SpatialElementBoundaryOptionsToNative(SpatialElementBoundaryOptionsProxy managedObj, SpatialElementBoundaryOptions** nativeObj, 
	ManagedProxyToNativeParameter convParam)
{
  if (managedObj == null)
  {
    // Without a convParam a null proxy is ignored and the slot is not written.
    if (convParam != null)
    {
      if (convParam.Option == ManagedProxyToNativeOption.Nullify)
      {
        *(long*) nativeObj = 0;
        
      }
      else
      {
        throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\RoomAreaPlan\\RoomAreaPlanDBAPI\\inc\\APISpatialElementBoundaryOptionsProxyTypeConverter.h", 67, "APISpatialElementBoundaryOptionsProxyTypeConverter::ManagedToNative"), 
				convParam.ArgName, convParam.ToString());
      }
    } 

  }
  else
  {
    *(long*) nativeObj = managedObj.getNativeObjectAsSpatialElementBoundaryOptions();
    
  }

}

} // class Module1
