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
		internal partial class NativePortHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			/// <summary>
			/// ReleaseNative runs on both paths. The context is disposed only on the disposing path, inside a
			/// finally so a failing ReleaseNative does not skip it.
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
				// This runs only if Dispose(true) completes.
				GC.SuppressFinalize(this);
			}

			private unsafe NativeBlock32Y* toPtr;
			private readonly marshal_context context;
		}
	}
}
