using System;

namespace msclr.interop
{
    internal partial class UsedBurHandle : context_node_base, IDisposable
    {
        private unsafe SiSNewMillUsedBur* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.nyl();
        }

        /// <summary>
        /// With disposing true, nyl runs and then the context is disposed even if nyl throws;
        /// otherwise only nyl runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    nyl();
                }
                finally
                {
                    context.Dispose();
                }
            }
            else
            {
                // The managed context is left alone on this path, only nyl runs.
                nyl();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
