/*
 * Wraps one native SiSConfigDeviceInfo pointer and frees it when disposed. ReleaseNative calls
 * Module1.hmk and then Module1.delete on the pointer before setting it to null. The public Dispose
 * goes through Dispose(true), which releases the native block first and the marshal context
 * second.
 */
using System;

namespace msclr.interop
{
    internal class ConfigDeviceInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSConfigDeviceInfo* toPtr;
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
            SiSConfigDeviceInfo* native = toPtr;
            if (native != null)
            {
                Module1.hmk(native);
                Module1.delete(native);
                // With the pointer set to null, a later ReleaseNative call skips both calls above,
                // so calling Dispose a second time does not pass the same block to Module1.delete
                // again.
                toPtr = null;
            }
        }
    }
}
