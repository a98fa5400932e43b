/*
 * Manages one native SiSBagelItemInfo pointer alongside a marshal_context; Dispose releases the
 * pointer and then, on the disposing path, the context.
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
		internal class BagelItemHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSBagelItemInfo* native = toPtr;
				// The null check and the reset below mean that once Module1.kes and Module1.delete
				// have returned, a repeat call finds null and skips them.
				if (native != null)
				{
					Module1.kes(native);
					Module1.delete((void*)native);
					toPtr = null;
				}
			}

			[HandleProcessCorruptedStateExceptions]
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				// A false flag touches only the native pointer.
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
				GC.SuppressFinalize(this);
			}

			private unsafe SiSBagelItemInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
