/*
 * Holds a native proxy link to an IFCFileOwner and frees it from Dispose or from the finalizer.
 * Nothing in this class assigns the link, so m_weakPtr starts null; isValid then reports false,
 * and getValidPtr hands that null pointer to validateManagedInstance.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
    internal class IFCFileOwnerWeakHandle : IDisposable
    {
        private unsafe WeakIFCFileOwnerPtr *m_weakPtr;
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

        ~IFCFileOwnerWeakHandle()
        {
            deleteWeakPointer();
        }

        internal unsafe IFCFileOwner* getValidPtr()
        {
            // The link pointer is checked before it is read through, and validateNativeInstance
            // then checks the target obtained from it.
            Module1.validateManagedInstance(m_weakPtr);
            IFCFileOwner* validPtr = (IFCFileOwner*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            GC.KeepAlive(this);
            return validPtr;
        }

        private unsafe void deleteWeakPointer()
        {
            try 
            {
                WeakIFCFileOwnerPtr* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.DeleteWeakLink(weakPtr, 1u);
                }
            } finally
            {
                // Cleared in the finally even if DeleteWeakLink throws, so any later call from
                // Dispose or the finalizer finds null and does nothing.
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
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
