/*
 * Wraps a native SiSMaterial pointer and a marshal_context; ReleaseNative frees the pointer, and
 * the disposing path also disposes the context.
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
		internal class MaterialHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSMaterial* native = toPtr;
				// Module1.hyu and then Module1.delete receive the pointer; resetting toPtr to null
				// keeps a repeated release from reaching them again.
				if (native != null)
				{
					Module1.hyu(native);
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
					// Only the native pointer is handled here.
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private unsafe SiSMaterial* toPtr;
			private readonly marshal_context context;
		}
	}
}
