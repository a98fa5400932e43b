// Stand-in for the outside portal client plug-in (Evvovik.PortalClient.dll): the hub the portal
// controller creates once per client type. It keeps its orders, login and state in memory, answers the
// controller's calls from them and raises the callbacks the controller relays; no web portal is used.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;

namespace Evvovik.PortalClient
{
  public class PortalManagerHub : SiIPortalInterface
  {
    private readonly List<object> orders = new List<object>();
    private SiCPortalControlData controlData;
    private object guiContainer;
    private SiCPortalUserLoginData loggedInUser;
    private string webServiceUrl;

    private string clientId
    {
      get { return controlData == null ? null : controlData.m_sPortalClientId; }
    }

    public void Initialize(SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData, Guid instanceId, object guiContainer)
    {
      this.controlData = controlData;
      this.guiContainer = guiContainer;
      webServiceUrl = GetConfigString?.Invoke(SiEPortalConfigScope.System, "WebServiceURL", "");
      LogInfo?.Invoke("PortalClient initialized in mode " + controlData.m_infoConfigGui.m_ePortalClientModus + ", service " + webServiceUrl, null, "Initialize", null, 0);
    }

    public Task<bool> StartAsync(object order, SiCPortalUserLoginData userLoginData, object entryData)
    {
      if (userLoginData != null)
        loggedInUser = userLoginData;
      if (controlData.m_infoConfigGui.m_ePortalClientModus == SiCPortalControlData.SiEPortalClientModus.DateTime)
      {
        SetDateTime?.Invoke(SiEPortalDateTimeMessage.eDateTimeMessageDone, new SiCPortalDateTimeData { portalClientID = clientId, dateTimeUTC = DateTime.UtcNow });
        return Task.FromResult(true);
      }
      if (order != null)
        orders.Add(order);
      if (order is SiCPortalOrder)
        SendOrderResponse?.Invoke(SiEPortalOrderMessage.eOrderMessageDone, clientId);
      if (order is SiCPortalReceiveOrder || entryData is SiCPortalReceiveOrder)
        SendReceiveOrderResponse?.Invoke(SiEPortalReceiveOrderMessage.eReceiveOrderMessageLoadCase, clientId);
      if (entryData is SiEPortalConfigurationEntry)
        SendConfigurationResponse?.Invoke(SiEPortalConfigurationMessage.eGuiClosed, clientId);
      if (entryData is SiEPortalChatEntry)
        SendChatResponse?.Invoke(SiEPortalChatMessage.eChatClosed);
      UnreadMessagesReceived?.Invoke(orders.Count);
      return Task.FromResult(true);
    }

    /// <summary>
    /// Open orders are a cart that a close would lose: unless forced, the client warns. A forced
    /// close drops them, and with disconnectFromServer the login too.
    /// </summary>
    public Task<SiEPortalRequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
    {
      if (!closeForced && orders.Count > 0)
        return Task.FromResult(SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_CART_ACTIVE);
      if (closeForced)
        orders.Clear();
      if (closeForced && disconnectFromServer)
        loggedInUser = null;
      return Task.FromResult(SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_OK);
    }

    public void CleanUp()
    {
      orders.Clear();
      loggedInUser = null;
    }

    public object GetGuiControl()
    {
      return guiContainer;
    }

    // The stand-in has no view and no portal session: the visibility, the environment, the case,
    // order and 3D model status and the show-order flag change nothing in it.
    public void SetVisibilityMode(SiEPortalVisibilityMode mode)
    {
    }

    public Task SetEnvironmentDataAsync(SiCPortalEnvironmentData environmentData)
    {
      return Task.FromResult(0);
    }

    public void CaseStatusChanged(SiEPortalCaseStatus status)
    {
    }

    public void OrderStatusChanged(SiEPortalOrderStatus status)
    {
    }

    public Task Preview3DModelStatusChangedAsync(SiEPortal3DModelStatus status)
    {
      return Task.FromResult(0);
    }

    public bool IsClientLoggedIn()
    {
      return loggedInUser != null;
    }

    public Task DoUserLoginAsync(SiCPortalUserLoginData userLoginData)
    {
      loggedInUser = userLoginData;
      UnreadMessagesReceived?.Invoke(orders.Count);
      return Task.FromResult(0);
    }

    public Task DoUserLogoutAsync()
    {
      loggedInUser = null;
      return Task.FromResult(0);
    }

    public Task AddNewOrderAsync(object order)
    {
      orders.Add(order);
      return Task.FromResult(0);
    }

    public Task OpenOrderAsync(object order)
    {
      orders.Add(order);
      SendReceiveOrderMessage?.Invoke(SiEPortalReceiveOrderMessage.eReceiveOrderMessageLoadCase, clientId, null, null);
      return Task.FromResult(0);
    }

    public Task RequestToShowOrderAsync(object order)
    {
      return OpenOrderAsync(order);
    }

    public Task RequestToImportREC51FileAsync(object receiveOrder)
    {
      orders.Add(receiveOrder);
      SendReceiveOrderResponse?.Invoke(SiEPortalReceiveOrderMessage.eReceiveOrderMessageLoadCase, clientId);
      return Task.FromResult(0);
    }

    public Task SetShowOrderFlagAsync(bool showOrderEnabled)
    {
      return Task.FromResult(0);
    }

    public Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
    {
      StepMenuAction?.Invoke(new SiCPortalStepMenuItem { DoAction = SiEPortalStepMenuItemAction.Update, Type = itemFunction, IsSelected = true });
      return Task.FromResult(0);
    }

    public Task<bool> RequestToExecuteStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
    {
      return DoStepMenuItemFunctionAsync(itemFunction).ContinueWith(task => true);
    }

    public event Action<SiEPortalDateTimeMessage, SiCPortalDateTimeData> SetDateTime;
    public event Action<SiEPortalOrderMessage, string> SendOrderResponse;
    public event Action<SiEPortalReceiveOrderMessage, string> SendReceiveOrderResponse;
    public event Action<SiEPortalConfigurationMessage, string> SendConfigurationResponse;
    public event Action<SiEPortalChatMessage> SendChatResponse;
    public event Action<SiEPortalCaseInfoMessage, string> SendCaseInfoResponse;
    public event Action<SiEPortalReceiveOrderMessage, string, string, string> SendReceiveOrderMessage;
    public event Action<SiSPortalMessageBoxData, Delegate> ShowMessageBox;
    public event Action<string, object[]> LogEnterCall;
    public event Action<string, object[]> LogLeaveCall;
    public event Action<object, Exception, string, string, int> LogDebug;
    public event Action<object, Exception, string, string, int> LogInfo;
    public event Action<object, Exception, string, string, int> LogWarn;
    public event Action<object, Exception, string, string, int> LogError;
    public event Action<object, Exception, string, string, int> LogFatal;
    public event Action<object, object[], Exception, string, string, int> LogDebugFormat;
    public event Action<object, object[], Exception, string, string, int> LogInfoFormat;
    public event Action<object, object[], Exception, string, string, int> LogWarnFormat;
    public event Action<object, object[], Exception, string, string, int> LogErrorFormat;
    public event Action<object, object[], Exception, string, string, int> LogFatalFormat;
    public event Func<SiEPortalConfigScope, string, int, int> GetConfigInt;
    public event Action<SiEPortalConfigScope, string, int> SetConfigInt;
    public event Func<SiEPortalConfigScope, string, string, string> GetConfigString;
    public event Action<SiEPortalConfigScope, string, string> SetConfigString;
    public event Func<SiEPortalConfigScope, string, bool, bool> GetConfigBool;
    public event Action<SiEPortalConfigScope, string, bool> SetConfigBool;
    public event Action<bool?, double?, string> EditDockIcon;
    public event Action<int> UnreadMessagesReceived;
    public event Action<SiCPortalStepMenuItem> StepMenuAction;
    public event Action<SiCPortalWorkIndicatorMsgData> WorkIndicatorStatusChanged;
    public event Func<object, SiEPortalClientType, SiEPortalClientType, Task> ShowOrder;
    public event Func<object, Task> NewOrderCreated;
    public event Func<SiCPortalUserLoginData, SiEPortalClientType, Task> UserLogin;
    public event Action<string, string> OpenCaseFile;
    public event Action<SiEPortalVisibilityMode, string> Request3DModelVisibility;
    public event Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> RequestPortalVisibility;
    public event Func<bool, bool, SiEPortalClientType, Task<List<SiEPortalRequestToDestroyResponse>>> PortalCloseRequest;
    public event Action<SiEPortalClientType> ClosePortal;
  }
}

namespace Costura
{
  /// <summary>
  /// Stand-in for the assembly loader that Costura weaves into the plug-in. The stand-in embeds no
  /// references, so Attach has nothing to hook up.
  /// </summary>
  public static class AssemblyLoader
  {
    /// <summary>
    /// Attach does nothing in this stub, unlike Costura's, which subscribes to
    /// AppDomain.AssemblyResolve so that references embedded as resources are loaded from the
    /// assembly when the runtime asks for them.
    /// </summary>
    public static void Attach()
    {
    }
  }
}
