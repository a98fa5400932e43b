/*
 * Pairs a native SiSConfigInEos2Info pointer with a marshal_context and tears both down through
 * Dispose, with ReleaseNative doing the native part.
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
		internal class ConfigInEos2Handle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSConfigInEos2Info* native = toPtr;
				// A null toPtr means it is already released; otherwise Module1.kfo and then
				// Module1.delete run on it, and the field is cleared.
				if (native != null)
				{
					Module1.kfo(native);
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
						// If this throws, the finally below still disposes the context.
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

			private unsafe SiSConfigInEos2Info* toPtr;
			private readonly marshal_context context;
		}
	}
}
