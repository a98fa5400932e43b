/*
 * Disposal code for eleven marshaler classes. Each holds a pointer to a native target struct in
 * toPtr and a marshal_context. All follow one two-path pattern: Dispose() runs Dispose(true) and
 * suppresses finalization, while the finalizer runs Dispose(false). The true path releases the
 * native target and then, in a finally block, disposes the context, so the context is disposed
 * even if the release throws. The false path releases only the native target, because the managed
 * context may already have been finalized. Where ReleaseTarget is defined, it frees toPtr with
 * NativeHeap.Delete and sets it to null.
 */
using System;

namespace msclr.interop
{
    internal partial class RestorationCreateDataMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native target owned by this marshaler; freed through ReleaseTarget on both dispose
        /// paths.
        /// </summary>
        private unsafe SRestorationCreateData* toPtr;
        /// <summary>
        /// Readonly, so it stays one object for the marshaler's lifetime; only the Dispose(true)
        /// path disposes it.
        /// </summary>
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // If this throws, the finally below still disposes the context before the
                    // exception leaves.
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                ReleaseTarget();
            }
        }

        /// <summary>
        /// Finalizer path: frees native memory only, leaving the managed context to its own
        /// finalization.
        /// </summary>
        ~RestorationCreateDataMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is suppressed, so the GC will not call
            // Dispose(false) again.
            GC.SuppressFinalize(this);
        }
    }

    internal partial class ValueDataMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Points to the native SiSValueData this marshaler owns.
        /// </summary>
        private unsafe SiSValueData* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                // On the finalizer path only the native block is freed; the context is not
                // touched.
                ReleaseTarget();
            }
        }

        ~ValueDataMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization keeps the GC from running the false path after an explicit
            // dispose.
            GC.SuppressFinalize(this);
        }
    }

    internal partial class ToolListMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native tool list owned here until ReleaseTarget frees it.
        /// </summary>
        private unsafe ToolListNative* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Release comes first; the context is disposed afterwards in the finally,
                    // whatever happens.
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                ReleaseTarget();
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called.
        /// </summary>
        ~ToolListMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal partial class CaiValueDataMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native SiSCAIValueData owned by this marshaler.
        /// </summary>
        private unsafe SiSCAIValueData* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The try/finally guarantees the context is disposed even if the release
                    // throws.
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                ReleaseTarget();
            }
        }

        /// <summary>
        /// Finalizer route frees only the unmanaged target.
        /// </summary>
        ~CaiValueDataMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owns a native SiSShowLiveImageParams and frees it with NativeHeap.Delete.
    /// </summary>
    internal class ShowLiveImageParamsMarshaler : context_node_base, IDisposable
    {
        private unsafe SiSShowLiveImageParams* toPtr;
        private readonly marshal_context context;

        /// <summary>
        /// Copies toPtr into a local, deletes it and clears the field. A second call sees null and
        /// does nothing.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSShowLiveImageParams* pTarget = toPtr;
            // Covers both a target that was never set and one already freed.
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                // Clearing the field is what stops a later call from deleting the same block
                // twice.
                toPtr = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                // Finalizer path: native release only.
                ReleaseTarget();
            }
        }

        ~ShowLiveImageParamsMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running once disposal has been done explicitly.
            GC.SuppressFinalize(this);
        }
    }

    internal partial class CamValueDataMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native SiSCAMValueData owned here.
        /// </summary>
        private unsafe SiSCAMValueData* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // If this throws, the finally still disposes the context.
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                ReleaseTarget();
            }
        }

        /// <summary>
        /// Reached only when Dispose was not called.
        /// </summary>
        ~CamValueDataMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal partial class MarginToolListMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native margin tool list owned here.
        /// </summary>
        private unsafe MarginToolListNative* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                // Without disposing, only unmanaged memory is freed.
                ReleaseTarget();
            }
        }

        ~MarginToolListMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owns a native SiSNewMillInfoParams, freed with NativeHeap.Delete.
    /// </summary>
    internal class NewMillInfoParamsMarshaler : context_node_base, IDisposable
    {
        private unsafe SiSNewMillInfoParams* toPtr;
        private readonly marshal_context context;

        /// <summary>
        /// Deletes through a local copy and then nulls toPtr, so repeat calls do nothing.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSNewMillInfoParams* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                // Reset after deletion so that neither dispose path frees this block again.
                toPtr = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Release first; context disposal follows in the finally.
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                ReleaseTarget();
            }
        }

        ~NewMillInfoParamsMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal partial class NewMillInfoResponseMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native SiSNewMillInfoResponse owned by this marshaler.
        /// </summary>
        private unsafe SiSNewMillInfoResponse* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                // Finalizer path leaves the managed context alone.
                ReleaseTarget();
            }
        }

        ~NewMillInfoResponseMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owns a native SiSNewMillUpdateProgressParams, freed with NativeHeap.Delete.
    /// </summary>
    internal class NewMillUpdateProgressMarshaler : context_node_base, IDisposable
    {
        private unsafe SiSNewMillUpdateProgressParams* toPtr;
        private readonly marshal_context context;

        /// <summary>
        /// Same null-guarded delete-and-clear as the other local ReleaseTarget methods, so a second
        /// call has no effect.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSNewMillUpdateProgressParams* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                // Cleared so the block is never deleted twice.
                toPtr = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                ReleaseTarget();
            }
        }

        ~NewMillUpdateProgressMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal partial class RestorationElementInitMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// Native NativeBlock32BZ target owned by this marshaler.
        /// </summary>
        private unsafe NativeBlock32BZ* toPtr;
        private readonly marshal_context context;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseTarget();
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                // On finalization only the native target is released.
                ReleaseTarget();
            }
        }

        ~RestorationElementInitMarshaler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses the finalizer once explicit disposal has run.
            GC.SuppressFinalize(this);
        }
    }
}
