/*
 * Handles level-2 margin jaw messages. Post(object) lets through only objects of the exact
 * SiSMessageGUIMarginJawData type. proxy copies an incoming native message into m_pMessage,
 * converts its data and passes the result to raise_MessageArrived instead of calling a stored
 * delegate.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using VelleVan.Consts;

namespace VelleVan
{
  #region CAPI -> CAPIC GUI

  public unsafe partial class SiCAPIMessageGUIMarginJawLevel2 : SiCAPIMessageHandler<Consts.SiSMessageGUIMarginJawData>
  {
    #region Data
    #endregion

    #region Constructor
    #endregion

    #region Destructor
    #endregion

    #region Public methods
    //![SiCAPIMessageMsgGUIMarginLevel2{
    public override void Post(object obj)
    {
      // An instance of a subclass fails this exact-type test and throws ArgumentException; a null
      // obj fails earlier, on GetType.
      if (obj.GetType() == typeof(Consts.SiSMessageGUIMarginJawData))
      {
        Post((Consts.SiSMessageGUIMarginJawData)obj);
      }
      else
      {
        throw new System.ArgumentException();
      }
    }

    protected override unsafe System.Delegate CreateProxy()
    {
      return new MsgProxy(proxy);
    }

    public unsafe delegate void MsgProxy(SiCRTMessageGUIMarginJawLevel2* rMessage);

    protected virtual unsafe void proxy(SiCRTMessageGUIMarginJawLevel2* rMessage)
    {
      // Exceptions from the copy, the conversion or raise_MessageArrived are logged to debug
      // output and passed to OnError.
      try
      {
        // Marshal the native type to a managed Type
        *((SiCRTMessageGUIMarginJawLevel2*)m_pMessage) = *rMessage;
        Consts.SiSMessageGUIMarginJawData msgGUIMarginJaw = messageToClr(getData(rMessage));
        raise_MessageArrived(msgGUIMarginJaw);
      }
      catch (Exception exc)
      {
        Debug.WriteLine(exc);
        OnError(exc);
      }
    }
    //!GUIMarginLevel2}
    #endregion

    #region Protected methods
    #endregion

    #region Interfaces
    #endregion

  }

  #endregion


}
