extern alias RevitAPIIFC;
using System;
using System.Collections.Generic;
using System.Threading;
using RevitAPIIFC::Autodesk.Revit.Proxy.DB;
using RevitAPIIFC::Autodesk.Revit.Proxy.DB.ExternalService;
using RevitAPIIFC::Autodesk.Revit.Proxy.DB.IFC;
using RevitAPIIFC::Autodesk.Revit.Proxy.Exceptions;
using RevitAPIIFC::Autodesk.Revit.Proxy.Interop.Native;
using Xunit;
using FamilyInstance = RevitAPIIFC::FamilyInstance;
using IFCAPIProductWrapper = RevitAPIIFC::IFCAPIProductWrapper;
using IFCLevelInfo = RevitAPIIFC::IFCLevelInfo;
using IFCRange = RevitAPIIFC::IFCRange;
using Module1 = RevitAPIIFC::Module1;
using VWall = RevitAPIIFC::VWall;

namespace NordeRix.Tests.RevitAPIIFC
{
    public unsafe class ProxyLayerTests
    {
        private static bool Live(void* p)
        {
            lock (Module1.Heap)
            {
                return Module1.Heap.ContainsKey((IntPtr)p);
            }
        }

        private static bool FreedWith(void* p, ulong size)
        {
            lock (Module1.Heap)
            {
                return Module1.Freed.Contains(new KeyValuePair<IntPtr, ulong>((IntPtr)p, size));
            }
        }

        private static bool Discarded(long p)
        {
            lock (Module1.Discarded)
            {
                return Module1.Discarded.Contains((IntPtr)p);
            }
        }

        private static long ToNative(IFCLevelInfoProxy proxy)
        {
            IFCLevelInfo* slot = null;
            Module1.IFCLevelInfoToNative(proxy, &slot, null);
            return (long)slot;
        }

        [Fact]
        public void ToNative_WritesTheNativeObjectOfTheProxy()
        {
            void* instance = Module1.@new(8);
            FamilyInstance* slot = null;
            Module1.FamilyInstanceToNative(new FamilyInstanceProxy((long)instance), &slot, null);
            Assert.Equal((long)instance, (long)slot);

            using (IFCRangeProxy range = new IFCRangeProxy(1.5, 4.0))
            {
                IFCRange* native = null;
                Module1.IFCRangeToNative(range, &native, new ManagedProxyToNativeParameter("range", ManagedProxyToNativeOption.RejectNull));
                Assert.Equal(1.5, native->start);
                Assert.Equal(4.0, native->end);
            }
            Module1.delete(instance, 8);
        }

        [Fact]
        public void ToNative_NullProxy_IsZeroedUnderNullifyAndLeftAloneWithoutParameter()
        {
            VWall* slot = (VWall*)0x1234;
            Module1.WallToNative(null, &slot, null);
            Assert.Equal(0x1234L, (long)slot);

            Module1.WallToNative(null, &slot, new ManagedProxyToNativeParameter("wall", ManagedProxyToNativeOption.Nullify));
            Assert.Equal(0L, (long)slot);
        }

        [Fact]
        public void ToNative_NullProxyWithOtherOption_ThrowsNamingTheArgument()
        {
            ArgumentNullExceptionProxy error = Assert.Throws<ArgumentNullExceptionProxy>(() =>
            {
                IFCRange* slot = null;
                Module1.IFCRangeToNative(null, &slot, new ManagedProxyToNativeParameter("levelRange", ManagedProxyToNativeOption.RejectNull));
            });
            Assert.Equal("levelRange", error.ParamName);
        }

        [Fact]
        public void FromNative_TakesOwnershipOutOfTheBlock_AndDisposeFreesTheNamedSize()
        {
            IFCLevelInfo* info = (IFCLevelInfo*)Module1.@new(104);
            RevitAPIIFC::UniqueIFCLevelInfoPtr* block = (RevitAPIIFC::UniqueIFCLevelInfoPtr*)Module1.@new(8);
            *(IFCLevelInfo**)block = info;
            IFCLevelInfoProxy proxy = null;

            Module1.IFCLevelInfoFromNative(block, ref proxy);
            Assert.Equal(0L, *(long*)block);
            Assert.True(proxy.IsValidObject);
            Assert.Equal((long)info, ToNative(proxy));

            proxy.Dispose();
            Assert.False(Live(info));
            Assert.True(FreedWith(info, 104));
            Assert.Throws<InvalidObjectExceptionProxy>(() => ToNative(proxy));
            proxy.Dispose();

            Module1.IFCLevelInfoFromNative(block, ref proxy);
            Assert.Null(proxy);
            Module1.delete(block, 8);
        }

        [Fact]
        public void FromNative_ArcAndCurveResultsAreReadOnly()
        {
            void* native = Module1.@new(8);
            ArcProxy arc = null;
            CurveProxy curve = null;
            Module1.ArcFromNative((GArc*)native, ref arc);
            Module1.CurveFromNative((GCurve*)native, ref curve);
            Assert.True(arc.IsReadOnly);
            Assert.True(curve.IsReadOnly);
            Assert.Equal((long)native, arc.getNativeObjectAsConstGCurve());

            Module1.CurveFromNative(null, ref curve);
            Assert.Null(curve);
            Module1.delete(native, 8);
        }

        [Fact]
        public void Dispose_MakesTheProxyInvalid_AndASecondDisposeDoesNothing()
        {
            IFCRangeProxy original = new IFCRangeProxy(2.0, 3.0);
            IFCRangeProxy copy = new IFCRangeProxy(original);
            IFCRange* native = original.getNativeObjectAsIFCRange();

            original.Dispose();
            Assert.True(FreedWith(native, 16));
            Assert.Throws<InvalidObjectExceptionProxy>(() => original.getNativeObjectAsIFCRange());
            original.Dispose();
            Assert.Equal(3.0, copy.getNativeObjectAsIFCRange()->end);
            copy.Dispose();

            IFCFileProxy file = new IFCFileProxy();
            Assert.False(file.IsValidObject);
            Assert.Throws<InvalidObjectExceptionProxy>(() => new IFCTransactionProxy(file));
            file.Dispose();
            file.Dispose();
        }

        [Fact]
        public void BorrowedProxy_IsValidWhileTheTargetLives_AndInvalidOnceItIsDestroyed()
        {
            IFCLevelInfo* target = (IFCLevelInfo*)Module1.@new(104);
            IFCLevelInfoProxy first = null;
            IFCLevelInfoProxy second = null;
            Module1.IFCLevelInfoWrapNative(target, ref first);
            Module1.IFCLevelInfoWrapNative(target, ref second);
            Assert.Equal((long)target, ToNative(second));

            first.Dispose();
            Assert.True(Live(target));
            Assert.True(second.IsValidObject);

            Module1.DestructIFCLevelInfo(target);
            Module1.delete(target, 104);
            Assert.False(second.IsValidObject);
            Assert.Throws<InvalidObjectExceptionProxy>(() => ToNative(second));
            second.Dispose();
        }

        [Fact]
        public void FinalizedOwnedProxy_GoesToTheHospice()
        {
            long native = 0;
            Thread thread = new Thread(() =>
            {
                IFCAPIProductWrapper* wrapper = (IFCAPIProductWrapper*)Module1.@new(80);
                RevitAPIIFC::UniqueIFCAPIProductWrapperPtr* block = (RevitAPIIFC::UniqueIFCAPIProductWrapperPtr*)&wrapper;
                IFCProductWrapperProxy proxy = null;
                Module1.IFCProductWrapperFromNative(block, ref proxy);
                native = (long)proxy.getNativeObjectAsIFCAPIProductWrapper();
            });
            thread.Start();
            thread.Join();

            for (int i = 0; i < 10 && !Discarded(native); i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            Assert.True(Discarded(native));
            Assert.True(Live((void*)native));
        }

        [Fact]
        public void DestroyProductWrapper_FreesItsEightyBytesOnlyWithTheDeleteFlag()
        {
            IFCAPIProductWrapper* wrapper = (IFCAPIProductWrapper*)Module1.@new(80);
            Module1.DestroyProductWrapper(wrapper, 0u);
            Assert.True(Live(wrapper));
            Module1.DestroyProductWrapper(wrapper, 1u);
            Assert.True(FreedWith(wrapper, 80));
        }

        [Fact]
        public void BridgeCreators_RegisterForTheirServerInterfaces()
        {
            IExporterIFCBridgeCreator.create();
            IIFCImporterServerBridgeCreator.create();
            Assert.IsType<IExporterIFCBridgeCreator>(InterfaceBridgeCreator.MapOfBridgeCreators[typeof(IExporterIFCBase)]);
            Assert.IsType<IIFCImporterServerBridgeCreator>(InterfaceBridgeCreator.MapOfBridgeCreators[typeof(IIFCImporterServerBase)]);
        }
    }
}
