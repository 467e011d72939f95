/*
 * Refers to an IFCAPIProductWrapper through a native proxy link that is built in the constructor.
 * The link is freed once, by Dispose or by the finalizer, because deleteWeakPointer nulls the
 * field. isValid and getValidPtr both read the link's target: the first turns a null target into
 * false, and the second passes it to validateNativeInstance.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
    internal class IFCProductWrapperWeakHandle : IDisposable
    {
        private unsafe WeakIFCAPIProductWrapperPtr *m_weakPtr;
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

        internal unsafe IFCProductWrapperWeakHandle(IFCAPIProductWrapper* pObject)
        {
            // Allocates the 8-byte link block and then builds the link in place on the wrapper's
            // referenceable form; from here on this handle owns the block.
            m_weakPtr = (WeakIFCAPIProductWrapperPtr*)Module1.@new(8ul);
            Module1.ConstructProxyLink((ProxyLink*)m_weakPtr, Module1.AsReferenceable((ReferenceableClass*)pObject));
        }

        ~IFCProductWrapperWeakHandle()
        {
            deleteWeakPointer();
        }

        internal unsafe IFCAPIProductWrapper* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            IFCAPIProductWrapper* validPtr = (IFCAPIProductWrapper*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            // Keeps this handle alive past the native read, so its finalizer cannot delete the
            // link in between.
            GC.KeepAlive(this);
            return validPtr;
        }

        private unsafe void deleteWeakPointer()
        {
            try 
            {
                WeakIFCAPIProductWrapperPtr* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.DeleteWeakLink(weakPtr, 1u);
                }
            } finally
            {
                // Nulled even when DeleteWeakLink throws, which makes repeated release calls
                // no-ops.
                m_weakPtr = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) 
            { 
                deleteWeakPointer(); 
            } else 
            {
                deleteWeakPointer(); 
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization after an explicit dispose; even if the finalizer ran,
            // deleteWeakPointer would find null and do nothing.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
