/*
 * Receives level-3 instruments change messages. CreateProxy wraps proxy in a MsgProxy delegate
 * over a native message pointer. proxy copies the message into m_pMessage, converts its data into
 * SiSMessageGUIInstrumentsChangeData and hands the result to the registered MsgDelegate.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using VelleVan.Consts;

namespace VelleVan
{
  #region CAPI -> CAPIC GUI

  /********************************************************[ MESSAGES  LEVEL3  ]*/
  public unsafe partial class SiCAPIMessageGUIInstrumentsChangeLevel3 : SiCAPIMessageHandler<Consts.SiSMessageGUIInstrumentsChangeData>
  {
    #region Data
    #endregion

    #region Constructor
    #endregion

    #region Destructor
    #endregion

    #region Public methods

    //![SiCAPIMessageMsGUIInstrumentsChangeLevel3{
    protected override unsafe Delegate CreateProxy()
    {
      return new MsgProxy(proxy);
    }

    public unsafe delegate void MsgProxy(SiCRTMessageGUIInstrumentsChangeLevel3* rMessage);

    protected virtual unsafe void proxy(SiCRTMessageGUIInstrumentsChangeLevel3* rMessage)
    {
      // The copy into m_pMessage comes first, while the conversion reads from rMessage itself;
      // exceptions from either step or from the handler go to debug output and OnError.
      try
      {
        // Marshal the native type to a managed Type
        *((SiCRTMessageGUIInstrumentsChangeLevel3*)m_pMessage) = *rMessage;
        Consts.SiSMessageGUIInstrumentsChangeData msgGUIInstrumentsChange = messageToClr(getData(rMessage));
        ((MsgDelegate)GetDelegate())(msgGUIInstrumentsChange);
      }
      catch (Exception exc)
      {
        Debug.WriteLine(exc);
        OnError(exc);
      }
    }
    //!GUIInstrumentsChangeLevel3}
    #endregion

    #region Protected methods
    #endregion

    #region Interfaces
    #endregion

  }

  #endregion

}
