using System.Diagnostics;

namespace SiCommonPortalController
{
  /// <summary>
  /// Opens the portal's help, whose address stands beside the web service address in the settings
  /// (HelpURL under ConnectPortal).
  /// </summary>
  public static class SiCPortalHelpLinker
  {
    public static void ShowHelpOverview()
    {
      string helpUrl = SiCPortalRegistryHelper.GetConfigString(SiCPortalRegistryHelper.SiERegistryScope.System, "ConnectPortal", "HelpURL", "");
      if (!string.IsNullOrEmpty(helpUrl))
        Process.Start(helpUrl);
    }
  }
}
