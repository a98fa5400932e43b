/*
 * Wraps a native SiSToolAidAdminItemInfo pointer and a marshal_context, and frees them through
 * ReleaseNative and the Dispose pair.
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
		internal class ToolAidAdminItemHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSToolAidAdminItemInfo* native = toPtr;
				if (native != null)
				{
					// The pointer is cast to SiSToolAidItemInfo* for Module1.hxl, the same call
					// ToolAidItemHandle makes on its own pointer, before Module1.delete.
					Module1.hxl((SiSToolAidItemInfo*)native);
					Module1.delete((void*)native);
					// Clearing toPtr makes further release calls no-ops.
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
				// Runs only after Dispose(true) returns.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSToolAidAdminItemInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
