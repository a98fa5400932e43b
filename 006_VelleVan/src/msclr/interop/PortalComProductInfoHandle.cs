using System;

namespace msclr.interop
{
    internal partial class PortalComProductInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComProductInfo* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.ocw();
        }

        /// <summary>
        /// With disposing true, ocw runs and the context is then disposed even if ocw throws;
        /// otherwise only ocw runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ocw();
                }
                finally
                {
                    context.Dispose();
                }
            }
            else
            {
                // Only ocw runs on this path; the context is untouched.
                ocw();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
