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
		internal partial class NativeGroupHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			/// <summary>
			/// ReleaseNative runs on both paths. Only the explicit path disposes the context, inside a
			/// finally so a throwing ReleaseNative still lets it run.
			/// </summary>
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
				// This is not reached if Dispose(true) throws.
				GC.SuppressFinalize(this);
			}

			private unsafe NativeBlock32CZ* toPtr;
			private readonly marshal_context context;
		}
	}
}
