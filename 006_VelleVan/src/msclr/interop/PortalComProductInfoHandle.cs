using System;

namespace msclr.interop
{
    internal partial class PortalComProductInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComProductInfo* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// With disposing true, ReleaseNative runs and the context is then disposed even if ReleaseNative throws;
        /// otherwise only ReleaseNative runs.
        /// </summary>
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
                // Only ReleaseNative runs on this path; the context is untouched.
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
