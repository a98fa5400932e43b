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
		internal partial class ToothHandle : context_node_base, IDisposable
		{
			private void Destroy()
			{
				qdk();
			}

			/// <summary>
			/// The context is disposed only from the disposing branch. The finally guarantees this
			/// even when qdk throws.
			/// </summary>
			[HandleProcessCorruptedStateExceptions]
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					try
					{
						qdk();
					}
					finally
					{
						((IDisposable)context).Dispose();
					}
				}
				else
				{
					qdk();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				// This runs only if Dispose(true) completes.
				GC.SuppressFinalize(this);
			}

			private unsafe SiSToothInfo* toPtr;
			private readonly marshal_context context;
		}
	}
}
