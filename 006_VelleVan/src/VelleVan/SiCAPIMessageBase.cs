/*
 * Abstract message wrapper around a native SiCRTMessageBase pointer, which subclasses send or
 * post. The pointer is stored and returned exactly as given. Dispose and the private Dtor both
 * call Cleanup.
 */
using System;

namespace VelleVan
{
  using SiCRTMessageBase = SiVControl.SiCRTMessageBase;
  
  ////////////////////////////////////////////////////////////////////////////////
  public abstract partial class SiCAPIMessageBase : IDisposable
  {
    /// <summary>
    /// Starts null and changes only through SetMessage or direct assignment, since the field is
    /// public.
    /// </summary>
    public unsafe SiCRTMessageBase* m_pMessage;

    ////////////////////////////////////////////////////////////////////////////
    public unsafe SiCAPIMessageBase()
    {
      m_pMessage = null;
    }

    ////////////////////////////////////////////////////////////////////////////
    private void Dtor()
    {
      Cleanup();
    }

    ////////////////////////////////////////////////////////////////////////////
    public virtual void Post(object obj)
    {
      // Subclasses must override Post and Send; the base versions always throw ArgumentException.
      throw new ArgumentException("Post not implemented !");
    }

    ////////////////////////////////////////////////////////////////////////////
    public virtual void Send(object obj)
    {
      throw new ArgumentException("Send not implemented !");
    }
    
    ////////////////////////////////////////////////////////////////////////////
    public virtual unsafe void SetMessage(SiCRTMessageBase* pMessage)
    {
      m_pMessage = pMessage;
    }
 
    ////////////////////////////////////////////////////////////////////////////
    public virtual unsafe SiCRTMessageBase* GetMessage()
    {
      return m_pMessage;
    }

    ////////////////////////////////////////////////////////////////////////////
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      // Both branches run the same Cleanup, so explicit disposal and the non-disposing path do
      // identical work.
      if(disposing)
      {
        Cleanup();
      }
      else
      {
        Cleanup();
      }
    }

    ////////////////////////////////////////////////////////////////////////////
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

}
