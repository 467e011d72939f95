using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

/// <summary>
/// Declared Size must match the native layout (16 bytes), even though only one 8-byte field is
/// declared.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct IFCAnyHandle
{
    private long m_storage;

    [SpecialName]
    public static unsafe void Destroy(IFCAnyHandle* A_0)
    {
        Module1.DestructIFCAnyHandle(A_0);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ForgeTypeId
{
    private long m_storage;

    [SpecialName]
    public static unsafe void Destroy(ForgeTypeId* A_0)
    {
        Module1.DestructForgeTypeId(A_0);
    }
}

/// <summary>
/// Declared Size is 16 bytes while the visible field is a single int; the size, not the field, sets
/// the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct FailureDefinitionId
{
    private int m_storage;

    [SpecialName]
    public static unsafe void Destroy(FailureDefinitionId* A_0)
    {
        Module1.DestructFailureDefinitionId(A_0);
    }
}
