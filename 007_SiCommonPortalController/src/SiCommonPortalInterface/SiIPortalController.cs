namespace SiCommonPortalInterface
{
  /// <summary>
  /// The portal controller as the host application uses it. The controller passes the host's calls
  /// on to the portal clients and raises events for their callbacks.
  /// </summary>
  public interface SiIPortalController
  {
    SiEPortalControlMessage Initialize(SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData, object guiContainer);
  }
}
