/*
 * Owns one native SiSPortalComRestorationInfo pointer. ReleaseNative runs Module1.htz and then
 * Module1.delete on it and clears the field, so the pair runs once at most. Dispose(true) releases
 * the block and afterwards the marshal context; Dispose(false) releases only the block.
 */
using System;

namespace msclr.interop
{
    internal class PortalComRestorationInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComRestorationInfo* toPtr;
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
            // Cleanup has already happened here, so the GC is told to skip this object's
            // finalizer.
            GC.SuppressFinalize(this);
        }

        private unsafe void ReleaseNative()
        {
            SiSPortalComRestorationInfo* native = toPtr;
            if (native != null)
            {
                Module1.htz(native);
                Module1.delete(native);
                toPtr = null;
            }
        }
    }
}
