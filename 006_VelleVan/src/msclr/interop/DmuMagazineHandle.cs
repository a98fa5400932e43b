/*
 * Keeps one native SiSDMUMagazine pointer and releases it on disposal. ReleaseNative hands a
 * non-null pointer to Module1.hmu, then to Module1.delete, and clears the field. Dispose(true)
 * releases the native block and then the marshal context; Dispose(false) leaves the context alone.
 */
using System;

namespace msclr.interop
{
    internal class DmuMagazineHandle : context_node_base, IDisposable
    {
        private unsafe SiSDMUMagazine* toPtr;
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
                // With disposing false, managed members such as the context are not used; only the
                // native pointer is released.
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
            SiSDMUMagazine* native = toPtr;
            if (native != null)
            {
                Module1.hmu(native);
                Module1.delete(native);
                toPtr = null;
            }
        }
    }
}
