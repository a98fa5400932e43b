/*
 * Receives level-3 GUI control messages. CreateProxy wraps proxy in a MsgProxy delegate that takes
 * a native message pointer. Each call copies that message into the handler's m_pMessage buffer,
 * converts its data to SiSMessageGUIControlData and passes the result to the registered
 * MsgDelegate.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using VelleVan.Consts;

namespace VelleVan
{
  #region CAPI -> CAPIC GUI

  /********************************************************[ MESSAGES  LEVEL3  ]*/
  public unsafe partial class SiCAPIMessageGUIControlLevel3 : SiCAPIMessageHandler<Consts.SiSMessageGUIControlData>
  {
    #region Data
    #endregion

    #region Constructor
    #endregion

    #region Destructor

    #endregion

    #region Public methods

    //![SiCAPIMessageMsgGUIControlLevel3{
    protected override unsafe Delegate CreateProxy()
    {
      return new MsgProxy(proxy);
    }

    public unsafe delegate void MsgProxy(SiCRTMessageGUIControlLevel3* rMessage);

    protected virtual unsafe void proxy(SiCRTMessageGUIControlLevel3* rMessage)
    {
      // Any exception from the copy, the conversion or the handler is written to debug output and
      // given to OnError instead of propagating out of proxy.
      try
      {
        // Marshal the native type to a managed Type
        *((SiCRTMessageGUIControlLevel3*)m_pMessage) = *rMessage;
        Consts.SiSMessageGUIControlData msgData = messageToClr(getData(rMessage));

        ((SiCAPIMessageHandler<Consts.SiSMessageGUIControlData>.MsgDelegate)GetDelegate())(msgData);
      }
      catch (Exception exc)
      {
        Debug.WriteLine(exc);
        OnError(exc);
      }
    }
    //!GUIControlLevel3}
    #endregion

    #region Protected methods
    #endregion

    #region Interfaces
    #endregion

  }

  #endregion


}
