/*
 * Marshalers for the instruments change and margin jaw types, shaped like the other msclr.interop
 * marshalers. Each has a private toPtr to a native object, a marshal_context, and a Dispose pair:
 * Dispose(true) frees the native object and then disposes the context, and Dispose(false) only
 * frees. The freeing step varies by type: Destroy then Delete, a single DeletingDestructor call,
 * or Delete alone. Each destructor written out below tests the pointer first and clears it
 * afterwards, so freeing twice does nothing.
 */
#region Using declarations

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

#endregion

namespace msclr.interop
{
  /**********************************************[ SiSNewMillAvailableBur ]*/
  internal class NativeAvailableBurMarshaler : context_node_base, IDisposable
  {
    /// <summary>
    /// Native object held by this marshaler; null when nothing is held or after release.
    /// </summary>
    private unsafe SiSNewMillAvailableBur* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    /// <summary>
    /// Destroy is called on the object before Delete releases its memory. toPtr is then nulled, so
    /// a second call is a no-op.
    /// </summary>
    private unsafe void marshaller_context_destructor()
    {
      if (toPtr != null)
      {
        SiSNewMillAvailableBur* toVar = toPtr;
        NativeMemory.Destroy(toVar);
        NativeMemory.Delete((void*)toVar);
        toPtr = null;
      }
    }

    /// <summary>
    /// When disposing is true, the destructor runs first and the context is disposed in finally, so
    /// the context goes even if freeing throws; the return keeps the trailing destructor call from
    /// running a second time. When disposing is false, only native memory is freed and the managed
    /// context is not touched.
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
    /// Public entry: full dispose, then GC.SuppressFinalize so no finalizer runs for this object
    /// later.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /**********************************************[ NativeBlock32BK ]*/
  internal partial class NativeNewMillMarshaler : context_node_base, IDisposable
  {
    /// <summary>
    /// Holds a NativeBlock32BK pointer; releasing it follows the same Dispose(true)/Dispose(false)
    /// split as the other marshalers.
    /// </summary>
    private unsafe NativeBlock32BK* toPtr;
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

  /************************************************[ SiSNewMillBurList ]*/
  internal class NativeBurListMarshaler : context_node_base, IDisposable
  {
    private unsafe SiSNewMillBurList* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    /// <summary>
    /// The pointer is copied to a local and, if set, passed with the flag 1u to DeletingDestructor
    /// in one call instead of separate Destroy and Delete calls; toPtr is then cleared.
    /// </summary>
    private unsafe void marshaller_context_destructor()
    {
      SiSNewMillBurList* toVar = toPtr;
      if (toVar != null)
      {
        NativeMemory.DeletingDestructor(toVar, 1u);
        toPtr = null;
      }
    }

    /// <summary>
    /// If freeing throws, the finally still disposes the context before the exception propagates.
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

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /**************************************************[ SiCNewMillContextKey ]*/
  internal partial class NativeNewMillContextKeyMarshaler : context_node_base, IDisposable
  {
    private unsafe SiCNewMillContextKey* toPtr;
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

    /// <summary>
    /// Runs Dispose(true) and suppresses finalization.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /****************************************[ SiSMessageGUIInstrumentsChangeData ]*/
  internal class NativeInstrumentsChangeDataMarshaler : context_node_base, IDisposable
  {
    private unsafe SiSMessageGUIInstrumentsChangeData* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    /// <summary>
    /// Same two-step release as the available-bur marshaler: Destroy, then Delete, then clear
    /// toPtr; a null pointer skips all three.
    /// </summary>
    private unsafe void marshaller_context_destructor()
    {
      if (toPtr != null)
      {
        SiSMessageGUIInstrumentsChangeData* toVar = toPtr;
        NativeMemory.Destroy(toVar);
        NativeMemory.Delete((void*)toVar);
        toPtr = null;
      }
    }

    /// <summary>
    /// Same ordering rule: the context is disposed only when disposing is true, and only after the
    /// native object is freed.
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

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /****************************************[ SiSInstrumentsChangeResponseData ]*/
  internal partial class NativeInstrumentsChangeResponseMarshaler : context_node_base, IDisposable
  {
    /// <summary>
    /// Pointer to the native response object, released through marshaller_context_destructor.
    /// </summary>
    private unsafe SiSInstrumentsChangeResponseData* toPtr;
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

  /****************************************[ SiSMessageGUIMarginJawData ]*/
  internal class NativeMarginJawDataMarshaler : context_node_base, IDisposable
  {
    private unsafe SiSMessageGUIMarginJawData* toPtr;
    private readonly marshal_context context;

    private void marshaller_context_destruct()
    {
      marshaller_context_destructor();
    }

    /// <summary>
    /// Releases with Delete alone, without a Destroy call, then clears toPtr; with toPtr already
    /// null nothing happens.
    /// </summary>
    private unsafe void marshaller_context_destructor()
    {
      SiSMessageGUIMarginJawData* toVar = toPtr;
      if (toVar != null)
      {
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
    /// Frees native and managed resources and suppresses finalization.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
