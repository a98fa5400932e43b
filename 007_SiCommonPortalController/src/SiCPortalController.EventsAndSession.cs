/*
 * Connects the controller with the host and with its portal clients. Host-facing events and one
 * registered visibility handler pass requests out to the host. AddEventHandlers and
 * RemoveEventHandlers attach and detach the relays for each plug-in's callbacks. The session
 * helpers renew or drop logins across the entries of portalClientList. A portal call wrapped in
 * RetryOnSessionExpiredMethodAsync runs once; after any exception, doForceSOAPLogin logs the
 * clients in again and the call gets one more attempt. The login in use is kept in userLoginData,
 * refreshed from SiCPortalLoginManager and cleared by onLogoutExecuted, so a forced login after a
 * logout has nothing to renew.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SiCommonPortalController.SiCPortalLogin;
using SiCommonPortalInterface;

namespace SiCommonPortalController
{
  public partial class SiCPortalController : SiIPortalController
  {
    /// <summary>
    /// The host asks to close the portal view of the client with this id.
    /// </summary>
    public event Action<string> OnRequestClosePortal;

    /// <summary>
    /// Set by a host that adds the step menu items itself; then the controller does not run the
    /// menu's own functions.
    /// </summary>
    public event Action<SiCPortalStepMenuItem> OnAddStepMenuItem;

    /// <summary>
    /// Stays null until RegisterRequestPortalVisibilityHandler runs, and OnVisibilityChange does
    /// nothing while it is null.
    /// </summary>
    private Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> requestPortalVisibilityHandlerAsync;

    /// <summary>
    /// Registers the host's handler that shows, hides or brings to front a client's view.
    /// </summary>
    public void RegisterRequestPortalVisibilityHandler(Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> handler)
    {
      // A plain assignment, unlike an event subscription, so a second registration replaces the
      // first handler instead of adding to it.
      requestPortalVisibilityHandlerAsync = handler;
    }

    /// <summary>
    /// Passes a change of a client's visibility to the host's handler, without the bookkeeping of
    /// OnRequestPortalVisibilityAsync.
    /// </summary>
    public void OnVisibilityChange(SiEPortalVisibilityMode mode, SiEPortalClientType clientType)
    {
      // The returned task is not awaited, so this method returns as soon as the handler yields.
      if (requestPortalVisibilityHandlerAsync != null)
        requestPortalVisibilityHandlerAsync(mode, clientType);
    }

    /// <summary>
    /// Only logs the call when no host has subscribed to OnRequestClosePortal.
    /// </summary>
    public void DoRequestClosePortal(string portalClientId)
    {
      SiCPortalLogger.Instance.EnterCall("DoRequestClosePortal " + portalClientId);
      // The null check is needed because invoking an event with no subscribers throws a
      // NullReferenceException.
      if (OnRequestClosePortal != null) { OnRequestClosePortal(portalClientId); }
      SiCPortalLogger.Instance.LeaveCall("DoRequestClosePortal " + portalClientId);
    }

    /// <summary>
    /// Keeps the order status and tells every running client.
    /// </summary>
    public void OnChangeOrderStatus(SiEPortalOrderStatus status)
    {
      // The status is stored even when no client is running, so the field always holds the last
      // status the host reported.
      orderStatus = status;
      foreach (SiCPortalClientData clientData in portalClientList)
      {
        // Entries whose PortalClient is null are skipped and never see the change.
        if (clientData.PortalClient != null)
          clientData.PortalClient.OrderStatusChanged(status);
      }
    }

    /// <summary>
    /// Starts the retrying call and returns without waiting for it, so neither its result nor its
    /// exception reaches this caller.
    /// </summary>
    private void RetryOnSessionExpiredMethod(Func<Task> method)
    {
      RetryOnSessionExpiredMethodAsync(method);
    }

    private Task RetryOnSessionExpiredMethodAsync(Func<Task> method)
    {
      // Adapts a call with no result to the generic overload by returning a throwaway true.
      return RetryOnSessionExpiredMethodAsync(async () => { await method(); return true; });
    }

    /// <summary>
    /// Runs the call; when it fails, as it does when the portal session has expired, the SOAP login
    /// is forced and the call runs once more.
    /// </summary>
    private async Task<T> RetryOnSessionExpiredMethodAsync<T>(Func<Task<T>> method)
    {
      // Any exception leads to the retry, not only an expired session; an exception from the
      // second attempt goes to the caller. For example, if method throws once and then succeeds,
      // one warning is logged, the clients are logged in again, and the second result is returned.
      try
      {
        return await method();
      }
      catch (Exception ex)
      {
        SiCPortalLogger.Instance.Warn("Portal call failed, the login is renewed and the call repeated", ex);
        doForceSOAPLogin();
        return await method();
      }
    }

    /// <summary>
    /// Logs every running client in again with the current login, taking the one from the
    /// portal's own login dialog when there is one.
    /// </summary>
    private void doForceSOAPLogin()
    {
      // The login manager's data wins over the stored value; when the manager has none, the last
      // stored login is kept.
      if (SiCPortalLoginManager.Instance.UserLoginData != null)
        userLoginData = SiCPortalLoginManager.Instance.UserLoginData;
      // With no login ever stored, nothing is renewed, and the retry runs with the clients'
      // sessions as they are.
      if (userLoginData == null)
        return;
      // Iterates over a snapshot, so changes to portalClientList made during the calls do not
      // break the loop.
      foreach (SiCPortalClientData clientData in portalClientList.ToList())
      {
        if (clientData.PortalClient != null)
          clientData.PortalClient.DoUserLoginAsync(userLoginData);
      }
    }

    /// <summary>
    /// Clears userLoginData first, so a later doForceSOAPLogin has no login to renew until a new
    /// one is stored or the login manager holds one.
    /// </summary>
    private async void onLogoutExecuted()
    {
      userLoginData = null;
      foreach (SiCPortalClientData clientData in portalClientList.ToList())
      {
        // Only clients that report themselves logged in are logged out, one after another, each
        // awaited before the next.
        if (clientData.PortalClient != null && clientData.PortalClient.IsClientLoggedIn())
          await clientData.PortalClient.DoUserLogoutAsync();
      }
    }

    private void InstallClientUpdate(string updateFile, string clientFile)
    {
      // The overwrite flag replaces an existing client file; a missing update file makes File.Copy
      // throw.
      File.Copy(updateFile, clientFile, true);
    }

    /// <summary>
    /// Connects the plug-in's callbacks to the controller's relays.
    /// </summary>
    private void AddEventHandlers(SiIPortalInterface portalClient)
    {
      // A client that failed to load has no callbacks to attach.
      if (portalClient == null)
        return;
      // Response callbacks of the order, receive-order, configuration, chat and case-info flows,
      // relayed to the host.
      portalClient.SetDateTime += DoSendDateTimeResponse;
      portalClient.SendOrderResponse += DoSendOrderResponse;
      portalClient.SendReceiveOrderResponse += DoSendReceiveOrderResponse;
      portalClient.SendConfigurationResponse += DoSendConfigurationResponse;
      portalClient.SendChatResponse += DoSendChatResponse;
      portalClient.SendCaseInfoResponse += DoSendCaseInfoResponse;
      portalClient.SendReceiveOrderMessage += DoSendReceiveOrderMessage;
      portalClient.ShowMessageBox += OnWorkstationMessage;
      // The plug-in's logging is routed into the controller's logger.
      portalClient.LogEnterCall += OnLogEnterCall;
      portalClient.LogLeaveCall += OnLogLeaveCall;
      portalClient.LogDebug += OnLogDebug;
      portalClient.LogInfo += OnLogInfo;
      portalClient.LogWarn += OnLogWarn;
      portalClient.LogError += OnLogError;
      portalClient.LogFatal += OnLogFatal;
      portalClient.LogDebugFormat += OnLogDebugFormat;
      portalClient.LogInfoFormat += OnLogInfoFormat;
      portalClient.LogWarnFormat += OnLogWarnFormat;
      portalClient.LogErrorFormat += OnLogErrorFormat;
      portalClient.LogFatalFormat += OnLogFatalFormat;
      // These Func events return the handler's value to the client; for a multicast Func delegate,
      // C# returns the result of the last handler attached.
      portalClient.GetConfigInt += GetConfigInt;
      portalClient.SetConfigInt += SetConfigInt;
      portalClient.GetConfigString += GetConfigString;
      portalClient.SetConfigString += SetConfigString;
      portalClient.GetConfigBool += GetConfigBool;
      portalClient.SetConfigBool += SetConfigBool;
      portalClient.EditDockIcon += OnEditDockIcon;
      portalClient.UnreadMessagesReceived += OnUnreadMessagesReceived;
      portalClient.StepMenuAction += StepMenuAction;
      portalClient.WorkIndicatorStatusChanged += WorkIndicatorStatusChanged;
      // Async callbacks: the client receives the Task the controller's handler returns.
      portalClient.ShowOrder += OnShowOrderAsync;
      portalClient.NewOrderCreated += NewOrderCreated;
      portalClient.UserLogin += DoUserLoginAsync;
      portalClient.OpenCaseFile += OnOpenCaseFile;
      portalClient.Request3DModelVisibility += OnRequest3DModelVisibility;
      // Routed to OnRequestPortalVisibilityAsync, not to the registered host handler directly.
      portalClient.RequestPortalVisibility += OnRequestPortalVisibilityAsync;
      portalClient.PortalCloseRequest += OnPortalCloseRequestAsync;
      portalClient.ClosePortal += OnClosePortal;
    }

    private void RemoveEventHandlers(SiIPortalInterface portalClient)
    {
      // Mirrors the null guard in AddEventHandlers.
      if (portalClient == null)
        return;
      // Removal matches delegates by target and method, so every line here must name the same
      // method as its counterpart in AddEventHandlers; a handler left attached keeps the
      // controller reachable from the plug-in.
      portalClient.SetDateTime -= DoSendDateTimeResponse;
      portalClient.SendOrderResponse -= DoSendOrderResponse;
      portalClient.SendReceiveOrderResponse -= DoSendReceiveOrderResponse;
      portalClient.SendConfigurationResponse -= DoSendConfigurationResponse;
      portalClient.SendChatResponse -= DoSendChatResponse;
      portalClient.SendCaseInfoResponse -= DoSendCaseInfoResponse;
      portalClient.SendReceiveOrderMessage -= DoSendReceiveOrderMessage;
      portalClient.ShowMessageBox -= OnWorkstationMessage;
      portalClient.LogEnterCall -= OnLogEnterCall;
      portalClient.LogLeaveCall -= OnLogLeaveCall;
      portalClient.LogDebug -= OnLogDebug;
      portalClient.LogInfo -= OnLogInfo;
      portalClient.LogWarn -= OnLogWarn;
      portalClient.LogError -= OnLogError;
      portalClient.LogFatal -= OnLogFatal;
      portalClient.LogDebugFormat -= OnLogDebugFormat;
      portalClient.LogInfoFormat -= OnLogInfoFormat;
      portalClient.LogWarnFormat -= OnLogWarnFormat;
      portalClient.LogErrorFormat -= OnLogErrorFormat;
      portalClient.LogFatalFormat -= OnLogFatalFormat;
      portalClient.GetConfigInt -= GetConfigInt;
      portalClient.SetConfigInt -= SetConfigInt;
      portalClient.GetConfigString -= GetConfigString;
      portalClient.SetConfigString -= SetConfigString;
      portalClient.GetConfigBool -= GetConfigBool;
      portalClient.SetConfigBool -= SetConfigBool;
      portalClient.EditDockIcon -= OnEditDockIcon;
      portalClient.UnreadMessagesReceived -= OnUnreadMessagesReceived;
      portalClient.StepMenuAction -= StepMenuAction;
      portalClient.WorkIndicatorStatusChanged -= WorkIndicatorStatusChanged;
      portalClient.ShowOrder -= OnShowOrderAsync;
      portalClient.NewOrderCreated -= NewOrderCreated;
      portalClient.UserLogin -= DoUserLoginAsync;
      portalClient.OpenCaseFile -= OnOpenCaseFile;
      portalClient.Request3DModelVisibility -= OnRequest3DModelVisibility;
      portalClient.RequestPortalVisibility -= OnRequestPortalVisibilityAsync;
      portalClient.PortalCloseRequest -= OnPortalCloseRequestAsync;
      portalClient.ClosePortal -= OnClosePortal;
    }
  }
}
