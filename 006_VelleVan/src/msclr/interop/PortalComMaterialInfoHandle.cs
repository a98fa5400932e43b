/*
 * Holds one native SiSPortalComMaterialInfo pointer and releases it on disposal. Unlike most
 * handles here, ReleaseNative makes a single call, Module1.hts with the pointer and 1u, and no
 * separate Module1.delete. Dispose(true) then disposes the marshal context as well.
 */
using System;

namespace msclr.interop
{
    internal class PortalComMaterialInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComMaterialInfo* toPtr;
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
            SiSPortalComMaterialInfo* ptr = toPtr;
            if (ptr != null)
            {
                Module1.hts(ptr, 1u);
                // The field is cleared right after the call, so a second ReleaseNative does
                // nothing.
                toPtr = null;
            }
        }
    }
}
