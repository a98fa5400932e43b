/*
 * Carries a native SiSConfigInEosBlueInfo pointer and a marshal_context; ReleaseNative frees the
 * pointer, and an explicit Dispose also disposes the context.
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
		internal class ConfigInEosBlueHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				// The pointer is read into a local so that Module1.kfm and then Module1.delete
				// work on one value before toPtr is reset to null.
				SiSConfigInEosBlueInfo* native = toPtr;
				if (native != null)
				{
					Module1.kfm(native);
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
					// On the non-disposing path, the context is left alone.
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private unsafe SiSConfigInEosBlueInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
