// Stand-in for Revit's native layer under the IFC proxies (RevitAPIIFC): not Autodesk code. The
// managed proxy types of Revit's own layer that RevitAPIIFC converts and throws; compiled into
// RevitAPIIFC/RevitAPIIFC.csproj.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Proxy.Exceptions
{
    /// <summary>Where an error was raised: source file, line and function.</summary>
    internal class FunctionIdProxy
    {
        private readonly string m_file;
        private readonly int m_line;
        private readonly string m_function;

        internal FunctionIdProxy(string file, int line, string function)
        {
            m_file = file;
            m_line = line;
            m_function = function;
        }

        public override string ToString() => m_function + " (" + m_file + ":" + m_line + ")";
    }

    internal class ArgumentNullExceptionProxy : ArgumentNullException
    {
        internal ArgumentNullExceptionProxy(FunctionIdProxy functionId, string argName) : base(argName)
        {
            FunctionId = functionId;
        }

        internal ArgumentNullExceptionProxy(FunctionIdProxy functionId, string argName, string message) : base(argName, message)
        {
            FunctionId = functionId;
        }

        internal FunctionIdProxy FunctionId { get; }
    }

    internal class InvalidObjectExceptionProxy : InvalidOperationException
    {
        internal InvalidObjectExceptionProxy(FunctionIdProxy functionId, string message) : base(message)
        {
            FunctionId = functionId;
        }

        internal FunctionIdProxy FunctionId { get; }
    }

    /// <summary>What a conversion to native does with a null proxy.</summary>
    internal enum ManagedProxyToNativeOption
    {
        RejectNull,
        Nullify
    }

    internal class ManagedProxyToNativeParameter
    {
        internal ManagedProxyToNativeParameter(string argName, ManagedProxyToNativeOption option)
        {
            ArgName = argName;
            Option = option;
        }

        internal string ArgName { get; }
        internal ManagedProxyToNativeOption Option { get; }

        public override string ToString() => "The input argument \"" + ArgName + "\" must not be null.";
    }
}

namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>Base of the element and geometry proxies: the address of the native object.</summary>
    internal abstract class NativeObjectProxy
    {
        protected NativeObjectProxy(long nativeObject)
        {
            NativeObject = nativeObject;
        }

        protected long NativeObject { get; }
    }

    internal class GeometryObjectProxy : NativeObjectProxy
    {
        internal GeometryObjectProxy(long nativeObject) : base(nativeObject) { }
        internal bool IsReadOnly { get; private set; }
        internal void SetReadOnlyInternal(bool readOnly) => IsReadOnly = readOnly;
        internal long getNativeObjectAsConstGNode() => NativeObject;
    }

    internal class CurveProxy : GeometryObjectProxy
    {
        internal CurveProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsConstGCurve() => NativeObject;
    }

    internal class ArcProxy : CurveProxy
    {
        internal ArcProxy(long nativeObject) : base(nativeObject) { }
    }

    internal class FaceProxy : GeometryObjectProxy
    {
        internal FaceProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsConstGFace() => NativeObject;
    }

    internal class SolidProxy : GeometryObjectProxy
    {
        internal SolidProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsConstGeometry() => NativeObject;
    }

    internal class GeometryElementProxy : GeometryObjectProxy
    {
        internal GeometryElementProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsConstGRep() => NativeObject;
    }

    internal class PlaneProxy : NativeObjectProxy
    {
        internal PlaneProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsPlane() => NativeObject;
    }

    internal class TransformProxy : NativeObjectProxy
    {
        internal TransformProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsTrf() => NativeObject;
    }

    internal class SpatialElementBoundaryOptionsProxy : NativeObjectProxy
    {
        internal SpatialElementBoundaryOptionsProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsSpatialElementBoundaryOptions() => NativeObject;
    }

    internal class FamilyProxy : NativeObjectProxy
    {
        internal FamilyProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsFamily() => NativeObject;
    }

    internal class FamilySymbolProxy : NativeObjectProxy
    {
        internal FamilySymbolProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsFamilySymbol() => NativeObject;
    }

    internal class FamilyInstanceProxy : NativeObjectProxy
    {
        internal FamilyInstanceProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsFamilyInstance() => NativeObject;
    }

    internal class SpatialElementProxy : NativeObjectProxy
    {
        internal SpatialElementProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsRoomElem() => NativeObject;
    }

    internal class HostObjectProxy : NativeObjectProxy
    {
        internal HostObjectProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsHostObj() => NativeObject;
    }

    internal class WallProxy : HostObjectProxy
    {
        internal WallProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsVWall() => NativeObject;
    }

    internal class RoofBaseProxy : HostObjectProxy
    {
        internal RoofBaseProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsRoofBase() => NativeObject;
    }
}

namespace Autodesk.Revit.Proxy.DB.IFC
{
    internal class IFCAnyHandleProxy : NativeObjectProxy
    {
        internal IFCAnyHandleProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsIFCAnyHandle() => NativeObject;
    }

    internal class IFCExtrusionDataProxy : NativeObjectProxy
    {
        internal IFCExtrusionDataProxy(long nativeObject) : base(nativeObject) { }
        internal long getNativeObjectAsIFCExtrusionData() => NativeObject;
    }

    internal interface IExporterIFCBase { }

    internal interface IIFCImporterServerBase { }
}

namespace Autodesk.Revit.Proxy.DB.ExternalService
{
    /// <summary>Builds managed bridges for one server interface; each creator registers itself.</summary>
    internal abstract class InterfaceBridgeCreator
    {
        internal static readonly BridgeCreatorMap MapOfBridgeCreators = new BridgeCreatorMap();
    }

    internal class BridgeCreatorMap : Dictionary<Type, InterfaceBridgeCreator>
    {
        internal void add(Type serverInterface, InterfaceBridgeCreator creator) => this[serverInterface] = creator;
    }

    /// <summary>Native side of an external server; the derived wrappers release their own parts.</summary>
    internal class IExternalServerNativeWrapper : IDisposable
    {
        ~IExternalServerNativeWrapper()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
