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
		private unsafe NativeBlock32CU* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Managed callers reach this branch through Dispose(), where the marshal context is
			// still alive and can be disposed. Without a caller, only the native block is freed,
			// because the context may already have been finalized.
			if (disposing)
			{
				try
				{
					// The finally block disposes the context even if freeing the native block
					// throws, so the context's own allocations are not left behind.
					Release();
				}
				finally
				{
					((System.IDisposable)context).Dispose();
				}
			}
			else
			{
				// Without a caller, only native memory is touched; the context is a managed object
				// and is not used here.
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// The native block is already freed at this point, so the finalizer would have nothing
			// left to do.
			System.GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Owns a heap copy of the native list info made during marshalling. The copy is freed exactly
	/// once, by Dispose or by the finalizer path.
	/// </summary>
	internal class ListInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSListInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Repeat calls do nothing: the pointer is set to null after the first free.
		/// </summary>
		private unsafe void Release()
		{
			SiSListInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				// The contents are destroyed before the block is deleted. Reversing the order
				// would read freed memory, and skipping this step would leak whatever the
				// structure owns.
				Module1.DestroyListInfo(delete_me);
				Module1.delete((void*)delete_me);
				// Clearing the pointer keeps a later Dispose or Destroy from deleting the same
				// block twice.
				toPtr = null;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// The context is disposed only here, after the native copy, so the copy never outlives
			// the context that made it.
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

	internal partial class NativeAehHandle : context_node_base, System.IDisposable
	{
		private unsafe NativeBlock32AS* toPtr;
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

	/// <summary>
	/// Owns a native copy of the stack additional info and frees it together with its marshal
	/// context.
	/// </summary>
	internal class StackAdditionalInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSStackAdditionalInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Releasing twice is harmless, because the pointer is cleared after the delete.
		/// </summary>
		private unsafe void Release()
		{
			SiSStackAdditionalInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				// Inner data is destroyed first, then the outer block is deleted. The delete alone
				// would leak the inner allocations.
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
				// The try/finally makes sure the context is disposed even when the native free
				// fails.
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

	internal partial class NativeAdgHandle : context_node_base, System.IDisposable
	{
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

	/// <summary>
	/// Owns a native copy of the stack block info.
	/// </summary>
	internal class StackBlockInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSStackBlockInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Works as a no-op once the pointer is null, so Dispose and Destroy may both run.
		/// </summary>
		private unsafe void Release()
		{
			SiSStackBlockInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				// Destroy must come before delete, because the delete frees the memory that
				// Destroy still reads.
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
		private unsafe SiSMultiblockAdapterItemInfo* toPtr;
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

	internal partial class NativeAdmHandle : context_node_base, System.IDisposable
	{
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

	/// <summary>
	/// Owns a native copy of the argument data.
	/// </summary>
	internal class ArgumentDataHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSArgumentData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// The null check together with the reset after the delete gives at most one free per
		/// block.
		/// </summary>
		private unsafe void Release()
		{
			SiSArgumentData* delete_me = toPtr;
			if (delete_me != null)
			{
				// The block is destroyed through the case-reference routine before its memory is
				// deleted.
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

	/// <summary>
	/// Owns a native copy of the side panel options. The pointer field is named differently from
	/// the other handles, but the release rules are the same.
	/// </summary>
	internal class SidePanelOptionsHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSSidePanelOptions* unmanagedToPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Does nothing when the pointer is already null, so a second Dispose is allowed.
		/// </summary>
		private unsafe void Release()
		{
			SiSSidePanelOptions* delete_me = unmanagedToPtr;
			if (delete_me != null)
			{
				// The contents are freed first, then the block itself.
				Module1.DestroySidePanelOptions(delete_me);
				Module1.delete((void*)delete_me);
				// Nulling the pointer is what makes a second Release skip the delete.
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

	/// <summary>
	/// Owns a native copy of the side panel label/value info.
	/// </summary>
	internal class SidePanelLabelValueInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSSidePanelLabelValueInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Safe to call repeatedly: the pointer becomes null after the first free.
		/// </summary>
		private unsafe void Release()
		{
			SiSSidePanelLabelValueInfo* delete_me = toPtr;
			if (delete_me != null)
			{
				// Destroy runs before delete so that the structure's owned members are released
				// while they are still readable.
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

	/// <summary>
	/// Owns a native copy of the GUI selection list message data.
	/// </summary>
	internal class MessageGUISelectionListDataHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSMessageGUISelectionListData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Frees the contents, then the block, then clears the pointer so the pair runs only once.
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

	/// <summary>
	/// Owns a native copy of the GUI menu message data.
	/// </summary>
	internal class MessageGUIMenuDataHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSMessageGUIMenuData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Frees the contents, then the block, then clears the pointer so the pair runs only once.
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

	/// <summary>
	/// Owns a native copy of the thumbnail response info.
	/// </summary>
	internal class ThumbnailResponseInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSThumbnailResponseInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// The block is destroyed through the case-reference routine, then deleted. The pointer is
		/// then cleared so this happens only once.
		/// </summary>
		private unsafe void Release()
		{
			SiSThumbnailResponseInfo* delete_me = toPtr;
			if (delete_me != null)
			{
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

	/// <summary>
	/// Owns a native copy of the tooth selector item response.
	/// </summary>
	internal class ToothSelectorItemResponseInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSToothSelectorItemResponseInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// The contents are freed before the block, and the pointer is then nulled to block a
		/// double delete.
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

	/// <summary>
	/// Owns a native copy of the drag-and-drop file info.
	/// </summary>
	internal class DragDropFileInfoHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSDragDropFileInfo* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// The contents are freed before the block, and the pointer is then nulled to block a
		/// double delete.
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

	/// <summary>
	/// Owns a native copy of the WFA selection list message data.
	/// </summary>
	internal class MessageWFASelectionListDataHandle : context_node_base, System.IDisposable
	{
		private unsafe SiSMessageWFASelectionListData* toPtr;
		private readonly marshal_context context;

		private void Destroy()
		{
			Release();
		}

		/// <summary>
		/// The contents are freed before the block, and the pointer is then nulled to block a
		/// double delete.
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
