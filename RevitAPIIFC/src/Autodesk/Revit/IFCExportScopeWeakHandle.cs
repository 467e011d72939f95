/*
 * Keeps a native 8-byte proxy link that points at an IFCLinkDocumentExportScope without owning it.
 * The handle starts empty, and assign builds a new link after dropping any old one. isValid and
 * getValidPtr read the link's target. deleteWeakPointer frees the link, called from Dispose or
 * from the finalizer, whichever runs first. isValid reports false when no link exists or when its
 * target reads as null.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
    internal class IFCExportScopeWeakHandle : IDisposable
    {
        /// <summary>
        /// Null until assign succeeds, and null again after deleteWeakPointer; while it is set,
        /// this handle owns the link block.
        /// </summary>
        private unsafe WeakIFCLinkDocumentExportScopePtr *m_weakPtr;
        internal unsafe bool isValid() => m_weakPtr != null && Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr) != null;

        internal unsafe IFCExportScopeWeakHandle()
        {
            m_weakPtr = null;
        }

        ~IFCExportScopeWeakHandle()
        {
            deleteWeakPointer();
        }

        internal unsafe void assign(IFCLinkDocumentExportScope* pObject)
        {
            // The previous link is freed first, so reassigning does not leave the old block
            // behind.
            deleteWeakPointer();
            // Allocates an 8-byte link block that is later filled in place by ConstructProxyLink.
            WeakIFCLinkDocumentExportScopePtr* allocated = (WeakIFCLinkDocumentExportScopePtr*)Module1.@new(8ul);
            // Set only after ConstructProxyLink returns; if it throws, the finally frees the fresh
            // block and m_weakPtr keeps the null left by deleteWeakPointer.
            bool constructed = false;
            WeakIFCLinkDocumentExportScopePtr* weakPtr;
            try 
            {
                if (allocated != null)
                {
                    ReferenceableClass* target;
                    // A null scope is accepted: the link is then built with a null target instead
                    // of going through AsReferenceable.
                    if (pObject != null)
                    {
                        target = Module1.AsReferenceable((ReferenceableClass*)pObject);
                    }
                    else
                    {
                        target = null;
                    }
                    Module1.ConstructProxyLink((ProxyLink*)allocated, target);
                    weakPtr = allocated;
                }
                else
                {
                    // If allocation returned null, the handle is left empty rather than failing.
                    weakPtr = null;
                }
                constructed = true;
            } finally
            {
                if (!constructed)
                {
                    Module1.delete(allocated, 8ul);
                }
            }
            m_weakPtr = weakPtr;
        }

        internal unsafe IFCLinkDocumentExportScope* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            IFCLinkDocumentExportScope* validPtr = (IFCLinkDocumentExportScope*)Module1.GetProxyLinkTarget((ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            // Keeps this handle reachable until the target has been read, so its finalizer cannot
            // free the link in the middle of the call.
            GC.KeepAlive(this);
            return validPtr;
        }

        private unsafe void deleteWeakPointer()
        {
            try 
            {
                WeakIFCLinkDocumentExportScopePtr* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.DeleteWeakLink(weakPtr, 1u);
                }
            } finally
            {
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
