/*
 * Disposable scene base whose disposal runs the protected, empty Cleanup hook.
 */
using System;

namespace VelleVan
{
  public class SiCAPISceneBase : IDisposable
  {
    public SiCAPISceneBase()
    {
    }

    private void Dtor()
    {
      Cleanup();
    }

    protected void Cleanup()
    {
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      // Both branches call Cleanup, so disposal does the same work either way.
      if(disposing)
      {
        Cleanup();
      }
      else
      {
        Cleanup();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
