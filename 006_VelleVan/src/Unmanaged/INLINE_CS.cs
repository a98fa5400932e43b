/*
 * Wraps native information blocks in disposable managed handles. Each handle class derives from
 * context_node_base, keeps an unmanaged pointer in toPtr next to a readonly marshal_context, and
 * implements IDisposable with the same two-level pattern. The public Dispose runs the virtual
 * Dispose(true) and then suppresses finalization. Dispose(bool) always frees the native block, and
 * only on the disposing path does it also dispose the marshal_context. Where ReleaseNative is
 * shown, it reads toPtr once, hands a non-null pointer to one or two Module1 routines, and then
 * clears the field so that repeated calls do nothing.
 */
namespace Unmanaged
{
    namespace interop
    {
        /// <summary>
        /// Owns one native SiSModelAnalysisItemInfo block through toPtr. Both branches of
        /// Dispose(bool) reach ReleaseNative, so the block is released whether or not the managed
        /// context is also disposed.
        /// </summary>
        internal class ModelAnalysisItemHandle : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Set to null once the block has been released. ReleaseNative tests this field, so a
            /// second release makes no native call.
            /// </summary>
            private unsafe SiSModelAnalysisItemInfo* toPtr;
            /// <summary>
            /// Readonly, so the same marshal_context stays with the handle for its whole life. It
            /// is disposed only when Dispose runs with disposing set to true.
            /// </summary>
            private readonly marshal_context context;

            /// <summary>
            /// Releases the native block at most once per successful call. A null pointer is
            /// skipped. A non-null one goes to Module1.kgr and then to Module1.delete, after which
            /// the field is cleared. Worked case: the first call with a live pointer makes both
            /// calls and nulls toPtr, and a second call sees null and returns.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                // Reads the field into a local once, so the null test and both calls below use the
                // same pointer value.
                SiSModelAnalysisItemInfo* native = toPtr;
                if (native != null)
                {
                    // kgr has to receive the pointer before Module1.delete does. Swapping the two
                    // lines would hand kgr a pointer that delete had already been given.
                    Module1.kgr(native);
                    Module1.delete(native);
                    // Clearing the field is what lets repeated Dispose calls skip the native
                    // calls. Without it, a second call would pass the same pointer to kgr and
                    // delete again.
                    toPtr = null;
                }
            }

            /// <summary>
            /// The attribute marks this method as able to handle corrupted-state exceptions, such
            /// as access violations raised inside native code. MarshalAs U1 fixes the bool's
            /// marshalled form at a single byte. Because the method is virtual, a derived handle
            /// can override it to add its own cleanup.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // The public Dispose passes true. In the usual dispose pattern, false is the
                // finalizer path, where other managed objects such as context may already have
                // been finalized and must not be touched.
                if (disposing)
                {
                    // try/finally keeps the marshal_context disposal running even if ReleaseNative
                    // throws. The exception still propagates once the finally block has run.
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Only the native block is released here. context is deliberately left alone
                    // on this path.
                    ReleaseNative();
                }
            }

            /// <summary>
            /// Public entry for deterministic cleanup. It takes the full disposing path, so the
            /// native block and the marshal_context are both released.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                // Reached only after Dispose(true) returns normally, so the runtime will not
                // finalize an object that is already cleaned up. If Dispose(true) throws, this
                // line is skipped and the object stays registered for finalization.
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleAlpha : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32BF block. Its release goes through ReleaseNative, which
            /// both Dispose branches call.
            /// </summary>
            private unsafe NativeBlock32BF* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Same shape as the other handles. With disposing true, the native block is released
            /// and then context is disposed in a finally. With false, only ReleaseNative runs.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // Runs first so the native block is released before the marshal_context is
                        // disposed. The finally still disposes context if this throws.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Non-disposing path: the native block is released while the managed context
                    // is left as it is.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                // Suppression follows the full release, so the runtime will not run a finalizer
                // for this object afterwards.
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSBlockShadeColorInfo block. It is built like the model-analysis handle, but
        /// its release routine is Module1.khq.
        /// </summary>
        internal class BlockShadeColorHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSBlockShadeColorInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Worked case: with toPtr non-null, the first call passes it to khq and then delete
            /// and sets toPtr to null. A second call finds null and returns without calling into
            /// Module1.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSBlockShadeColorInfo* native = toPtr;
                if (native != null)
                {
                    // khq takes the pointer while the field still holds it. Module1.delete
                    // receives the pointer only after khq returns.
                    Module1.khq(native);
                    Module1.delete(native);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // A throw from khq or delete still leaves context disposed, because the
                        // disposal sits in the finally below.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // With disposing false, native memory is still released so it is not lost, but
                    // the managed context is not disposed.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleBravo : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32E block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32E* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Disposes in two steps when disposing is true: the native block first, then the
            /// marshal_context in a finally so the second step cannot be skipped by an exception
            /// from the first.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // The finalizer-style path calls only ReleaseNative.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Passing true selects the branch that also disposes context.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSDentineBlockInfo block. Its ReleaseNative pairs Module1.kgs with
        /// Module1.delete.
        /// </summary>
        internal class DentineBlockHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSDentineBlockInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Empty case: if toPtr is already null, nothing is called and the method just returns.
            /// This makes calls from both Dispose branches, or repeated calls, harmless.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSDentineBlockInfo* native = toPtr;
                if (native != null)
                {
                    // kgs gets the pointer first, and delete receives it only after kgs returns.
                    // If kgs throws, delete is not reached and toPtr keeps its value.
                    Module1.kgs(native);
                    Module1.delete(native);
                    // Done last, after both native calls have returned, so the field is cleared
                    // only once release has finished.
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // Inside try, so the finally below disposes context whether or not this
                        // call throws.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Same native release as the disposing path, minus the context disposal.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                // Tells the runtime not to finalize this object now that its native block and
                // context are released.
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleCharlie : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32AC block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32AC* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Virtual, so a derived handle can extend cleanup. An override would normally call
            /// this method so that ReleaseNative and the context disposal still happen.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // The finally below runs even if this throws, so context is disposed on
                        // every exit from this branch.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Releases the native block without touching context.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSConfigPluginInfo block. Its release uses Module1.kgt followed by
        /// Module1.delete.
        /// </summary>
        internal class ConfigPluginHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSConfigPluginInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Idempotent once it completes: the pointer is checked, passed to kgt and delete, then
            /// cleared, so later calls from either Dispose branch do nothing.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSConfigPluginInfo* native = toPtr;
                if (native != null)
                {
                    // kgt comes first and Module1.delete last, so kgt never receives a pointer
                    // that delete has already been given.
                    Module1.kgt(native);
                    Module1.delete(native);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Chooses whether the marshal_context is disposed as well. Only a true argument
                // reaches that step.
                if (disposing)
                {
                    try
                    {
                        // Native release first; the finally then disposes the context even if this
                        // throws.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Non-disposing path: native release only.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Full cleanup path. After it returns normally, toPtr is null and context has been
                // disposed.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleDelta : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32AA block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32AA* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// The MarshalAs attribute fixes the bool parameter at one byte. The body follows the
            /// shared pattern: native release, then context disposal only when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // Wrapped in try so the context disposal below cannot be skipped.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // context is not disposed on this path.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                // Reached only if Dispose(true) returns normally.
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class ScanbodyTypeHandle : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a SiSScanbodyTypeInfo block, released through ReleaseNative.
            /// </summary>
            private unsafe SiSScanbodyTypeInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Both branches call ReleaseNative. They differ only in whether context is disposed
            /// afterwards.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // An exception here still lets the finally dispose context before it
                        // propagates.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Native release only; context is left alone.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Runs the branch that releases both the native block and context.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleEcho : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32CD block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32CD* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Marked so that corrupted-state exceptions from native code may be handled in this
            /// method. On the disposing path, the try/finally still guarantees the context disposal
            /// step.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // First step of the disposing path; its failure does not stop the context
                        // disposal.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Release without the context step.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSTiScanInfo block. Unlike the handles that call a routine and then
        /// Module1.delete, it releases with a single Module1.lco call.
        /// </summary>
        internal class TiScanHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSTiScanInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// One-call release. A non-null pointer goes to Module1.lco together with the constant
            /// 1u, and the field is then cleared. A null pointer returns at once.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSTiScanInfo* native = toPtr;
                if (native != null)
                {
                    // No Module1.delete call follows here; lco is the only call that receives the
                    // pointer.
                    Module1.lco(native, 1u);
                    // Once lco has returned, clearing the field makes a second ReleaseNative a
                    // no-op. If lco throws, the field keeps its value.
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // true adds the context disposal to the native release; false releases the native
                // block only.
                if (disposing)
                {
                    try
                    {
                        // A throw from lco leaves toPtr set, but context is still disposed by the
                        // finally.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Only lco is reached on this path; context is not disposed.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // After this returns, toPtr is null and context has been disposed.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleFoxtrot : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32CW block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32CW* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Shared dispose shape: a native release that always runs, plus a context disposal in
            /// a finally that runs only when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // Placed in try so its failure cannot skip the context disposal.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Native release without the context disposal.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class MaterialProcessingHandle : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a SiSMaterialProcessing block, released through ReleaseNative.
            /// </summary>
            private unsafe SiSMaterialProcessing* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Both branches release the native block; only the disposing branch also disposes
            /// context.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // Context disposal follows in the finally regardless of how this call
                        // exits.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // context stays undisposed on this path.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Full path: native block and context are both released.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleGolf : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32BA block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32BA* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Same two-branch dispose as the other handles in this namespace.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Native release only.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSScanBodyOnePieceInfo block. Like the Ti scan handle, it releases with a
        /// single Module1 call that takes the pointer and 1u.
        /// </summary>
        internal class ScanBodyOnePieceHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSScanBodyOnePieceInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// A null toPtr returns at once. Otherwise the pointer goes to Module1.lct with 1u, and
            /// the field is cleared afterwards.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSScanBodyOnePieceInfo* native = toPtr;
                if (native != null)
                {
                    // lct is the only call that receives the pointer; no separate delete follows.
                    Module1.lct(native, 1u);
                    // Cleared after lct returns, so a later call from either Dispose branch finds
                    // null and does nothing.
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Only the true branch disposes the marshal_context.
                if (disposing)
                {
                    try
                    {
                        // If lct throws, toPtr stays set, and the finally still disposes context.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Release through lct without disposing context.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Full disposing path; toPtr ends null once it returns normally.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleHotel : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32CC block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32CC* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// The native release runs on both branches; the context disposal runs only on the
            /// disposing branch, inside a finally.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class FilterOptionsItemHandle : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a SiSFilterOptionsItemInfo block, released through ReleaseNative.
            /// </summary>
            private unsafe SiSFilterOptionsItemInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// A disposing value of true releases the native block and then the marshal_context;
            /// false releases the native block only.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // context is not disposed here.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleIndia : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32AL block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32AL* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Shared pattern: the native release is guarded by a finally that disposes context
            /// when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class CerecGuideTypeHandle : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a SiSCerecGuideTypeInfo block, released through ReleaseNative.
            /// </summary>
            private unsafe SiSCerecGuideTypeInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Both branches call ReleaseNative; the disposing branch adds the context disposal.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        // Any exception here propagates only after the finally has disposed
                        // context.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleJuliet : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32K block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32K* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// The same two-branch release as the neighbouring handles.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleKilo : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32DC block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32DC* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Releases the native block, and disposes context too when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleLima : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32DD block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32DD* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Releases the native block, and disposes context too when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSCaseDetailsRestorationElementInfo block. Its release pairs Module1.khr with
        /// Module1.delete.
        /// </summary>
        internal class CaseDetailsRestorationElementHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSCaseDetailsRestorationElementInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Worked case: a live pointer is passed to khr, then to delete, and the field becomes
            /// null. A repeat call sees null and makes no Module1 call.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSCaseDetailsRestorationElementInfo* native = toPtr;
                if (native != null)
                {
                    // khr must run before delete; delete is the last call to receive the pointer.
                    Module1.khr(native);
                    Module1.delete(native);
                    // Cleared only after both calls return. If either throws, the field still
                    // holds the pointer.
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // The true branch adds disposal of context after the native release.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Native release only, with context left as is.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                // Selects the path that also disposes context.
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleMike : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32G block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32G* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Releases the native block on both branches, and disposes context on the disposing
            /// branch.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSCaseDetailsRestorationInfo block. Its release pairs Module1.khb with
        /// Module1.delete.
        /// </summary>
        internal class CaseDetailsRestorationHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSCaseDetailsRestorationInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Skips a null pointer. Otherwise it calls khb and then delete, and clears toPtr so
            /// that repeated disposal does nothing.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSCaseDetailsRestorationInfo* native = toPtr;
                if (native != null)
                {
                    // khb receives the pointer before delete does; keep this order.
                    Module1.khb(native);
                    Module1.delete(native);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Only a true argument disposes the marshal_context.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // The non-disposing path still frees the native block through khb and delete.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleNovember : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32H block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32H* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Same two-branch release as the other handles.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSParameterPresetsInfo block. Its release pairs Module1.khs with
        /// Module1.delete.
        /// </summary>
        internal class ParameterPresetsHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSParameterPresetsInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Null-guarded and cleared after use, so both Dispose branches and repeated calls can
            /// share it.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSParameterPresetsInfo* native = toPtr;
                if (native != null)
                {
                    // khs gets the pointer before Module1.delete; reversing the order would hand
                    // khs a pointer already given to delete.
                    Module1.khs(native);
                    Module1.delete(native);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // The disposing flag decides whether context is disposed after the native release.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // context is not disposed on this path.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                // Reached only if Dispose(true) completed.
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleOscar : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32BP block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32BP* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Shared pattern: the native release always runs, and the context disposal runs in a
            /// finally only when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSParameterSetDTOInfo block. Its release pairs Module1.khc with
        /// Module1.delete.
        /// </summary>
        internal class ParameterSetDtoHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSParameterSetDTOInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Same guard, two calls and clearing as the other two-call handles: khc first, then
            /// delete, then toPtr set to null.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSParameterSetDTOInfo* native = toPtr;
                if (native != null)
                {
                    // The ordering keeps delete as the final call on the pointer.
                    Module1.khc(native);
                    Module1.delete(native);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Only the true branch disposes context.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Native release without the context step.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandlePapa : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32BQ block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32BQ* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Releases the native block, and disposes context too when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSImplantInfo block, released by a single Module1.ldk call.
        /// </summary>
        internal class ImplantHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSImplantInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// A null toPtr returns immediately. Otherwise the pointer is passed to ldk with 1u and
            /// then cleared.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSImplantInfo* native = toPtr;
                if (native != null)
                {
                    // The only call that receives the pointer; no delete follows.
                    Module1.ldk(native, 1u);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Adds the context disposal on the true branch.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Release through ldk, without disposing context.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                // Stops finalization once the full release has returned.
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleQuebec : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32AN block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32AN* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// The same two-branch dispose as the other handles.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSMultiUnitAbutmentInfo block, released by a single Module1.ldn call.
        /// </summary>
        internal class MultiUnitAbutmentHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSMultiUnitAbutmentInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// A null toPtr returns immediately. Otherwise the pointer is passed to ldn with 1u,
            /// and the field is cleared after ldn returns.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSMultiUnitAbutmentInfo* native = toPtr;
                if (native != null)
                {
                    // ldn is the only call that receives the pointer; no separate delete follows.
                    Module1.ldn(native, 1u);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Only a true argument disposes context after the native release.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleRomeo : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeBlock32BI block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeBlock32BI* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Releases the native block, and disposes context too when disposing is true.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSAdhesiveCapInfo block, released by a single Module1.ldq call.
        /// </summary>
        internal class AdhesiveCapHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSAdhesiveCapInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// A null toPtr returns immediately. Otherwise the pointer is passed to ldq with 1u,
            /// and the field is cleared so a second call does nothing.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSAdhesiveCapInfo* native = toPtr;
                if (native != null)
                {
                    // If ldq throws, toPtr is not cleared.
                    Module1.ldq(native, 1u);
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // The true branch adds the context disposal after the native release.
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // ldq only; context stays undisposed.
                    ReleaseNative();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                global::System.GC.SuppressFinalize(this);
            }
        }

        internal partial class RawHandleSierra : context_node_base, global::System.IDisposable
        {
            /// <summary>
            /// Pointer to a NativeInfoRomeo block, released through ReleaseNative.
            /// </summary>
            private unsafe NativeInfoRomeo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Same two-branch dispose as the other handles.
            /// </summary>
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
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
                global::System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Owns one SiSTiBaseConnectionInfo block, released by a single Module1.ldt call.
        /// </summary>
        internal class TiBaseConnectionHandle : context_node_base, global::System.IDisposable
        {
            private unsafe SiSTiBaseConnectionInfo* toPtr;
            private readonly marshal_context context;

            /// <summary>
            /// Worked case: a live pointer is passed to ldt with 1u and the field becomes null. A
            /// second call sees null and makes no Module1 call.
            /// </summary>
            private unsafe void ReleaseNative()
            {
                SiSTiBaseConnectionInfo* native = toPtr;
                if (native != null)
                {
                    // ldt is the only call that receives the pointer.
                    Module1.ldt(native, 1u);
                    // Clearing after ldt returns is what makes repeated disposal a no-op.
                    toPtr = null;
                }
            }

            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // true also disposes the marshal_context; false releases the native block only.
                if (disposing)
                {
                    try
                    {
                        // The finally disposes context even if ldt throws.
                        ReleaseNative();
                    }
                    finally
                    {
                        ((global::System.IDisposable)context).Dispose();
                    }
                }
                else
                {
                    // Native release only, with context untouched.
                    ReleaseNative();
                }
            }

            /// <summary>
            /// Full cleanup: native block released, then context disposed, then finalization
            /// suppressed.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                // Skipped if Dispose(true) throws, leaving the object registered for finalization.
                global::System.GC.SuppressFinalize(this);
            }
        }
    }
}
