/*
 * Marshalers that each hold a pointer toPtr to a native object of the type named in their banner,
 * together with a marshal_context. Releasing goes through marshaller_context_destructor. Dispose()
 * runs Dispose(true), which frees the native object and then disposes the context, while
 * Dispose(false) frees only the native object.
 */
#region Using declarations

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#endregion


namespace msclr.interop
{
  /******************************************************[ SiCControlKey ]*/
  internal partial class NativeControlKeyMarshaler : context_node_base, IDisposable
  {
    private unsafe SiCControlKey* toPtr;
    private readonly marshal_context context;

    /// <summary>
    /// Forwards to marshaller_context_destructor with no work of its own.
    /// </summary>
    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    /// <summary>
    /// Dispose(true) runs the destructor and, through the finally, disposes the context even if
    /// freeing throws; the return skips the trailing call, so the destructor runs once per call.
    /// Dispose(false) leaves the managed context alone and only frees native memory.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          marshaller_context_destructor();
          return;
        }
        finally
        {
          ((IDisposable)context).Dispose();
        }
      }
      marshaller_context_destructor();
    }

    /// <summary>
    /// Frees resources, then tells the GC not to run a finalizer for this object.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /******************************************************[ SiSMessageGUIControlData ]*/
  internal class NativeMessageGUIControlDataMarshaler : context_node_base, IDisposable
  {
    private unsafe SiSMessageGUIControlData* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    /// <summary>
    /// Destroy runs before Delete releases the memory, and toPtr is then reset to null, so a
    /// repeated call finds null and does nothing.
    /// </summary>
    private unsafe void marshaller_context_destructor()
    {
      if (toPtr != null)
      {
        SiSMessageGUIControlData* toVar = toPtr;
        NativeMemory.Destroy(toVar);
        NativeMemory.Delete((void*)toVar);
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
          marshaller_context_destructor();
          return;
        }
        finally
        {
          ((IDisposable)context).Dispose();
        }
      }
      marshaller_context_destructor();
    }

    /// <summary>
    /// Same sequence as the other marshalers: free native state, dispose the context, suppress
    /// finalization.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /******************************************************[ SiSDeviceChangeData ]*/
  internal partial class NativeDeviceChangeDataMarshaler : context_node_base, IDisposable
  {
    private unsafe SiSDeviceChangeData* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          marshaller_context_destructor();
          return;
        }
        finally
        {
          ((IDisposable)context).Dispose();
        }
      }
      marshaller_context_destructor();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /******************************************************[ SiSDeviceChangedEventData ]*/
  internal partial class NativeDeviceChangedEventDataMarshaler : context_node_base, IDisposable
  {
    private unsafe SiSDeviceChangedEventData* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          marshaller_context_destructor();
          return;
        }
        finally
        {
          ((IDisposable)context).Dispose();
        }
      }
      marshaller_context_destructor();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
