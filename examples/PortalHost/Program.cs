/*
 * Console host that drives the portal controller through a fixed sequence. Logging goes to the
 * console at Info level. A synchronization context is set before the controller is built, the
 * handlers are wired, three clients are initialized, an order is created, shown and sent for
 * receipt, and date and time are sent. A configuration value is then written and read back, and
 * the clients are removed. The host answers the controller's configuration requests from one
 * in-memory dictionary, and it answers each message box with yes at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using SiCommonPortalController;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;

namespace PortalHost
{
  /// <summary>
  /// Does the host application's part for the portal controller: creates it, handles its events,
  /// initializes clients, sends orders, keeps the configuration and closes the clients.
  /// </summary>
  public static class Program
  {
    public static async Task Main()
    {
      LogManager.Setup().LoadConfiguration(builder => builder.ForLogger().FilterMinLevel(LogLevel.Info).WriteToConsole("  log ${level}: ${message}"));
      // A host with a user interface has a synchronization context; the controller needs one at start-up.
      SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());

      // The ConnectPortal folder under the application's base directory; controlData gives it to
      // every client as its download folder.
      string portalFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConnectPortal");
      var productInfo = new SiCPortalControlData.SiSPortalComProductInfo { m_sProduct = "CAD", m_sVersion = "5.2" };
      var controller = new SiCPortalController(productInfo);
      Thread.Sleep(500);

      var config = new Dictionary<string, string> { { "WebServiceURL", "http://localhost:8080/portal" } };
      controller.GetPortalConfigString += (scope, key, defaultValue) => config.TryGetValue(key, out string value) ? value : defaultValue;
      // The indexer adds a missing key or overwrites an existing one, so a later
      // GetPortalConfigString for that key sees the new value.
      controller.SetPortalConfigString += (scope, key, value) => config[key] = value;
      controller.OnSendOrderResponse += (message, id) => Console.WriteLine("host: order response " + message + " from " + id);
      controller.OnSendReceiveOrderResponse += (message, id) => Console.WriteLine("host: receive order response " + message + " from " + id);
      controller.OnSendReceiveOrderMessageResponse += (message, id, file, orderNumber) => Console.WriteLine("host: receive order message " + message + " from " + id);
      controller.OnSendDateTimeResponse += (message, data) => Console.WriteLine("host: date/time " + message + " " + data.dateTimeUTC.ToString("u"));
      controller.UnreadMessages += count => Console.WriteLine("host: unread messages " + count);
      controller.OnRequestClosePortal += id => Console.WriteLine("host: close the portal view of " + id);
      // Step menu items that the controller offers are accepted and dropped.
      controller.OnAddStepMenuItem += item => { };
      controller.OnStepMenuAction += item => Console.WriteLine("host: step menu " + item.DoAction + " " + item.Type);
      // answer is a plain Delegate, so it is called late-bound. The box is its single argument,
      // and eResult is set to PM_YES before the call so the callback receives the answer.
      controller.OnShowMessageBox += (box, answer) =>
      {
        Console.WriteLine("host: message box " + box.eType + ", answered yes");
        box.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.PM_YES;
        answer.DynamicInvoke(box);
      };
      // The handler only prints the request and returns an already completed task, so the
      // controller awaiting it continues at once.
      controller.RegisterRequestPortalVisibilityHandler((mode, type) => { Console.WriteLine("host: make " + type + " " + mode); return Task.FromResult(0); });

      // One environment object is shared by all three Initialize calls.
      var environment = new SiCPortalEnvironmentData();
      // cad and lab are kept in variables because CanCloseClientAsync and DeleteClientByModeAsync
      // later take these same objects.
      var cad = controlData(productInfo, portalFolder, SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1");
      var lab = controlData(productInfo, portalFolder, SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1");
      Console.WriteLine("Initialize CAD client: " + controller.Initialize(cad, environment, null));
      Console.WriteLine("Initialize lab client: " + controller.Initialize(lab, environment, null));

      var order = new SiCPortalOrder();
      Console.WriteLine("Create order: " + await controller.DoClientCreateOrderAsync(order));
      await controller.OnShowOrderAsync(order, SiEPortalClientType.CLIENT_TYPE_CAD, SiEPortalClientType.PORTAL_CLIENT2);
      Console.WriteLine("Show order: done");
      await controller.DoSendReceiveOrderAsync(new SiCPortalReceiveOrder { m_eOrderRequest = SiEPortal3DModelStatus.PORTAL_3DMODEL_AVAILABLE });
      Console.WriteLine("Send receive order: done");
      // The date/time client is initialized just before DoSendDateTime, and its Initialize result
      // is not printed.
      controller.Initialize(controlData(productInfo, portalFolder, SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_DATE_TIME_SERVICE, "time-1"), environment, null);
      controller.DoSendDateTime(new SiCPortalDateTimeData());

      // "4711" is written under the User scope, then read back with an empty string as the
      // default.
      controller.SetConfigString(SiEPortalConfigScope.User, "LastOrder", "4711");
      Console.WriteLine("Config LastOrder: " + controller.GetConfigString(SiEPortalConfigScope.User, "LastOrder", ""));

      Console.WriteLine("Can close CAD client: " + await controller.CanCloseClientAsync(cad));
      // Passes a new record carrying only the type and the id "lab-1", not the lab object used at
      // initialization.
      Console.WriteLine("Delete lab client: " + await controller.DeleteClientAsync(new SiCPortalControlData { Type = SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51, PortalClientId = "lab-1" }));
      Console.WriteLine("Remove lab client: " + await controller.DeleteClientByModeAsync(lab));
      Console.WriteLine("Remove CAD client: " + await controller.DeleteClientByModeAsync(cad));
      // Null is passed as the argument for removing all remaining clients.
      Console.WriteLine("Delete all clients: " + await controller.DeleteAllClientsAsync(null));
    }

    /// <summary>
    /// Builds the control data for one client: the shared product info, the client id, and in
    /// m_infoConfigGui the client mode and the download folder.
    /// </summary>
    private static SiCPortalControlData controlData(SiCPortalControlData.SiSPortalComProductInfo productInfo, string portalFolder, SiCPortalControlData.SiEPortalClientModus mode, string clientId)
    {
      var data = new SiCPortalControlData { m_infoProduct = productInfo, m_sPortalClientId = clientId };
      data.m_infoConfigGui.m_ePortalClientModus = mode;
      data.m_infoConfigGui.m_sDownloadFolderAssembly = portalFolder;
      return data;
    }
  }
}
