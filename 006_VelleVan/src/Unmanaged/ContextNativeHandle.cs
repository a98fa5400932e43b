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
		internal partial class ContextNativeHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				qci();
			}

			/// <summary>
			/// When disposing is false, only qci runs and the context is left alone. When it is
			/// true, the context is disposed in a finally even if qci throws.
			/// </summary>
			[HandleProcessCorruptedStateExceptions]
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					try
					{
						qci();
					}
					finally
					{
						((IDisposable)context).Dispose();
					}
				}
				else
				{
					qci();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				// This is skipped if Dispose(true) throws, so qci may run again later.
				GC.SuppressFinalize(this);
			}

			private unsafe NativeBlock32AQ* toPtr;
			private readonly marshal_context context;
		}
	}
}
