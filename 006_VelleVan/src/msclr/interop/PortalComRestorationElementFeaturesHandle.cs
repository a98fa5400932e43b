/*
 * Keeps one native SiSPortalComRestorationElementFeatures pointer and frees it on disposal. Here
 * ReleaseNative passes the pointer straight to Module1.delete, with no call before it, then clears
 * the field. Dispose(true) also disposes the marshal context; Dispose(false) does not.
 */
using System;

namespace msclr.interop
{
    internal class PortalComRestorationElementFeaturesHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComRestorationElementFeatures* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.ReleaseNative();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseNative();
                }
                finally
                {
                    // In finally, so the context is disposed even if deleting the native block
                    // throws.
                    context.Dispose();
                }
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe void ReleaseNative()
        {
            SiSPortalComRestorationElementFeatures* ptr = toPtr;
            if (ptr != null)
            {
                Module1.delete(ptr);
                // A null field makes any later ReleaseNative call skip the delete.
                toPtr = null;
            }
        }
    }
}
