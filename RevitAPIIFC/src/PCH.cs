/*
 * Declares opaque value types laid out to match native C++ classes, each with a static Destroy
 * that forwards a pointer to the matching Module1 destructor.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

/// <summary>
/// The explicit Size, not the single storage field, sets the struct's size, so it must match the
/// native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct IFCAnyHandle
{
    private long m_storage;

    [SpecialName]
    public static unsafe void Destroy(IFCAnyHandle* handle)
    {
        Module1.DestructIFCAnyHandle(handle);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ForgeTypeId
{
    private long m_storage;

    [SpecialName]
    public static unsafe void Destroy(ForgeTypeId* typeId)
    {
        Module1.DestructForgeTypeId(typeId);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct FailureDefinitionId
{
    private int m_storage;

    [SpecialName]
    public static unsafe void Destroy(FailureDefinitionId* failureId)
    {
        Module1.DestructFailureDefinitionId(failureId);
    }
}
