/*
 * Holds a native SiSMillOptionsInfo pointer and a marshal_context and releases them through the
 * Dispose pattern, pointer before context.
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
		internal class MillOptionsHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSMillOptionsInfo* native = toPtr;
				// Behind the null check, the pointer goes through Module1.kfg and Module1.delete;
				// once they return, toPtr is nulled so later calls skip them.
				if (native != null)
				{
					Module1.kfg(native);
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
						// The finally below disposes the context even when this throws.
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

			private unsafe SiSMillOptionsInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
