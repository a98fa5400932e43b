/*
 * Owns one native SiSPortalComCaseInfo pointer and frees it through Dispose. ReleaseNative runs
 * two steps on a non-null pointer, DestroyAtlString and then Module1.delete, and clears the field
 * afterwards. Dispose(true) adds disposal of the marshal context, placed in a finally block.
 */
using System;

namespace msclr.interop
{
    internal class PortalComCaseInfoHandle : context_node_base, IDisposable
    {
        private unsafe SiSPortalComCaseInfo* toPtr;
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
                    // The context is disposed after the native block, whether or not ReleaseNative
                    // completed.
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
            SiSPortalComCaseInfo* native = toPtr;
            if (native != null)
            {
                // The pointer is cast to ATL.AtlCaseRef* for DestroyAtlString, which runs before delete frees
                // the memory.
                Module1.DestroyAtlString((ATL.AtlCaseRef*)native);
                Module1.delete(native);
                // Nulling the field keeps a repeated Dispose from running DestroyAtlString and
                // delete on memory already freed.
                toPtr = null;
            }
        }
    }
}
