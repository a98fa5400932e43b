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
		internal partial class RestorationTypeHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				ReleaseNative();
			}

			/// <summary>
			/// Only the disposing path disposes the context. The finally disposes it even if ReleaseNative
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
				// This runs only after Dispose(true) returns normally.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSRestorationTypeInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
