/*
 * Owns one native SiSNewMillSelectBurSets pointer and frees it through the IDisposable pattern.
 * ReleaseNative passes a non-null pointer to Module1.hmn, then to Module1.delete, then clears it.
 * Dispose(true) also disposes the marshal context, while Dispose(false) touches only the native
 * pointer.
 */
using System;

namespace msclr.interop
{
    internal class BurSetsHandle : context_node_base, IDisposable
    {
        private unsafe SiSNewMillSelectBurSets* toPtr;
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
                    // Sitting in finally, this still runs when ReleaseNative throws, so the
                    // context is disposed either way.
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
            // Tells the GC not to run a finalizer for this object, since its cleanup has just run.
            GC.SuppressFinalize(this);
        }

        private unsafe void ReleaseNative()
        {
            SiSNewMillSelectBurSets* native = toPtr;
            if (native != null)
            {
                Module1.hmn(native);
                Module1.delete(native);
                toPtr = null;
            }
        }
    }
}
