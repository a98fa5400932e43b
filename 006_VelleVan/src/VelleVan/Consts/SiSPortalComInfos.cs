using System;

namespace VelleVan.Consts
{
  // Portal communication contracts that Module1 fills from the native portal records.

  [Serializable()]
  public class SiSPortalComConfiguration : SiSItemInfoBase
  {
  }

  [Serializable()]
  public class SiSPortalComDongleInfo
  {
    public String m_sGUID;
  }

  [Serializable()]
  public class SiSPortalComCaseInfo
  {
    public String m_sCaseID;
  }
}
