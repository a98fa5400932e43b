#region Using declarations

using System;
using System.Collections.Generic;

#endregion

namespace VelleVan.Consts
{
  #region CAPIC GUI -> CAPI

  /// <summary>Contains Workflow-Support- Selection List for Tools/Instruments Change Dialog</summary>
  [Serializable()]
  public class SiCNewMillContextKey : SiCGuiElementKey<SiENewMillContextTarget,
                                                       SiENewMillContextTargetKind>
  {
    #region Constructors / Destructor

    /// <summary>Special constructor</summary>
    public SiCNewMillContextKey(SiENewMillContextTarget eTarget, SiENewMillContextTargetKind eTargetKind, UInt32 uiTargetID)
      : base(eTarget, eTargetKind, uiTargetID)
    {
    }

    /// <summary>Default constructor</summary>
    public SiCNewMillContextKey() : base()
    {
    }

    /// <summary>Target specific constructor</summary>
    public SiCNewMillContextKey(SiENewMillContextTarget eTarget) : base()
    {
      // Kind 0 and an empty ID address the whole target.
      Init((int)eTarget,
        0,
        "");
    }

    /// <summary>Target specific constructor</summary>
    public SiCNewMillContextKey(SiENewMillContextTarget eTarget,
                               SiENewMillContextTargetKind eTargetKind) : base()
    {
      Init((int)eTarget,
        (int)eTargetKind,
        "");
    }

    /// <summary>Target specific constructor</summary>
    public SiCNewMillContextKey(SiENewMillContextTarget eTarget,
                               SiENewMillContextTargetKind eTargetKind,
                               string sTargetID) : base()
    {
      Init((int)eTarget,
        (int)eTargetKind,
        sTargetID);
    }
    #endregion

  }
  #endregion

}




namespace VelleVan.Consts
{
  #region WorkflowSupport

  /*********************************************[ SiSNewMillAvailableBur ]*/
  #region SiSNewMillAvailableBur /// Object to provide required information for instruments/tools in selection list

  [Serializable()]
  public class SiSNewMillAvailableBur : SiSListItemInfoBase
  {
    #region Data

    /// <summary>
    /// ID of the bur; the list in SiSNewMillBurList refers to burs by it.
    /// </summary>
    public int m_iBurID;
    public String m_sBurName;
    /// <summary>
    /// Nullable, so an unset value can be told apart from false.
    /// </summary>
    public bool? isCompatible;
    public UInt32 m_uiMilledUnits;
    public UInt32 m_uiMilledTime;
    public String m_sImageID;
    public String m_sGumID;
    /// <summary>
    /// Unsigned, so it can never be negative.
    /// </summary>
    public UInt32 m_uiFitness;
    public SiEMaterialClassMPGroupColor m_eMaterial;
    public SiEBurCondition m_eBurCondition;

    #endregion
    #region Constructor
    public SiSNewMillAvailableBur() : base() { }
    #endregion
  }

  #endregion

  /**********************************************[ SiSNewMillBurList  ]*/
  #region SiSNewMillBurList /// Data object for available tools/instruments selection list

  [Serializable()]
  public class SiSNewMillBurList
  {
    #region Data
    public List<SiSNewMillAvailableBur> aBurList;
    /// <summary>
    /// Compared against m_iBurID values in aBurList.
    /// </summary>
    public int iInsertedBurID;      // inserted tool in machine at current point of time
    public int iDisplayedBurID; // inserted tool in AdBo at current point of time
    /// <summary>
    /// Nullable flags: null leaves the value unset, unlike false.
    /// </summary>
    public bool? isInsertedBurGreyed;     // inserted tool in AdBo greyed at current point of time
    public bool? isInsertedBurDefect;       // inserted tool in AdBo defect at current point of time
    public String sInsertedBurName; // inserted tool in AdBo at current point of time

    #endregion

  }

  #endregion

  /************************************[ SiSMessageGUIInstrumentsChangeData ]*/
  #region SiSMessageGUIInstrumentsChangeData /// Workflow support messageData

  [Serializable()]
  public class SiSMessageGUIInstrumentsChangeData
  {
    #region Data

    /// <summary>
    /// Every instance starts with the instruments-change target and ID 0, since only one dialog
    /// item exists at a time.
    /// </summary>
    public SiCNewMillContextKey keyContext;              //! Item context, needed exchange messages between GUI CAPIC and the CAPI
    public SiEMessageAction eMsgAction;               //!< - defines the action to be done
    public SiSNewMillBurList LeftBurs;                //!< - list of tools/instruments left
    public SiSNewMillBurList RightBurs;               //!< - list of tools?/instruments right (maybe less)
    public SiENewMillMotorStyle eMotorStyle;              //!< - motorstyle
    public SiENewMillCalibSpecimen eCalibSpecimen;          //!< - calibration specimen :: if shown
    public SiENewMillChangeOptions eChangeOption;           //!< - change options :: if shown
    /// <summary>
    /// Nullable switches: null means no change is requested, which is not the same as false.
    /// </summary>
    public bool? isListSelectionEnabled;                  //!< - Enables the left list and disables the right one until a selection occurs
    /// <summary>
    /// Only meant for the start action; it tells the UI to empty both lists before filling them.
    /// </summary>
    public bool? isClearBurListsFirst;                    //!< - on start (MessageAction.Start) the GUI has to ensure that there are no old list items in the left and right lists
    public bool? isChangeOptionsEnabled;                  //!< - for enabled time of change options dialog
    public SiSNewMillSelectionListButton StartButton;               //!< - start button of selection change dialog
    public SiSNewMillSelectionListButton StopButton;                //!< - stop button of selection change dialog
    public String sStatusMessage;                         //!< - status text for kods status message
    public String sTitle;
    public SiEDeviceType eDeviceType;
    public string sRestorationID; // Restoration ID .. clrSiCUtils API Connection ID

    #endregion

    #region Constructor

    /// <summary>
    /// All enums start at their Ignore values so that unset fields do not change UI state.
    /// </summary>
    public SiSMessageGUIInstrumentsChangeData() : base()
    {

      keyContext = new SiCNewMillContextKey(SiENewMillContextTarget.eNMCT_InstrumentsChange,
                                           SiENewMillContextTargetKind.eNMCTK_MillDevice,
                                           0); // only one item at a time
      eMsgAction = SiEMessageAction.eMA_None;
      eMotorStyle = SiENewMillMotorStyle.eNMMS_Ignore;
      eCalibSpecimen = SiENewMillCalibSpecimen.eNMCS_Ignore;
      eChangeOption = SiENewMillChangeOptions.eNMCO_Ignore;
      eDeviceType = SiEDeviceType.eDT_Ignore;

      // Both buttons are created with their types set so the UI never gets a null button; the
      // lists stay null.
      StartButton = new SiSNewMillSelectionListButton();
      {
        StartButton.eButtonType = SiENewMillSelectionListButtonType.eNMSBT_Start;
        StopButton = new SiSNewMillSelectionListButton();
        StopButton.eButtonType = SiENewMillSelectionListButtonType.eNMSBT_Stop;
      }

    }
    #endregion


    #region Public methods

    /// <summary>
    /// Shows the title and the status message only, for logging.
    /// </summary>
    public override string ToString()
    {
      return string.Format("({0}), {1}",
        sTitle,
        sStatusMessage);
    }

    #endregion

  }

  #endregion

  #endregion


}
