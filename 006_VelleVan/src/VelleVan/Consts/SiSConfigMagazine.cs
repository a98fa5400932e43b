#region Using declarations

using System;
using System.Collections.Generic;

#endregion

namespace VelleVan.Consts
{
  #region CAPIC GUI -> CAPIC GUI

  /********************************************[ SiSDMUMagazine ]*/
  #region SDMU Magazine

  /// <summary>Data transfer object for DMU magazine information</summary>
  [Serializable()]
  public class SiSDMUMagazine : SiSListItemInfoBase
  {
    #region Data ENewInputObject

    public String m_sName;                        //!< name of tuling double disc
    /// <summary>
    /// Example from the field's own note: 0x001020 is read as R=0x00, G=0x10, B=0x20.
    /// </summary>
    public String m_sColorHEXRGB;				          //!< color of tuling double disc in hexa code  like this: 0x001020 = R1G2B3
    public List<SiSNewMillAvailableBur> aBurListPosition1;   //!< available instruments (jedes Instrumentobjekt im Pfeil enthlt den Mill-Context: von welchen Magazinen, ggf. zugeordnete Achse, etc.)
    public List<SiSNewMillAvailableBur> aBurListPosition2;   //!< available instruments (jedes Instrumentobjekt im Pfeil enthlt den Mill-Context: von welchen Magazinen, ggf. zugeordnete Achse, etc.)
    public List<SiSNewMillAvailableBur> aBurListPosition3;   //!< available instruments (jedes Instrumentobjekt im Pfeil enthlt den Mill-Context: von welchen Magazinen, ggf. zugeordnete Achse, etc.)
    public List<SiSNewMillAvailableBur> aBurListPosition4;   //!< available instruments (jedes Instrumentobjekt im Pfeil enthlt den Mill-Context: von welchen Magazinen, ggf. zugeordnete Achse, etc.)
    public List<SiSNewMillAvailableBur> aBurListPosition5;	  //!< available instruments (jedes Instrumentobjekt im Pfeil enthlt den Mill-Context: von welchen Magazinen, ggf. zugeordnete Achse, etc.)
    public List<SiSNewMillAvailableBur> aBurListPosition6;   //!< available instruments (jedes Instrumentobjekt im Pfeil enthlt den Mill-Context: von welchen Magazinen, ggf. zugeordnete Achse, etc.)
    /// <summary>
    /// Separate from the six position lists, which hold the available burs per position.
    /// </summary>
    public List<SiSNewMillAvailableBur> aListOfInsertedBurs; //!< inserted instruments in workpiece, besteht aus den Pfeilen, bei denen ein "Instrument" im WztTray aufgesetzt ist (InsertedBur-Pseudo-Pfeil)
    public String m_sImageID;                     //!< Inserted instrument Image ID to display image of it
    public String m_sMagazineID;                  //!< Unique buffer in machine CMoMillBuffer
    /// <summary>
    /// Marked so that the Ignore state is treated as "no value" when the object is sent.
    /// </summary>
    [SiCIgnoreValue(SiEMagazineState.eMS_Ignore)]
    public SiEMagazineState m_eMagazineState;
    /// <summary>
    /// Nullable: null leaves the toggle unchanged.
    /// </summary>
    public bool? m_TsEditMode;                      //!< State of workpiece bar EditMode Toggle button
    /// <summary>
    /// Per its note, the material chooses the curve and which milling position the change goes to.
    /// </summary>
    public SiEMaterialClassMPGroupColor m_eMaterial; //!< Workpiece material defines BC curve and destination of change (milling position 3/milling position 4)
    public String m_sMachineName; // to display machine name in diagnostic view ie. DMU450         

    #endregion

    #region Public static methods

    /// <summary>Time key for horizontal clickable virtual instrument (no instrument)</summary>
    public static String GetNoInstrumentKey()
    {
      // A fixed text key; it must not collide with any real image or instrument key.
      return "NO_INSTRUMENT";
    }
    #endregion
  }
  #endregion

  #region Config Service - SiSConfigDeviceService

  /**************************************[ SiSConfigDeviceServiceItemInfo ]*/
  #region SiSConfigDeviceServiceItemInfo /// object hull for a service list entry

  [Serializable()]
  public class SiSConfigDeviceServiceItemInfo : SiSListItemInfoBase
  {
    #region Data

    /// <summary>
    /// Unknown is the value that gets ignored, so an unset service is not sent.
    /// </summary>
    [SiCIgnoreValue(SiEConfigService.eCS_Unknown)]
    public SiEConfigService m_eService;
    /// <summary>
    /// Ignore is the value ignored for the service type.
    /// </summary>
    [SiCIgnoreValue(SiEServiceType.eST_Ignore)]
    public SiEServiceType m_eServiceType;
    public String m_sDescription;
    public String m_sDescriptionSpindle;							// Stevcode Description of switch on/off Spindle
    /// <summary>
    /// Nullable toggle: true means on, false off, and null leaves it unchanged.
    /// </summary>
    public bool? m_tsToggle;													// true(on), false (off)   ->   ToogleStation: on state = (Color.FromeArgb)  , off state = (Color.GreenYellow)

    #endregion

  }

  #endregion

  /****************************************[ SiSConfigDeviceServiceInfo ]*/
  #region SiSConfigDeviceServiceInfo /// contains a list of SiSConfigDeviceServiceItemInfo objects

  [Serializable()]
  public class SiSConfigDeviceServiceInfo : SiSListItemInfoBase
  {
    #region Data

    /// <summary>
    /// Services apply to a single device type; Ignore marks it as unset.
    /// </summary>
    [SiCIgnoreValue(SiEDeviceType.eDT_Ignore)]
    public SiEDeviceType m_eDeviceType;
    public List<SiSConfigDeviceServiceItemInfo> m_aServiceListe;

    #endregion

  }


  #endregion

  #endregion

  #endregion
}
