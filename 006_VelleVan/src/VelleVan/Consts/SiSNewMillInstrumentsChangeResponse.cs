/*
 * Response-side data for the instruments change dialog. SiSNewMillSelectBurSets holds one bur
 * set's name, plus a left and a right bur name with their milled-unit counts.
 * SiSInstrumentsChangeResponseData carries the user's answer (action, pressed button, change
 * option, left and right selection), tagged with a context key.
 */
using System;

namespace VelleVan.Consts
{
  #region CLR -> C++ structures

  /********************************************[ SiSMillSelectBurSets ]*/
  #region SiSMillSelectBurSets /// Informationen fr SelectionSet-Buttons im Tools-Dialog

  [Serializable()]
  public class SiSNewMillSelectBurSets : SiSListItemInfoBase
  {

    #region Data
    public SiENewMillBurSet m_eBurSet; /// d.h. es ist das ZR und die eingesetzten Fras, etc.
    public string m_sBurSetName;
    public string m_sLeftBur;
    public string m_sRightBur;
    public UInt32 m_uiMilledUnitsLeft;
    public UInt32 m_uiMilledUnitsRight;
    #endregion

  }

  #endregion

  /************************************[ SiSNewMillInstrumentsChangeResponse ]*/
  #region SiSNewMillInstrumentsChangeResponse /// Object to transfer response data to dll modules

  [Serializable()]
  public class SiSInstrumentsChangeResponseData
  {

    #region Data
    public SiCNewMillContextKey keyContext;            /// context info
    public SiENewMillChangeResponseAction eAction;         /// Change Responses
    public SiENewMillSelectionListButtonType eButtonType;       /// Buttons available on list
    public SiENewMillChangeOptions eChangeOption;          /// Change Options
    public int iSelectedLeftBurID;          /// SelectionID left list (instrument ID or holder)
    public int iSelectedRightBurID;         /// SelectionID right list (instrument ID or holder)

    #endregion

    #region Constructor

    /// <summary>
    /// Every field gets an explicit start value, so a response that is never filled still has
    /// defined contents. The key uses the same instruments-change/mill-device context with ID 0 as
    /// SiSMessageGUIInstrumentsChangeData. Each enum is set to its None value, and both selections
    /// are set to -1 instead of the 0 an unset int holds.
    /// </summary>
    public SiSInstrumentsChangeResponseData()
    {
      #region Initialization list - initializes all fields first

      keyContext = new SiCNewMillContextKey(SiENewMillContextTarget.eNMCT_InstrumentsChange,
                                           SiENewMillContextTargetKind.eNMCTK_MillDevice,
                                           0); // only one item at a time
      eAction = SiENewMillChangeResponseAction.eNMCRA_None;
      eButtonType = SiENewMillSelectionListButtonType.eNMSBT_None;
      eChangeOption = SiENewMillChangeOptions.eNMCO_None;
      iSelectedLeftBurID = -1;
      iSelectedRightBurID = -1;

      #endregion
    }
    #endregion
    #region Public methods

    /// <summary>
    /// Shows key and action; a fresh object whose key prints as K gives "(K) eNMCRA_None", and a
    /// null key gives "() " plus the action.
    /// </summary>
    public override string ToString()
    {
      return string.Format("({0}) {1}",
        keyContext,
        eAction);
    }

    #endregion

  }

  #endregion

  #endregion

}
