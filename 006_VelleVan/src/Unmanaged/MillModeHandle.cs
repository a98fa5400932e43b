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
		internal partial class MillModeHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			/// <summary>
			/// The context is managed state, so only the disposing branch touches it. The finally
			/// keeps it disposed if ReleaseNative fails.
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
				// If Dispose(true) throws, this line is not reached.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSMillModeInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
