/*
 * Holds a native SiSToolAidItemInfo pointer and a marshal_context; Dispose releases the pointer on
 * both paths and the context only when disposing.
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
		internal class ToolAidItemHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSToolAidItemInfo* native = toPtr;
				// Module1.hxl and Module1.delete are reached only for a non-null pointer, and
				// toPtr is reset after they return so a repeat call skips them.
				if (native != null)
				{
					Module1.hxl(native);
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
					// Only the pointer is released on this path.
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private unsafe SiSToolAidItemInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
