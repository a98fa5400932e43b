/*
 * Wraps one native SiSPortalGuiConfigurationInfo pointer. On release, a non-null pointer goes to
 * Module1.hso and then to Module1.delete, and the field is set to null so a second Dispose changes
 * nothing. Dispose(true) releases the native block first and the marshal context second.
 */
using System;

namespace msclr.interop
{
    internal class PortalGuiConfigurationInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalGuiConfigurationInfo* toPtr;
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
                    // Runs in finally, so an exception from ReleaseNative does not stop the
                    // context from being disposed.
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
            SiSPortalGuiConfigurationInfo* native = toPtr;
            if (native != null)
            {
                Module1.hso(native);
                Module1.delete(native);
                toPtr = null;
            }
        }
    }
}
