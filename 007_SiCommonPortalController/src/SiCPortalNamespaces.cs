// Namespaces that the controller's using directives name and that hold no types.
namespace SiCommonPortalController.Microsoft.Support.Workflow.Security { }
namespace SiControlsCommon { }
namespace FenraNo.Position { }
