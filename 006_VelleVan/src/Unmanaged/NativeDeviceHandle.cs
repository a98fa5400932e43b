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
		internal partial class NativeDeviceHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			/// <summary>
			/// When disposing is false, only ReleaseNative runs. When it is true, the context is disposed in
			/// a finally even if ReleaseNative throws.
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
				// This is skipped if Dispose(true) throws.
				GC.SuppressFinalize(this);
			}

			private unsafe NativeBlock32CP* toPtr;
			private readonly marshal_context context;
		}
	}
}
