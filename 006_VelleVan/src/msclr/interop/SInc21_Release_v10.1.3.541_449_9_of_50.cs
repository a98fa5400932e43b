/*
 * Wraps natively allocated structures in disposable handle classes. Each handle holds a raw
 * pointer to one native block and a marshal_context. Explicit disposal frees the native block and
 * then the context, while the Dispose(false) path frees only the native block. Where Release
 * appears here, it runs a type-specific Module1 destroy routine, frees the block with
 * Module1.delete and clears the pointer, so later calls do nothing. SiCAPIMessageGUIStepMenuLevel2
 * receives native step-menu messages through a delegate proxy, copies each one into its stored
 * message, converts the reply into a managed SiSMessageGUIMenuData and raises it. The
 * VelleVan.Consts classes only carry public fields between callers and have no behavior.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using NLog;
using VelleVan.Consts;

#pragma warning disable 1591

namespace msclr.interop
{
	internal partial class NativeAarHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Raw pointer to the native block this handle owns. The garbage collector does not track
		/// the memory behind it, so it is freed only through Release, reached from Dispose or
		/// Destroy.
		/// </summary>
		private unsafe NativeBlock32CU* toPtr;
		/// <summary>
		/// Managed marshal context tied to this handle. It is disposed only when disposing is true,
		/// never on the finalizer path, because it is itself a managed object.
		/// </summary>
		private readonly marshal_context context;

		/// <summary>
		/// Private alias that forwards straight to Release and adds no steps of its own.
		/// </summary>
		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// disposing is true for an explicit Dispose call and false on the finalizer path. In the
		/// true branch the context is disposed in a finally block, so it is released even if
		/// freeing the native block throws. The bool parameter is marshalled as a single byte (U1).
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// The native block is freed before the context, so the context is still alive
					// while Release runs.
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				// Finalizer path: only unmanaged memory is touched here, since other managed
				// objects such as the context may already have been finalized in any order.
				Release();
			}
		}

		public void Dispose()
		{
			// Passing true selects the branch that also disposes the marshal context.
			Dispose(true);
			// SuppressFinalize is reached only if Dispose(true) returns normally. If Release
			// throws, the object stays queued for finalization and Release runs again there.
			System.GC.SuppressFinalize(this);
		}
	}

	internal class ListInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Pointer to the native SiSListInfo block. A null value means there is nothing to free,
		/// either because nothing was attached or because Release already ran.
		/// </summary>
		private unsafe SiSListInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Copies the pointer to a local, tears down the structure with DestroyListInfo, frees the
		/// memory with Module1.delete and then nulls the field. A null field skips all three steps,
		/// so calling Release twice causes no double free.
		/// </summary>
		private unsafe void Release()
		{
			SiSListInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				// The destroy routine runs first, while the block is still valid memory; delete
				// then releases the block itself.
				Module1.DestroyListInfo(delete_me);
				Module1.delete((void*)delete_me);
				// Clearing the field is what makes Release idempotent across Destroy,
				// Dispose(true) and the finalizer path.
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Same split as the other handles: native block first, context in the finally
					// block.
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeAehHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Raw native pointer of type NativeBlock32AS; its release routine is part of the partial
		/// class rather than this file.
		/// </summary>
		private unsafe NativeBlock32AS* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Identical disposing logic to NativeAarHandle: the context is disposed only on the
		/// explicit path.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class StackAdditionalInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSStackAdditionalInfo block; Release nulls it after freeing.
		/// </summary>
		private unsafe SiSStackAdditionalInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Follows the same read, destroy, delete, clear order as ListInfoHandle, but uses
		/// DestroyStackAdditionalInfo for the teardown.
		/// </summary>
		private unsafe void Release()
		{
			SiSStackAdditionalInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyStackAdditionalInfo(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Prevents a second, finalizer-driven Release after a successful explicit dispose.
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeAdgHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeBlock32CJ pointer, freed through the partial class's Release.
		/// </summary>
		private unsafe NativeBlock32CJ* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class StackBlockInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSStackBlockInfo block.
		/// </summary>
		private unsafe SiSStackBlockInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// With a null pointer Release returns without calling Module1 at all. Otherwise
		/// DestroyStackBlockInfo runs, then delete, then the field is cleared.
		/// </summary>
		private unsafe void Release()
		{
			SiSStackBlockInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyStackBlockInfo(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeAdjHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeBlock32CK pointer.
		/// </summary>
		private unsafe NativeBlock32CK* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class MultiblockAdapterItemInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSMultiblockAdapterItemInfo pointer, released through Release on both disposal
		/// paths.
		/// </summary>
		private unsafe SiSMultiblockAdapterItemInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// The context is disposed in the finally block whether or not Release succeeds.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeAdmHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeBlock32BJ pointer.
		/// </summary>
		private unsafe NativeBlock32BJ* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class ImplantConnectionTypeInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSImplantConnectionTypeInfo pointer.
		/// </summary>
		private unsafe SiSImplantConnectionTypeInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeAdpHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeBlock32AM pointer.
		/// </summary>
		private unsafe NativeBlock32AM* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class ArgumentDataHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSArgumentData block.
		/// </summary>
		private unsafe SiSArgumentData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Same clear-after-free sequence as the other non-partial handles.
		/// </summary>
		private unsafe void Release()
		{
			SiSArgumentData* delete_me = toPtr;
			if (delete_me != null)
			{
				// The block is passed to DestroyCaseRef as an ATL.AtlCaseRef pointer. The cast
				// changes only the pointer type, not the address, so the destroy routine works on
				// the same memory that delete frees next.
				Module1.DestroyCaseRef((ATL.AtlCaseRef*)delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeWzHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeWz pointer.
		/// </summary>
		private unsafe NativeWz* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class SidePanelOptionsHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// This handle names its pointer unmanagedToPtr instead of toPtr. Release reads and clears
		/// this field, so any code touching the pointer must use this name.
		/// </summary>
		private unsafe SiSSidePanelOptions* unmanagedToPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Tears down the options with DestroySidePanelOptions, frees the block and resets
		/// unmanagedToPtr to null, so repeated calls are harmless.
		/// </summary>
		private unsafe void Release()
		{
			SiSSidePanelOptions* delete_me = unmanagedToPtr;
			if (delete_me != null)
			{
				Module1.DestroySidePanelOptions(delete_me);
				Module1.delete((void*)delete_me);
				unmanagedToPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class SidePanelLabelValueInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSSidePanelLabelValueInfo block.
		/// </summary>
		private unsafe SiSSidePanelLabelValueInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Teardown uses DestroySidePanelLabelValueInfo before delete, then clears the field.
		/// </summary>
		private unsafe void Release()
		{
			SiSSidePanelLabelValueInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroySidePanelLabelValueInfo(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeAekHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeBlock32CI pointer.
		/// </summary>
		private unsafe NativeBlock32CI* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class SelectionListKeyHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiCSelectionListKey pointer.
		/// </summary>
		private unsafe SiCSelectionListKey* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class MessageGUISelectionListDataHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSMessageGUISelectionListData block.
		/// </summary>
		private unsafe SiSMessageGUISelectionListData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// DestroyMessageGUISelectionListData runs before delete, and the field is nulled last.
		/// </summary>
		private unsafe void Release()
		{
			SiSMessageGUISelectionListData* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyMessageGUISelectionListData(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class MenuKeyHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiCMenuKey pointer.
		/// </summary>
		private unsafe SiCMenuKey* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class MessageGUIMenuDataHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSMessageGUIMenuData block, the native counterpart of the managed type that the
		/// step-menu handler raises.
		/// </summary>
		private unsafe SiSMessageGUIMenuData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Uses DestroyMessageGUIMenuData and then delete, and nulls the pointer so the finalizer
		/// path cannot free it a second time.
		/// </summary>
		private unsafe void Release()
		{
			SiSMessageGUIMenuData* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyMessageGUIMenuData(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class ThumbnailResponseInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSThumbnailResponseInfo block.
		/// </summary>
		private unsafe SiSThumbnailResponseInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		private unsafe void Release()
		{
			SiSThumbnailResponseInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				// As in ArgumentDataHandle, this block is torn down through DestroyCaseRef by
				// viewing it as an ATL.AtlCaseRef pointer.
				Module1.DestroyCaseRef((ATL.AtlCaseRef*)delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class AddDeviceInfoResponseHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSAddDeviceInfoResponse pointer.
		/// </summary>
		private unsafe SiSAddDeviceInfoResponse* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class ToothSelectorItemResponseInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSToothSelectorItemResponseInfo block.
		/// </summary>
		private unsafe SiSToothSelectorItemResponseInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// DestroyToothSelectorItemResponseInfo, then delete, then clear; a null field makes the
		/// call a no-op.
		/// </summary>
		private unsafe void Release()
		{
			SiSToothSelectorItemResponseInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyToothSelectorItemResponseInfo(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class DragDropFileInfoHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSDragDropFileInfo block.
		/// </summary>
		private unsafe SiSDragDropFileInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Frees through DestroyDragDropFileInfo and delete, in that order, and clears the field
		/// afterwards.
		/// </summary>
		private unsafe void Release()
		{
			SiSDragDropFileInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyDragDropFileInfo(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal class MessageWFASelectionListDataHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned native SiSMessageWFASelectionListData block, separate from the managed class of
		/// the same name in VelleVan.Consts.
		/// </summary>
		private unsafe SiSMessageWFASelectionListData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// DestroyMessageWFASelectionListData runs before the memory is deleted, and the pointer is
		/// reset to null last.
		/// </summary>
		private unsafe void Release()
		{
			SiSMessageWFASelectionListData* delete_me = toPtr;
			if (delete_me != null)
			{
				Module1.DestroyMessageWFASelectionListData(delete_me);
				Module1.delete((void*)delete_me);
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class MessageWFAMenuSelectedDataHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned SiSMessageWFAMenuSelectedData pointer.
		/// </summary>
		private unsafe SiSMessageWFAMenuSelectedData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	internal partial class NativeBzyHandle : context_node_base, System.IDisposable
	{
		/// <summary>
		/// Owned NativeBzy pointer; the last handle in this group follows the same disposal pattern
		/// as the rest.
		/// </summary>
		private unsafe NativeBzy* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}

#pragma warning restore 1591

namespace VelleVan
{
	/// <summary>
	/// Handler for the native GUI step-menu level 2 message, surfacing each arrival as a managed
	/// SiSMessageGUIMenuData.
	/// </summary>
	public class SiCAPIMessageGUIStepMenuLevel2
		: SiCAPIMessageHandler<VelleVan.Consts.SiSMessageGUIMenuData>
	{
		/// <summary>
		/// Untyped entry point: it forwards to the typed Post overload only when the runtime type
		/// is exactly SiSMessageGUIMenuData. A derived type fails the GetType equality check and
		/// throws, and a null obj throws NullReferenceException from GetType.
		/// </summary>
		public override void Post(object obj)
		{
			if (obj.GetType() == typeof(VelleVan.Consts.SiSMessageGUIMenuData))
			{
				Post((VelleVan.Consts.SiSMessageGUIMenuData)obj);
			}
			else
			{
				// Any other argument type is rejected here rather than cast, so a wrong type never
				// reaches the typed overload.
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Supplies the delegate that native code invokes for each message. The delegate is bound
		/// to the virtual proxy method, so an override in a subclass receives the calls.
		/// </summary>
		protected override unsafe Delegate CreateProxy()
		{
			return new MsgProxy(proxy);
		}

		/// <summary>
		/// Called with a pointer to the incoming native message. It first copies the message into
		/// the handler's stored m_pMessage, then builds the managed result from rMessage and raises
		/// it. Failures are logged and routed to OnError instead of propagating back to the native
		/// caller.
		/// </summary>
		protected virtual unsafe void proxy(SiCRTMessageGUIStepMenuLevel2* rMessage)
		{
			try
			{
				// The stored message is updated before conversion. If the conversion below throws,
				// m_pMessage already holds the new message but no event is raised.
				Module1.AssignMessageGUIStepMenuLevel2((SiCRTMessageGUIStepMenuLevel2*)m_pMessage, rMessage);
				// Reads the menu reply data from the incoming message, dereferences it and
				// converts it to a managed SiSMessageGUIMenuData.
				VelleVan.Consts.SiSMessageGUIMenuData mResult = Module1.ToManagedMenuData(Module1.DereferenceMenuReplyData(Module1.GetMenuReplyData(rMessage)));
				// Subscribers see only the converted managed data, never the native pointer.
				raise_MessageArrived(mResult);
			}
			catch (Exception exception)
			{
				// Writes the exception to debug output and then reports it through OnError. The
				// exception is not rethrown, so the delegate call always returns normally.
				System.Diagnostics.Debug.WriteLine(exception);
				OnError(exception);
			}
		}

		// Declaration of delegate type
		public unsafe delegate void MsgProxy(SiCRTMessageGUIStepMenuLevel2* rMessage);
	}
}

namespace VelleVan.Consts
{
	/// <summary>
	/// Serializable managed carrier for a selection-list event. Nothing is initialised, so every
	/// reference field, including both lists, starts as null until a producer fills it. For
	/// formatter-based serialization, the types of any non-null fields must themselves be
	/// serializable.
	/// </summary>
	[Serializable]
	public class SiSMessageWFASelectionListData
	{
		/// <summary>
		/// Identifies which selection list the event belongs to.
		/// </summary>
		public SiCSelectionListKey selectionListKey;
		public SiESelectionClickType selectionClickType;
		/// <summary>
		/// Nullable, so a consumer can tell an unset selection state (null) apart from an explicit
		/// false.
		/// </summary>
		public Nullable<bool> isSelected;
		/// <summary>
		/// Mill device serial number, kept separate from the general m_uiDeviceSerialNo further
		/// down.
		/// </summary>
		public uint m_uiMillDeviceSerialNo;
		public SiSBlockInfo m_BlockInfo;
		public string m_sUUID;
		public string m_sCaseID;
		public SiSCaseInfo m_CaseInfo;
		public SiSPatient m_PatientInfo;
		public EInterfaceRestorationType m_eType;
		public EInterfaceRestorationDesignMode m_eDesignMode;
		public SiSMaterial m_Material;
		public SiSBlockCompanyInfo m_BlockCompanyInfo;
		public EMillMode m_eMillMode;
		public EMillOptions m_eMillOptions;
		public SiEConfig m_eConfig;
		public SiSParameterSetDTOInfo m_ParameterSetDTOInfo;
		public SiSConfigParametersInfo m_ParameterInfo;
		public SiSConfigOptionInfo m_ConfigOptionInfo;
		public SiSConfigGenericMachinesInfo m_ConfigGenericMachineInfo;
		public SiSMachinePropertyInfo m_MachinePropertyInfo;
		public SiSConfigBlueCamInfo m_ConfigBlueCamInfo;
		public SiSConfigInEosBlueInfo m_ConfigInEosBlueInfo;
		public SiSConfigCCTCamInfo m_ConfigCCTCamInfo;
		public SiSConfigInEos2Info m_ConfigInEos2Info;
		public SiSConfigInEos2MInfo m_ConfigInEos2MInfo;
		public SiSConfigLanguageInfo m_ConfigLanguage;
		public SiSThumbnailResponseInfo m_ThumbnailResponseInfo;
		/// <summary>
		/// General device serial number; it is a different field from m_uiMillDeviceSerialNo and is
		/// set independently.
		/// </summary>
		public uint m_uiDeviceSerialNo;
		public SiEDeviceType m_eConfigDeviceType;
		public uint m_uiBlockColorID;
		public string m_sRestorationElementID;
		/// <summary>
		/// Three-state flag: null means unset, as distinct from true or false.
		/// </summary>
		public Nullable<bool> m_bIsAllowTabChange;
		public SiSBagelItemInfo m_BagelItemInfo;
		public ECAIAreaType m_eAreaType;
		public SiSAcqLiveViewOptionInfo m_AcqLiveViewOptionInfo;
		public SiSSidePanelItemInfo m_SidePanelItemInfo;
		public SiSAddDeviceInfoResponse m_AddDeviceInfoResponse;
		public SiSDeviceConfigurationMCL m_DeviceConfigurationMCL;
		public SiSDeviceConfigurationMCXL m_DeviceConfigurationMCXL;
		public SiSViewOptionsItemInfo m_ViewOptionsItemInfo;
		public SiSToolAidItemInfo m_ToolAidItemInfo;
		public SiSToolAidAdminItemInfo m_ToolAidAdminItemInfo;
		public SiSParameterGroupItemInfo m_ParameterGroupItemInfo;
		public SiSThumbnailFilterInfo m_ThumbnailFilterInfo;
		public SiSThumbnailModifyInfo m_ThumbnailModifyInfo;
		public SiSThumbnailOptionsInfo m_ThumbnailOptionsInfo;
		public SiSThumbnailSelectInfo m_ThumbnailSelectInfo;
		public SiSAcqAddAreaInfo m_AcqAddAreaInfo;
		public SiSMaterialClassInfo m_MaterialClass;
		public SiSShadeGroupInfo m_ShadeGroup;
		public SiSShadeGuideInfo m_ShadeGuide;
		public SiSShadeColorInfo m_ShadeColor;
		public uint m_uiTiBaseID;
		public uint m_uiTiBaseCompanyID;
		public uint m_uiTiBaseConnectionID;
		public SiSRecentFileInfo m_RecentFileInfo;
		public SiSToothSelectorItemResponseInfo m_ToothSelectorItemResponseInfo;
		public SiSAcqAreaInfo m_AcqAreaInfo;
		public SiSDragDropFileInfo m_DragDropFileInfo;
		public SiSStackOrderInfo m_StackOrderInfo;
		/// <summary>
		/// List forms of the stack order and job data, carried next to the single m_StackOrderInfo.
		/// They stay null until assigned.
		/// </summary>
		public List<SiSStackOrderInfo> aStackOrderInfo;
		public List<SiSStackJobInfo> aStackJobInfo;
		public SiSStackLegendInfo m_StackLegendInfo;
		public SiSModelGenLegendInfo m_ModelGenLegendInfo;
		public SiSModelGenBasePlateInfo m_ModelGenBasePlateInfo;
		public SiSMillStackExportInfo m_MillStackExportInfo;
		public SiSDockIconPresenter m_DockIconPresenter;
		public SiSFeaturePointInfo m_FeaturePointInfo;
		public SiSDentineBlockInfo m_DentineBlock;
		public SiSConfigPluginInfo m_ConfigPluginInfo;
		public SiSScanbodyTypeInfo m_ScanbodyTypeInfo;
		public uint m_uiTiScanID;
		public EProcessingMode m_eMaterialProcessing;
		public uint m_uiScanBodyID;
		public SiSFilterOptionsItemInfo m_FilterOptionItemInfo;
		public SiSCerecGuideTypeInfo m_CerecGuideTypeInfo;
		public SiSStackAdditionalInfo m_StackAdditionalInfo;
		public SiSStackBlockInfo m_StackBlockInfo;
		public SiSMultiblockAdapterItemInfo m_MultiblockAdapterItemInfo;
		public SiSImplantConnectionTypeInfo m_ImplantConnectionTypeInfo;
		public SiSConfigDeviceServiceInfo m_DeviceServiceInfo;
		public SiSCaseDetailsRestorationInfo m_CaseDetailsRestorationInfo;
		public SiSImplantInfo m_ImplantInfo;
		public SiSMultiUnitAbutmentInfo m_MultiUnitAbutmentInfo;
		public SiSAdhesiveCapInfo m_AdhesiveCapInfo;
	}

	/// <summary>
	/// Serializable description of one restoration element: its type, tooth number and design mode.
	/// </summary>
	[Serializable]
	public class SRestorationElementInfo
	{
		public EInterfaceRestorationType eType;
		/// <summary>
		/// Tooth number stored as a signed int here, whereas SRestorationCreateData stores its
		/// tooth number as uint.
		/// </summary>
		public int iToothNumber;
		public EInterfaceRestorationDesignMode eDesignMode;
	}

	/// <summary>
	/// Serializable request data for creating a restoration, with an optional list of element
	/// descriptions.
	/// </summary>
	[Serializable]
	public class SRestorationCreateData
	{
		public EInterfaceRestorationType eType;
		public int iBlockID;
		public uint uiSerialNumber;
		/// <summary>
		/// Unsigned tooth number, so copying it to or from SRestorationElementInfo.iToothNumber
		/// needs an explicit conversion.
		/// </summary>
		public uint m_uiToothNumber;
		public SiEMouseClick m_eMouseClick;
		/// <summary>
		/// Element list; null unless assigned, so readers must handle both null and empty.
		/// </summary>
		public List<SRestorationElementInfo> aElements;
	}
}
