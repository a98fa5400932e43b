namespace SiCommonPortalInterface
{
  /// <summary>
  /// What the host tells a portal client when it initializes it: the product, the client's mode and
  /// download folder, and the client's id. Type, PortalClientId and ProgramId name a client when the
  /// controller deletes it.
  /// </summary>
  public class SiCPortalControlData
  {
    public enum SiEPortalClientModus
    {
      CLIENT_TYPE_LAUNCHPAD,
      CLIENT_TYPE_STL51,
      CLIENT_TYPE_VIEWER,
      CLIENT_TYPE_CAD,
      CLIENT_TYPE_DATE_TIME_SERVICE,
      CLIENT_TYPE_IMPORT_REC51,
      InLab3DShow,
      InLabMini,

      DateTime = CLIENT_TYPE_DATE_TIME_SERVICE,
      READ_3DMODEL_ONLY = CLIENT_TYPE_VIEWER,
    }

    public struct SiSPortalComProductInfo
    {
      public string m_sProduct;
      public string m_sVersion;
    }

    public struct SiSPortalGuiConfigurationInfo
    {
      public SiEPortalClientModus m_ePortalClientModus;
      public string m_sDownloadFolderAssembly;
      public bool m_bUpdateForbidden;
    }

    public SiSPortalGuiConfigurationInfo m_infoConfigGui;
    public SiSPortalComProductInfo m_infoProduct;
    public string m_sPortalClientId;

    public SiEPortalClientType Type { get; set; }

    public string PortalClientId
    {
      get { return m_sPortalClientId; }
      set { m_sPortalClientId = value; }
    }

    public string ProgramId { get; set; }
  }
}
