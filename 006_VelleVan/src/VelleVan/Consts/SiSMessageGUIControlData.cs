/*
 * Message payload that pairs a control key with the action to perform on that control. ToString
 * prints both: key K with action A gives "(K), A", and a null key gives "(), A".
 */
#region Using declarations

using System;

#endregion


namespace VelleVan.Consts
{
  #region CLR -> C++ structures

  /********************************************************[ SiSMessageGUIControlData  ]*/
  [Serializable()]
  public class SiSMessageGUIControlData : SiSListItemInfoBase
  {

    #region Data

    public SiCControlKey controlKey;

    public SiEMessageAction eMsgAction;   //!< - defines the action to be done

    #endregion

    #region Public methods

    public override string ToString()
    {
      return string.Format("({0}), {1}",
        controlKey,
        eMsgAction);
    }

    #endregion

  }

  #endregion
}
