/*
 * Holds a native SiSAcqLiveViewOptionInfo pointer and a marshal_context; ReleaseNative frees the
 * pointer, and only an explicit Dispose also disposes the context.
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
		internal class AcqLiveViewOptionHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSAcqLiveViewOptionInfo* native = toPtr;
				if (native != null)
				{
					// Module1.kft runs on the pointer before it is passed to Module1.delete; toPtr
					// is then nulled so a second release does nothing.
					Module1.kft(native);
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
				// The full release runs first, and SuppressFinalize follows only if that returns.
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private unsafe SiSAcqLiveViewOptionInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
