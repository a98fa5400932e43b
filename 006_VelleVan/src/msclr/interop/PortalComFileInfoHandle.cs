using System;

namespace msclr.interop
{
    internal partial class PortalComFileInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComFileInfo* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.odg();
        }

        /// <summary>
        /// With disposing true, odg runs and the context is then disposed even if odg throws;
        /// otherwise only odg runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    odg();
                }
                finally
                {
                    context.Dispose();
                }
            }
            else
            {
                // Only odg runs here; the context is not touched.
                odg();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
