using System;

namespace msclr.interop
{
    internal partial class PortalComRestorationElementHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComRestorationElement* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.ods();
        }

        /// <summary>
        /// With disposing true, ods runs and the context is then disposed even if ods throws;
        /// otherwise only ods runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ods();
                }
                finally
                {
                    context.Dispose();
                }
            }
            else
            {
                // Only ods runs here; the context is not touched.
                ods();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
