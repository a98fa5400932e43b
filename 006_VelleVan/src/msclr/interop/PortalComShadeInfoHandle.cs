using System;

namespace msclr.interop
{
    internal partial class PortalComShadeInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComShadeInfo* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.odo();
        }

        /// <summary>
        /// With disposing true, odo runs and the context is then disposed even if odo throws;
        /// otherwise only odo runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    odo();
                }
                finally
                {
                    context.Dispose();
                }
            }
            else
            {
                // Only odo runs on this path; the context is untouched.
                odo();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
