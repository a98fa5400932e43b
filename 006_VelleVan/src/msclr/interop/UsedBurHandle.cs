using System;

namespace msclr.interop
{
    internal partial class UsedBurHandle : context_node_base, IDisposable
    {
        private unsafe SiSNewMillUsedBur* toPtr;
        private readonly marshal_context context;

        private void m_free_resources()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// With disposing true, ReleaseNative runs and then the context is disposed even if ReleaseNative throws;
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
                // The managed context is left alone on this path, only ReleaseNative runs.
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
