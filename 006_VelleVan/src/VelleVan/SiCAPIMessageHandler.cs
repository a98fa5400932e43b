using System;

namespace VelleVan
{
  ////////////////////////////////////////////////////////////////////////////////
  /// <summary>
  /// Handler frame for one native message: keeps the registered delegate, hands the proxy to the
  /// native side under the message's name and owns the native message copy in m_pMessage.
  /// </summary>
  public abstract class SiCAPIMessageHandlerImpl : SiCAPIMessageHandlerBase
  {
    protected Delegate m_delegate;

    ////////////////////////////////////////////////////////////////////////////
    public unsafe SiCAPIMessageHandlerImpl()
    {
      SetMessage(SiCRTMessageCore.CreateMessage(GetMessageName()));
    }

    ////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Name of the native message: SiCAPIMessageX is served by SiCRTMessageX.
    /// </summary>
    public string GetMessageName()
    {
      return GetType().Name.Replace("SiCAPIMessage", "SiCRTMessage");
    }

    ////////////////////////////////////////////////////////////////////////////
    public override bool Register(Delegate theDelegate)
    {
      m_delegate = Delegate.Combine(m_delegate, theDelegate);
      return RegisterImpl();
    }

    ////////////////////////////////////////////////////////////////////////////
    public override void Unregister(Delegate theDelegate)
    {
      m_delegate = Delegate.Remove(m_delegate, theDelegate);
      if (m_delegate == null)
      {
        UnregisterImpl();
      }
    }

    ////////////////////////////////////////////////////////////////////////////
    public override void UnregisterAll()
    {
      m_delegate = null;
      UnregisterImpl();
    }

    ////////////////////////////////////////////////////////////////////////////
    public override Delegate GetDelegate()
    {
      return m_delegate;
    }

    ////////////////////////////////////////////////////////////////////////////
    protected override bool RegisterProxyCallback()
    {
      return SiCRTMessageCore.RegisterCallback(GetMessageName(), _ipProxy);
    }

    ////////////////////////////////////////////////////////////////////////////
    protected override void UnregisterProxyCallback()
    {
      SiCRTMessageCore.UnregisterCallback(GetMessageName(), _ipProxy);
    }
  }

  ////////////////////////////////////////////////////////////////////////////////
  /// <summary>
  /// Handler of a message whose payload reaches the GUI as a T, and goes back to the CAPI as one.
  /// </summary>
  public abstract class SiCAPIMessageHandler<T> : SiCAPIMessageHandlerImpl
  {
    public delegate void MsgDelegate(T rData);

    ////////////////////////////////////////////////////////////////////////////
    public event MsgDelegate MessageArrived
    {
      add { Register(value); }
      remove { Unregister(value); }
    }

    ////////////////////////////////////////////////////////////////////////////
    protected void raise_MessageArrived(T rData)
    {
      MsgDelegate handler = (MsgDelegate)GetDelegate();
      if (handler != null)
      {
        handler(rData);
      }
    }

    ////////////////////////////////////////////////////////////////////////////
    public virtual void Post(T rData)
    {
      SiCRTMessageCore.Post(GetMessageName(), rData);
    }

    ////////////////////////////////////////////////////////////////////////////
    public virtual void Send(T rData)
    {
      SiCRTMessageCore.Send(GetMessageName(), rData);
    }
  }
}
