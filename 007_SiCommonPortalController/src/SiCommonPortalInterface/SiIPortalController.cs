using System;
using System.Threading.Tasks;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;

namespace SiCommonPortalInterface
{
  /// <summary>
  /// The portal controller as the host application uses it: the calls it makes and the events it
  /// handles. The controller passes the calls on to the portal clients and raises the events for
  /// their callbacks.
  /// </summary>
  public interface SiIPortalController
  {
    SiEPortalControlMessage Initialize(SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData, object guiContainer);
    SiEPortalClientType ConvertClientModeToType(SiCPortalControlData.SiEPortalClientModus clientMode);
    void PassVisibilityToClient(SiEPortalVisibilityMode mode, SiEPortalClientType clientToInform);
    void PassEnvironmentDataToClient(SiCPortalEnvironmentData environmentData);
    void RegisterRequestPortalVisibilityHandler(Func<SiEPortalVisibilityMode, SiEPortalClientType, Task> handler);
    Task OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode mode, SiEPortalClientType clientType);
    void CaseStatusChanged(SiEPortalCaseStatus status);
    Task Preview3DModelStatusChanged(SiEPortal3DModelStatus status);
    void OnOpenCaseFile(string fileName, string orderNumber);
    void OnRequest3DModelVisibility(SiEPortalVisibilityMode visibility, string fileNameRestoration);

    Task<bool> DoClientCreateOrderAsync(SiCPortalOrder orderToSend);
    Task DoSendReceiveOrderAsync(SiCPortalReceiveOrder receiveOrderData);
    Task DoImportREC51FileAsync(SiCPortalReceiveOrder receiveOrderData);
    Task OnShowOrderAsync(object order, SiEPortalClientType callingClientType, SiEPortalClientType clientType);
    Task NewOrderCreated(object order);
    Task SetShowOrderFlagAsync(bool showOrderEnabled);
    Task<SiEPortalConfigurationMessage> SendConfigurationEntryPointAsync(SiEPortalConfigurationEntry entryPoint);
    Task<SiEPortalChatMessage> SendChatEntryPointAsync(SiEPortalChatEntry entryPoint);
    Task DoUserLoginAsync(SiCPortalUserLoginData loginData, SiEPortalClientType clientType);
    Task DoClientStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction);
    void StepMenuAction(SiCPortalStepMenuItem item);
    void WorkIndicatorStatusChanged(SiCPortalWorkIndicatorMsgData portalWorkIndicatorMsgData);
    void DoSendDateTime(SiCPortalDateTimeData dateTimeData);
    void SendCaseInfo(SiCPortalCaseInfoData caseInfoData);
    string OrderNumber { get; set; }

    Task DoRestartPortalAsync(SiEPortalClientType clientType);
    Task<bool> CanCloseClientAsync(SiCPortalControlData data);
    Task<bool> CanClientBeDeletedAsync(SiCPortalControlData data);
    Task<bool> DeleteClientAsync(SiCPortalControlData data);
    Task<bool> DeleteClientByModeAsync(SiCPortalControlData data);
    Task<bool> DeleteAllClientsAsync(SiCPortalControlData data);
    void OnClosePortal(SiEPortalClientType clientType);
    void RemovePortalClient(SiEPortalClientType clientType);

    event Action<SiEPortalOrderMessage, string> OnSendOrderResponse;
    event Action<SiEPortalReceiveOrderMessage, string> OnSendReceiveOrderResponse;
    event Action<SiEPortalConfigurationMessage, string> OnSendConfigurationResponse;
    event Action<SiEPortalChatMessage> OnSendChatResponse;
    event Action<SiEPortalCaseInfoMessage, string> OnSendCaseInfoResponse;
    event Action<SiEPortalDateTimeMessage, SiCPortalDateTimeData> OnSendDateTimeResponse;
    event Action<SiEPortalReceiveOrderMessage, string, string, string> OnSendReceiveOrderMessageResponse;
    event Action<SiSPortalMessageBoxData, Delegate> OnShowMessageBox;
    event Func<SiEPortalConfigScope, string, int, int> GetPortalConfigInt;
    event Action<SiEPortalConfigScope, string, int> SetPortalConfigInt;
    event Func<SiEPortalConfigScope, string, string, string> GetPortalConfigString;
    event Action<SiEPortalConfigScope, string, string> SetPortalConfigString;
    event Func<SiEPortalConfigScope, string, bool, bool> GetPortalConfigBool;
    event Action<SiEPortalConfigScope, string, bool> SetPortalConfigBool;
    event Action<SiCPortalWorkIndicatorMsgData> OnWorkIndicatorChanged;
    event Action<SiCPortalStepMenuItem> OnStepMenuAction;
    event Action<SiCPortalStepMenuItem> OnAddStepMenuItem;
    event Action<bool?, double?, string> EditDockIcon;
    event Action<int> UnreadMessages;
    event Func<SiEPortalClientType, object> GetGuiControl;
    event Action StartClientInstance;
    event Action<string> OnRequestClosePortal;
  }
}
