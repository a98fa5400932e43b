/*
 * Manages a native SiSRestorationElementSelectorInfo pointer together with a marshal_context;
 * Dispose frees the pointer and, when disposing, the context too.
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
		internal class RestorationElementSelectorHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSRestorationElementSelectorInfo* native = toPtr;
				// Nothing happens once toPtr is null; otherwise Module1.kfu and Module1.delete
				// process the pointer, and toPtr is reset so a second call stops here.
				if (native != null)
				{
					Module1.kfu(native);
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
					// The context is untouched on this path.
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private unsafe SiSRestorationElementSelectorInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
