using System;

namespace msclr.interop
{
    internal partial class SelectionListKeyHandle2 : context_node_base, IDisposable
    {
        private unsafe SiCNewMillSelectionListKey* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.nyp();
        }

        /// <summary>
        /// With disposing true, nyp runs and the context is then disposed even if nyp throws;
        /// otherwise only nyp runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    nyp();
                }
                finally
                {
                    context.Dispose();
                }
            }
            else
            {
                // Only nyp runs here; the context is not touched.
                nyp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
