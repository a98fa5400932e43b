/*
 * Owns one native SiSNewMillSelectionListResponse pointer. ReleaseNative makes one call,
 * Module1.hsj with the pointer and 1u, with no separate delete, and then clears the field.
 * Dispose(true) disposes the marshal context after that call; Dispose(false) does not touch it.
 */
using System;

namespace msclr.interop
{
    internal class SelectionListResponseHandle : context_node_base, IDisposable
    {
        private unsafe SiSNewMillSelectionListResponse* toPtr;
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
            SiSNewMillSelectionListResponse* ptr = toPtr;
            if (ptr != null)
            {
                Module1.hsj(ptr, 1u);
                // Clearing the field keeps a repeated Dispose from passing the same pointer to hsj
                // twice.
                toPtr = null;
            }
        }
    }
}
