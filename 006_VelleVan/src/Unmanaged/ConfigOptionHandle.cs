/*
 * Owns a native SiSConfigOptionInfo pointer plus a marshal_context, both released by Dispose in a
 * fixed order: pointer first, context second.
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
		internal class ConfigOptionHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSConfigOptionInfo* native = toPtr;
				// Only a non-null pointer is passed to Module1.kfj and Module1.delete, and toPtr
				// is cleared so a second pass skips them.
				if (native != null)
				{
					Module1.kfj(native);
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
				// This runs only after a successful Dispose(true).
				GC.SuppressFinalize(this);
			}

			private unsafe SiSConfigOptionInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
