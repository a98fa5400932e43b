/*
 * Keeps a native SiSConfigBlueCamInfo pointer and a marshal_context and frees them on disposal:
 * the pointer on both paths, and the context only when disposing.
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
		internal class ConfigBlueCamHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSConfigBlueCamInfo* native = toPtr;
				// The pointer is handed to Module1.kfl and then Module1.delete; nulling toPtr
				// afterwards turns later calls into no-ops.
				if (native != null)
				{
					Module1.kfl(native);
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
				// Not reached if Dispose(true) throws.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSConfigBlueCamInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
