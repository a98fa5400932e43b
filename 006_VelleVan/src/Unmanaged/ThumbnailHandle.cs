/*
 * Owns a native SiSThumbnailInfo pointer and a marshal_context, releasing the pointer through
 * ReleaseNative and the context on an explicit Dispose.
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
		internal class ThumbnailHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSThumbnailInfo* native = toPtr;
				// When the pointer is set, it passes through Module1.hvq and Module1.delete, and
				// toPtr becomes null so a later call finds nothing to do.
				if (native != null)
				{
					Module1.hvq(native);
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
						// A failure here still disposes the context through the finally.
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
				GC.SuppressFinalize(this);
			}

			private unsafe SiSThumbnailInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
