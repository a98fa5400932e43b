/*
 * Keeps one native SiSMessageGUINewMillSelectionListData pointer and frees it on disposal.
 * ReleaseNative calls Module1.hnd and then Module1.delete on a non-null pointer and clears the
 * field. Dispose(true) also disposes the marshal context; the public Dispose then suppresses
 * finalization.
 */
using System;

namespace msclr.interop
{
    internal class SelectionListDataHandle : context_node_base, IDisposable
    {
        private unsafe SiSMessageGUINewMillSelectionListData* toPtr;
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
            SiSMessageGUINewMillSelectionListData* native = toPtr;
            if (native != null)
            {
                Module1.hnd(native);
                Module1.delete(native);
                // After this, the null check above stops a second Dispose from releasing the same
                // block again.
                toPtr = null;
            }
        }
    }
}
