/*
 * Warning 1591 (missing XML doc comment) is switched off, and the file defines owner objects that
 * each pair one native struct pointer, toPtr, with a marshal_context. Every owner uses the same
 * dispose pattern: Dispose() runs Dispose(true) and then suppresses finalization. Dispose(true)
 * releases the native target inside a try and disposes the context in a finally, while
 * Dispose(false) and this_dtor release only the target. Where ReleaseTarget is defined here, it
 * reads toPtr once, frees the struct only when the pointer is non-null, then sets toPtr to null,
 * so repeated release does nothing. Freeing uses either a single Delete call with the argument 1u,
 * or a Destroy call followed by Delete on the raw pointer.
 */
#pragma warning disable 1591

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    /// <summary>
    /// This class manages the lifetime of an object returned by marshal_as or marshal_string.
    /// </summary>
    internal unsafe class BlockColorInfoOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Native struct held by this owner. Null means nothing is held or it has already been
        /// released.
        /// </summary>
        private SiSBlockColorInfo* toPtr;
        /// <summary>
        /// Readonly, so one context serves the owner's whole life. It is disposed only on the
        /// Dispose(true) path, never by this_dtor or Dispose(false).
        /// </summary>
        private readonly marshal_context context;

        /// <summary>
        /// Destructor-style hook that frees the native struct alone, by the same route as
        /// Dispose(false).
        /// </summary>
        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            // toPtr is read into a local and cleared after the delete. A second call, for example
            // Dispose after this_dtor, therefore sees null and skips the delete.
            SiSBlockColorInfo* target = toPtr;
            if (target != null)
            {
                // A single native call handles this struct, with 1u as its second argument, unlike
                // the Destroy-then-Delete pairs in other owners here.
                NativeMethods.DeleteBlockColorInfo(target, 1u);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // On the explicit path the context is still a live managed object and can be disposed.
            // From a finalizer it may already have been collected, so only the native struct is
            // freed.
            if (disposing)
            {
                try
                {
                    // If the native release throws, the finally block still disposes the context
                    // before the exception moves on.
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

        public void Dispose()
        {
            Dispose(true);
            // Called after cleanup so the runtime skips any finalizer for this already released
            // object.
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class ZnNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32B pointer. All three dispose paths of this owner go through
        /// ReleaseTarget for it.
        /// </summary>
        private NativeBlock32B* toPtr;
        private readonly marshal_context context;

        /// <summary>
        /// Releases the target only; the context is left untouched.
        /// </summary>
        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Target first, context in the finally, so the context is disposed whether or
                    // not the release succeeds.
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

        public void Dispose()
        {
            // Trace: Dispose() calls Dispose(true), which releases the target, then disposes the
            // context. SuppressFinalize runs last.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSBlockCompanyInfo, released in two native calls on the same pointer.
    /// </summary>
    internal unsafe class BlockCompanyInfoOwner : context_node_base, IDisposable
    {
        private SiSBlockCompanyInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSBlockCompanyInfo* target = toPtr;
            if (target != null)
            {
                // DestroyBlockCompanyInfo receives the typed pointer first, and Delete gets the
                // same address as void* afterwards. toPtr is cleared only after both, so an
                // exception in either leaves it set.
                NativeMethods.DestroyBlockCompanyInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Explicit dispose releases the target, then disposes the context in the finally.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class VkNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32C pointer, released through ReleaseTarget on every dispose path.
        /// </summary>
        private NativeBlock32C* toPtr;
        private readonly marshal_context context;

        /// <summary>
        /// Frees only the target and never the context.
        /// </summary>
        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // An exception here still reaches the finally, so the context is disposed
                    // before the exception propagates.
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

        public void Dispose()
        {
            // Dispose(true) is what makes the context go away as well. Calling only this_dtor
            // would leave the context alive.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSBlockInfo, freed by DestroyBlockInfo and then Delete.
    /// </summary>
    internal unsafe class BlockInfoOwner : context_node_base, IDisposable
    {
        private SiSBlockInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            // Example: with toPtr non-null the first release runs both calls and nulls it. A later
            // Dispose(false) then finds null and calls neither.
            SiSBlockInfo* target = toPtr;
            if (target != null)
            {
                NativeMethods.DestroyBlockInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The disposing flag separates an explicit Dispose, which may touch context, from a
            // finalizer-style call that must not.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class VqNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32D pointer; it is released through ReleaseTarget.
        /// </summary>
        private NativeBlock32D* toPtr;
        private readonly marshal_context context;

        /// <summary>
        /// Same release as Dispose(false).
        /// </summary>
        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Finalizer-style path: no managed members are touched, only the native target.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSBridgeElementInfo, freed by a single DeleteBridgeElementInfo call.
    /// </summary>
    internal unsafe class BridgeElementInfoOwner : context_node_base, IDisposable
    {
        private SiSBridgeElementInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSBridgeElementInfo* target = toPtr;
            if (target != null)
            {
                // Nulling toPtr straight after the call keeps a repeat release from handing the
                // same address to DeleteBridgeElementInfo again.
                NativeMethods.DeleteBridgeElementInfo(target, 1u);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Only the native side is freed, because context may no longer be usable here.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class ZqNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32F pointer.
        /// </summary>
        private NativeBlock32F* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            // Releases the target without disposing the context.
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Context is left alone on this path; only the target is released.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSRestorationElement, freed by one DeleteRestorationElement call with 1u as its
    /// second argument.
    /// </summary>
    internal unsafe class RestorationElementOwner : context_node_base, IDisposable
    {
        private SiSRestorationElement* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSRestorationElement* target = toPtr;
            if (target != null)
            {
                // The null check before the call means an owner whose toPtr was never set, or was
                // already released, makes no native call.
                NativeMethods.DeleteRestorationElement(target, 1u);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class GqNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32BY pointer.
        /// </summary>
        private NativeBlock32BY* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Release and context disposal are ordered so the context goes last, in the
                    // finally.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSCaseRestorationInfo, released by DestroyCaseRestorationInfo followed by
    /// Delete.
    /// </summary>
    internal unsafe class CaseRestorationInfoOwner : context_node_base, IDisposable
    {
        private SiSCaseRestorationInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSCaseRestorationInfo* target = toPtr;
            if (target != null)
            {
                // If DestroyCaseRestorationInfo throws, Delete and the nulling are skipped. toPtr
                // stays set, and Dispose(true) still disposes the context in its finally.
                NativeMethods.DestroyCaseRestorationInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class GrNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32J pointer.
        /// </summary>
        private NativeBlock32J* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Native target only; context is not touched here.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSCaseInfo, released by DestroyCaseInfo and then Delete on the raw address.
    /// </summary>
    internal unsafe class CaseInfoOwner : context_node_base, IDisposable
    {
        private SiSCaseInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSCaseInfo* target = toPtr;
            if (target != null)
            {
                // The typed destroy call comes first, Delete last, and toPtr is nulled only once
                // both have returned.
                NativeMethods.DestroyCaseInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class XoNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32I pointer.
        /// </summary>
        private NativeBlock32I* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            // After this call both the target and the context have been released, and finalization
            // is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class ConfigInfoOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned SiSConfigInfo pointer, released through ReleaseTarget.
        /// </summary>
        private SiSConfigInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Finalizer-style path that leaves the context alone.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class YmNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32W pointer.
        /// </summary>
        private NativeBlock32W* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Even when this throws, the finally still disposes context.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class RangeInfoOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned SiSRangeInfo pointer, released through ReleaseTarget.
        /// </summary>
        private SiSRangeInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Only the target is released on this path.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class UzNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32BV pointer.
        /// </summary>
        private NativeBlock32BV* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            // Dispose(true) covers target and context, then SuppressFinalize stops any later
            // finalizer run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSConfigParametersInfo, released by DestroyConfigParametersInfo followed by
    /// Delete.
    /// </summary>
    internal unsafe class ConfigParametersInfoOwner : context_node_base, IDisposable
    {
        private SiSConfigParametersInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSConfigParametersInfo* target = toPtr;
            if (target != null)
            {
                // Both calls use the pointer copied into target, and toPtr is cleared only after
                // Delete returns.
                NativeMethods.DestroyConfigParametersInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class WxNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32Z pointer.
        /// </summary>
        private NativeBlock32Z* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // The context is skipped here, because during finalization it may already be gone.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class DesignModeInfoOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned SiSDesignModeInfo pointer, released through ReleaseTarget.
        /// </summary>
        private SiSDesignModeInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Native target only, context untouched.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class XuNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32AD pointer.
        /// </summary>
        private NativeBlock32AD* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            // Explicit cleanup of both target and context, followed by SuppressFinalize.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSDeviceInfo, released by DestroyDeviceInfo and then Delete.
    /// </summary>
    internal unsafe class DeviceInfoOwner : context_node_base, IDisposable
    {
        private SiSDeviceInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSDeviceInfo* target = toPtr;
            if (target != null)
            {
                // Example: Dispose() followed by this_dtor frees once. The first call nulls toPtr,
                // so the second finds null and makes no native call.
                NativeMethods.DestroyDeviceInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe partial class WkNativeOwner : context_node_base, IDisposable
    {
        /// <summary>
        /// Owned NativeBlock32AG pointer.
        /// </summary>
        private NativeBlock32AG* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                // Native target only; the context is not disposed on this path.
                ReleaseTarget();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owner for a SiSLayerInfo, released by DestroyLayerInfo and then Delete.
    /// </summary>
    internal unsafe class LayerInfoOwner : context_node_base, IDisposable
    {
        private SiSLayerInfo* toPtr;
        private readonly marshal_context context;

        private void this_dtor()
        {
            ReleaseTarget();
        }

        private void ReleaseTarget()
        {
            SiSLayerInfo* target = toPtr;
            if (target != null)
            {
                // A typed destroy first, then Delete on the void* address, then toPtr is nulled so
                // any repeat release is a no-op.
                NativeMethods.DestroyLayerInfo(target);
                NativeMethods.Delete((void*)target);
                toPtr = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after Dispose(true) means no finalizer-style release is
            // queued for this owner.
            GC.SuppressFinalize(this);
        }
    }
}
