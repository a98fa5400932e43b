/*
 * Base for message handlers that hand a managed delegate to native code as a callback.
 * RegisterImpl creates the proxy delegate once, keeps it alive with a GCHandle and registers its
 * function pointer. UnregisterImpl reverses these steps, and disposal unregisters everything
 * through UnregisterAll. A single static error callback is shared by every handler instance.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace VelleVan
{
  ////////////////////////////////////////////////////////////////////////////////
  public abstract class SiCAPIMessageHandlerBase : SiCAPIMessageBase
  {
    protected Delegate _proxy;
    protected IntPtr _ipProxy;
    protected GCHandle _gchProxy;

    /// <summary>
    /// Static, so SetErrorCallback replaces the callback for all handlers at once.
    /// </summary>
    private static ErrorEventHandler errorHandler = null;

    public abstract void UnregisterAll();

    public abstract bool Register(Delegate theDelegate);
    public abstract void Unregister(Delegate theDelegate);
    public abstract Delegate GetDelegate();

    protected abstract Delegate CreateProxy();
    protected abstract bool RegisterProxyCallback();
    protected abstract void UnregisterProxyCallback();

    public SiCAPIMessageHandlerBase()
    {
      // If the try block throws before the flag is set, the finally disposes the base part before
      // the exception leaves the constructor.
      bool exitWithException = false;
      try
      {
        _proxy = null;
        _ipProxy = IntPtr.Zero;
        exitWithException = true;
      }
      finally
      {
        if (!exitWithException)
        {
          base.Dispose(true);
        }
      }

    }

    private void Dtor()
    {
      Cleanup();
    }

    private void Cleanup()
    {
      // The core must call no proxy of this handler once its native message copy is freed.
      UnregisterAll();
    }

    public static void SetErrorCallback(ErrorEventHandler handler)
    {
      errorHandler = handler;
    }

    protected virtual bool RegisterImpl()
    {
      // Once a proxy exists, repeat calls return true without registering again.
      if (_proxy == null)
      {
        _proxy = CreateProxy();
        if (_proxy != null)
        {
          // The GCHandle keeps the delegate from being collected while native code holds its
          // function pointer.
          _gchProxy = GCHandle.Alloc(_proxy);
          _ipProxy = Marshal.GetFunctionPointerForDelegate(_proxy);

          if (_ipProxy != IntPtr.Zero)
          {
            return RegisterProxyCallback();
          }

        }
        return false;
      }

      return true;
    }

    protected virtual void UnregisterImpl()
    {
      if (_proxy != null)
      {
        if (_ipProxy != IntPtr.Zero)
        {
          // Native unregistration comes before the handle is freed, so the core cannot call into a
          // collected delegate.
          UnregisterProxyCallback();
          _ipProxy = IntPtr.Zero;
        }

        _proxy = null;
        _gchProxy.Free();
      }
    }

    protected virtual void OnError(Exception ex)
    {
      if (errorHandler != null)
      {
        errorHandler(this, new System.IO.ErrorEventArgs(ex));
      }
      else
      {
        IntPtr unmanagedString = Marshal.StringToHGlobalUni(ex.ToString());
        Marshal.FreeHGlobal(unmanagedString);
      }
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The finally makes base disposal run even if UnregisterAll throws.
        try
        {
          Cleanup();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        try
        {
          Cleanup();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
  }
}
