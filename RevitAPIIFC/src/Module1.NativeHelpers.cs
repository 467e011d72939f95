/*
 * Small native helpers. EnterCriticalBlock records the critical section pointer in the block and
 * then enters it. ZeroHandle clears a handle and returns it for chaining. ReleaseProxyLink
 * destroys the link behind a handle.
 */
using System.Runtime.CompilerServices;

internal partial class Module1
{

internal static unsafe 
DiscardedObjectsHospice.CriticalBlock* EnterCriticalBlock(
	DiscardedObjectsHospice.CriticalBlock* _this, _RTL_CRITICAL_SECTION* cs)
{
  *(long*) _this = (long) cs;
  // The section is stored in the block before entering, so the returned block always holds the
  // section it locked.
  EnterCriticalSection(cs);
  return _this; 
}

internal static unsafe 
NativeHandle* ZeroHandle(NativeHandle* handle)
{
  *(long*) handle = 0;
  return handle;
}

internal static unsafe 
void ReleaseProxyLink(ProxyLinkHandle* handle)
{
  DestroyProxyLink((ProxyLink*) handle);
}

} // class Module1
