/*
 * Refers to an IFCAPITmpTrfSetter through a native proxy link built in the constructor, and does
 * not own the setter itself. The link block is released once by deleteWeakPointer, from Dispose or
 * the finalizer. Reads go through getValidPtr, which checks the link and then the target it
 * yields.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
    internal class IFCTransformSetterWeakHandle : IDisposable
    {
        private unsafe WeakIFCAPITmpTrfSetterPtr *m_weakPtr;
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

        internal unsafe IFCTransformSetterWeakHandle(IFCAPITmpTrfSetter* pObject)
        {
            // Allocates the 8-byte link block and builds the link on the setter's referenceable
            // form; the handle owns this block until deleteWeakPointer.
            m_weakPtr = (WeakIFCAPITmpTrfSetterPtr*)Module1.@new(8ul);
            Module1.ConstructProxyLink((ProxyLink*)m_weakPtr, Module1.AsReferenceable((ReferenceableClass*)pObject));
        }

        ~IFCTransformSetterWeakHandle()
        {
            deleteWeakPointer();
        }

        internal unsafe IFCAPITmpTrfSetter* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            IFCAPITmpTrfSetter* validPtr = (IFCAPITmpTrfSetter*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            // The handle stays reachable until the target pointer has been read, so the finalizer
            // cannot free the link during the call.
            GC.KeepAlive(this);
            return validPtr;
        }

        private unsafe void deleteWeakPointer()
        {
            try 
            {
                WeakIFCAPITmpTrfSetterPtr* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.DeleteWeakLink(weakPtr, 1u);
                }
            } finally
            {
                // Nulled in the finally so that a throwing DeleteWeakLink still leaves later calls
                // with nothing to free.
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
            // After an explicit dispose the finalizer is suppressed, so the link is not released
            // twice.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
