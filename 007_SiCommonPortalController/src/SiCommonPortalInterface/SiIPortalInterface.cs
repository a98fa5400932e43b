/*
 * Describes the contract of a portal plug-in. The controller calls the methods to initialize,
 * start, log in and out, show orders, run step menu functions and close the client. The events run
 * the other way: they are callbacks that the controller attaches through AddEventHandlers and
 * detaches through RemoveEventHandlers. The Func-typed events hand a value back to the client, and
 * the Task-typed ones let the client await the controller's handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SiCommonPortalInterface
{
  /// <summary>
  /// A portal client, as the plug-in implements it. The controller calls the methods; the events are
  /// the client's callbacks, which the controller relays to the host.
  /// </summary>
  public interface SiIPortalInterface
  {
    /// <summary>
    /// Receives the control data with the client's mode, download folder and id, along with an
    /// instance Guid and the host's GUI container.
    /// </summary>
    void Initialize(SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData, Guid instanceId, object guiContainer);
    Task<bool> StartAsync(object order, SiCPortalUserLoginData userLoginData, object entryData);
    /// <summary>
    /// The answer is PORTAL_REQUEST_DESTROY_OK or one of the warning values below it.
    /// </summary>
    Task<SiEPortalRequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer);
    void CleanUp();
    object GetGuiControl();
    void SetVisibilityMode(SiEPortalVisibilityMode mode);
    Task SetEnvironmentDataAsync(SiCPortalEnvironmentData environmentData);
    void CaseStatusChanged(SiEPortalCaseStatus status);
    void OrderStatusChanged(SiEPortalOrderStatus status);
    Task Preview3DModelStatusChangedAsync(SiEPortal3DModelStatus status);
    /// <summary>
    /// A synchronous check; onLogoutExecuted uses it to pick the clients it logs out.
    /// </summary>
    bool IsClientLoggedIn();
    /// <summary>
    /// Called by doForceSOAPLogin for each client, both when a login is renewed and when a failed
    /// call is retried.
    /// </summary>
    Task DoUserLoginAsync(SiCPortalUserLoginData userLoginData);
    Task DoUserLogoutAsync();
    Task AddNewOrderAsync(object order);
    Task OpenOrderAsync(object order);
    Task RequestToShowOrderAsync(object order);
    Task RequestToImportREC51FileAsync(object receiveOrder);
    Task SetShowOrderFlagAsync(bool showOrderEnabled);
    Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction);
    /// <summary>
    /// Unlike DoStepMenuItemFunctionAsync, this asks whether the function may run and returns the
    /// answer.
    /// </summary>
    Task<bool> RequestToExecuteStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction);

    event Action<SiEPortalDateTimeMessage, SiCPortalDateTimeData> SetDateTime;
    event Action<SiEPortalOrderMessage, string> SendOrderResponse;
    event Action<SiEPortalReceiveOrderMessage, string> SendReceiveOrderResponse;
    event Action<SiEPortalConfigurationMessage, string> SendConfigurationResponse;
    event Action<SiEPortalChatMessage> SendChatResponse;
    event Action<SiEPortalCaseInfoMessage, string> SendCaseInfoResponse;
    event Action<SiEPortalReceiveOrderMessage, string, string, string> SendReceiveOrderMessage;
    /// <summary>
    /// The handler writes the user's answer into eResult of the data object.
    /// </summary>
    event Action<SiSPortalMessageBoxData, Delegate> ShowMessageBox;

    event Action<string, object[]> LogEnterCall;
    event Action<string, object[]> LogLeaveCall;
    event Action<object, Exception, string, string, int> LogDebug;
    event Action<object, Exception, string, string, int> LogInfo;
    event Action<object, Exception, string, string, int> LogWarn;
    event Action<object, Exception, string, string, int> LogError;
    event Action<object, Exception, string, string, int> LogFatal;
    event Action<object, object[], Exception, string, string, int> LogDebugFormat;
    event Action<object, object[], Exception, string, string, int> LogInfoFormat;
    event Action<object, object[], Exception, string, string, int> LogWarnFormat;
    event Action<object, object[], Exception, string, string, int> LogErrorFormat;
    event Action<object, object[], Exception, string, string, int> LogFatalFormat;

    /// <summary>
    /// Each getter takes the scope, a string and a value of the result's type, and returns the
    /// value the controller's handler gives back.
    /// </summary>
    event Func<SiEPortalConfigScope, string, int, int> GetConfigInt;
    event Action<SiEPortalConfigScope, string, int> SetConfigInt;
    event Func<SiEPortalConfigScope, string, string, string> GetConfigString;
    event Action<SiEPortalConfigScope, string, string> SetConfigString;
    event Func<SiEPortalConfigScope, string, bool, bool> GetConfigBool;
    event Action<SiEPortalConfigScope, string, bool> SetConfigBool;

    /// <summary>
    /// The nullable parameters let a client pass only some of the values.
    /// </summary>
    event Action<bool?, double?, string> EditDockIcon;
    event Action<int> UnreadMessagesReceived;
    event Action<SiCPortalStepMenuItem> StepMenuAction;
    event Action<SiCPortalWorkIndicatorMsgData> WorkIndicatorStatusChanged;

    event Func<object, SiEPortalClientType, SiEPortalClientType, Task> ShowOrder;
    event Func<object, Task> NewOrderCreated;
    event Func<SiCPortalUserLoginData, SiEPortalClientType, Task> UserLogin;
    event Action<string, string> OpenCaseFile;
    event Action<SiEPortalVisibilityMode, string> Request3DModelVisibility;
    event Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> RequestPortalVisibility;
    /// <summary>
    /// The two flags have the same types as RequestToDestroyAsync's; the handler returns a list of
    /// SiEPortalRequestToDestroyResponse answers.
    /// </summary>
    event Func<bool, bool, SiEPortalClientType, Task<List<SiEPortalRequestToDestroyResponse>>> PortalCloseRequest;
    /// <summary>
    /// Names the client by its type, where OnRequestClosePortal on the controller uses a client id.
    /// </summary>
    event Action<SiEPortalClientType> ClosePortal;
  }
}
