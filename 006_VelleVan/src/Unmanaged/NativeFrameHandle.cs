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
		internal partial class NativeFrameHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			/// <summary>
			/// Only an explicit Dispose disposes the context. The finally disposes it even when ReleaseNative
			/// throws, and the other path runs ReleaseNative alone.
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

			private unsafe NativeBlock32CX* toPtr;
			private readonly marshal_context context;
		}
	}
}
