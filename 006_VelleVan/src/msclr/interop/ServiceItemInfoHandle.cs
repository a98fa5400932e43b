/*
 * Holds one native SiSConfigDeviceServiceItemInfo pointer. ReleaseNative calls Module1.hmx and
 * then Module1.delete on a non-null pointer and clears the field, so the release runs at most
 * once. Dispose(true) also disposes the marshal context in a finally block.
 */
using System;

namespace msclr.interop
{
    internal class ServiceItemInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSConfigDeviceServiceItemInfo* toPtr;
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
            // With cleanup done, the GC is told to skip finalizing this object.
            GC.SuppressFinalize(this);
        }

        private unsafe void ReleaseNative()
        {
            SiSConfigDeviceServiceItemInfo* native = toPtr;
            if (native != null)
            {
                Module1.hmx(native);
                Module1.delete(native);
                toPtr = null;
            }
        }
    }
}
