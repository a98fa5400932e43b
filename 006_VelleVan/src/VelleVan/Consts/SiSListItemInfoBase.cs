/*
 * Serializable list-item base adding a sort index, group ID, description and group mode, with two
 * item kinds built on it. A sort index of 0 means the index is ignored.
 */
using System;

namespace VelleVan.Consts
{
  #region CAPI_SCENES_WIZARD SUPPORTTING

  [Serializable()]
  public class SiSListItemInfoBase : SiSItemInfoBase
  {
    /// <summary>
    /// Must stay equal to GetSortIndexIgnore and the IsSortindexIgnore test, which all use 0.
    /// </summary>
    [VelleVan.Consts.SiCIgnoreValue((ulong)0)]
    public UInt64 m_uiSortIndex;
    public String m_sGroupID;
    public String m_sGroupDescription;
    [SiCIgnoreValue(SiEGroupMode.eGM_Ignore)]
    public SiEGroupMode m_eGroupMode;

    ////////////////////////////////////////////////////////////////////////////
    public static UInt64 GetSortIndexIgnore()
    {
      return 0;
    }

    ////////////////////////////////////////////////////////////////////////////
    public static bool IsSortindexIgnore(UInt64 lValue)
    {
      return (lValue == 0 ? true : false);
    }
  }

  [Serializable()]
  public class SiSDesignModeInfo : SiSListItemInfoBase
  {
    public EInterfaceRestorationDesignMode eDesignMode;
  }

  [Serializable()]
  public class SiSRestorationTypeInfo : SiSListItemInfoBase
  {
    public EInterfaceRestorationType eType;
    public Int32 m_nToothNumber;
  }
  #endregion //CAPI_SCENES_WIZARD SUPPORTTING
}
