/*
 * Keeps a native SiSSidePanelItemInfo pointer and a marshal_context; ReleaseNative frees the
 * pointer on both Dispose paths, and the context is disposed only on the explicit one.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Unmanaged
{
	namespace interop
	{
		/// <summary>
		/// Represents a node in the context node chain
		/// </summary>
		internal class SidePanelItemHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSSidePanelItemInfo* native = toPtr;
				// Module1.kfe and then Module1.delete run on the pointer, after which toPtr is
				// nulled so repeating the call is harmless.
				if (native != null)
				{
					Module1.kfe(native);
					Module1.delete((void*)native);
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
						ReleaseNative();
					}
					finally
					{
						((IDisposable)context).Dispose();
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
				// Skipped if Dispose(true) throws.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSSidePanelItemInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
