/*
 * Wraps one native SiSPortalComPatientInfo pointer. ReleaseNative calls Module1.htk and then
 * Module1.delete on a non-null pointer and sets the field to null. Dispose(true) releases that
 * block and then the marshal context, and the public Dispose suppresses finalization afterwards.
 */
using System;

namespace msclr.interop
{
    internal class PortalComPatientInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComPatientInfo* toPtr;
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
            SiSPortalComPatientInfo* native = toPtr;
            if (native != null)
            {
                Module1.htk(native);
                Module1.delete(native);
                // Clearing the pointer makes release happen at most once, however many times
                // Dispose is called.
                toPtr = null;
            }
        }
    }
}
