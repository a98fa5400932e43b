/*
 * Holds everything tracked for one portal client: its interface instance, its control, environment
 * and order data, an untyped GUI control, its identifiers, client type and background flag.
 */
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;

namespace SiCommonPortalController
{
  public class SiCPortalClientData
  {
    public SiIPortalInterface PortalClient { get; set; }
    public SiCPortalControlData ControlData { get; set; }
    public SiCPortalEnvironmentData EnvironmentData { get; set; }
    public SiCPortalOrder Order { get; set; }

    public object GuiControl { get; set; }

    public string PortalClientId { get; set; }
    public string ProgramId { get; set; }
    public SiEPortalClientType ClientType { get; set; }
    public bool IsInBackground { get; set; }
  }
}
