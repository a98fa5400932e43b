/*
 * Wraps a native SiSAcqAreaInfo pointer and a marshal_context, and releases both through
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
		internal class AcqAreaHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			private unsafe void ReleaseNative()
			{
				SiSAcqAreaInfo* native = toPtr;
				// Module1.kyj gets the pointer with 1u as its second argument, and no
				// Module1.delete call follows; clearing toPtr makes any repeat call do nothing.
				if (native != null)
				{
					Module1.kyj(native, 1u);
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
				// This is skipped if Dispose(true) throws, so the release may run again later.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSAcqAreaInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
