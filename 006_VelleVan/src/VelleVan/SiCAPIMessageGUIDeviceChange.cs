using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace VelleVan
{
  #region CAPI -> CAPIC GUI

  public unsafe partial class SiCAPIMessageGUIDeviceChange : SiCAPIMessageHandler<Consts.SiSDeviceChangeData>
  {
    #region Public methods

    protected override unsafe Delegate CreateProxy()
    {
      return new MsgProxy(proxy);
    }

    public unsafe delegate void MsgProxy(SiCRTMessageGUIDeviceChange* rMessage);

    /// <summary>
    /// Like the control handler, this one copies the delivered message into m_pMessage first.
    /// </summary>
    protected virtual unsafe void proxy(SiCRTMessageGUIDeviceChange* rMessage)
    {
      try
      {
        *((SiCRTMessageGUIDeviceChange*)m_pMessage) = *rMessage;
        // With no subscriber the message is dropped without being marshaled.
        if (GetDelegate() != null)
        {
          // Marshal the native type to a managed Type
          SiSDeviceChangeData* pData = getData(rMessage);
          Consts.SiSDeviceChangeData msgData = messageToClr(pData);
          ((SiCAPIMessageHandler<Consts.SiSDeviceChangeData>.MsgDelegate)GetDelegate())(msgData);
        }
      }
      catch (Exception exc)
      {
        // Stops managed exceptions from unwinding through the native caller.
        Debug.WriteLine(exc);
        OnError(exc);
      }
    }

    #endregion
  }

  #endregion
}
