/*
 * Routes portal work between a host application and the running portal clients: creating and
 * showing orders, REC51 import, date/time and case-info pushes, step menu functions, and closing
 * clients. The event methods share one pattern. When a host has subscribed, the public event is
 * raised. Otherwise a built-in fallback handles the call: the registry helper, the step menu
 * manager, or only a log warning. Clients are found by type through getRunningPortalClient, and
 * several remote calls run inside the RetryOnSessionExpiredMethod helpers. Closing a client first
 * collects destroy responses, reduces them to the lowest value, may ask the user through a yes/no
 * workstation message, and then hides the client and either removes it or requests its close.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Tasks;
using SiCommonPortalController.SiCPortalLogin;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;
using FenraNo;
using FenraNo.Manager;

namespace SiCommonPortalController
{
    public partial class SiCPortalController : SiIPortalController
    {
        #region Properties

        /// <summary>
        /// Value type that pairs a file path with the raw bytes that belong to it.
        /// </summary>
        public struct PortalClientUpdate
        {
            public string FilePath { get; set; }
            /// <summary>
            /// The array is held by reference, so copies of this struct share one byte array rather
            /// than duplicating its contents.
            /// </summary>
            public byte[] RawData { get; set; }
        }

        #endregion

        #region events
        /// <summary>
        /// delegate when setting a config bool value should be handled by the client
        /// </summary>
        public event Action<SiEPortalConfigScope, string, bool> SetPortalConfigBool;

        /// <summary>
        /// call client delegate if exists or set the value itself
        /// </summary>
        /// <param name="scope"> the scope of the config value</param>
        /// <param name="key"> the key of the config value</param>
        /// <param name="defaultValue"> the value</param>
        public void SetConfigBool(SiEPortalConfigScope scope, string key, bool defaultValue)
        {
            // The enter and leave entries carry the same text, including the key, so the two can
            // be matched in the log.
            SiCPortalLogger.Instance.EnterCall("Start SetConfigBool " + key);

            // A subscribed host takes over persistence entirely. The registry is written only when
            // no handler is attached, so a host that subscribes must store the value itself.
            if (SetPortalConfigBool != null)
            {
                SetPortalConfigBool(scope, key, defaultValue);
            }
            else
            {
                // The portal scope is cast straight to the registry scope enum, so the two enums
                // must have matching underlying values. The value is stored under the fixed
                // section name ConnectPortal, and defaultValue is the value written, not a
                // fallback.
                SiCPortalRegistryHelper.SetConfigBool((SiCPortalRegistryHelper.SiERegistryScope)scope, "ConnectPortal", key, defaultValue);
            }
            SiCPortalLogger.Instance.LeaveCall("Start SetConfigBool " + key);
        }

        /// <summary>
        /// Event send by WorkIndicator Control to Portal
        /// </summary>
        public event Action<SiCPortalWorkIndicatorMsgData> OnWorkIndicatorChanged;

        /// <summary>
        /// Workindicator changed
        /// </summary>
        /// <param name="portalWorkIndicatorMsgData">Change Status</param>
        public void WorkIndicatorStatusChanged(SiCPortalWorkIndicatorMsgData portalWorkIndicatorMsgData)
        {
            // A subscriber receives the status instead of the step menu manager, never as well as
            // it.
            if (OnWorkIndicatorChanged != null)
            {
                OnWorkIndicatorChanged(portalWorkIndicatorMsgData);
            }
            else
            {
                SiCPortalStepMenuManager.OnWorkIndicatorStatusChanged(portalWorkIndicatorMsgData);
            }
        }

        /// <summary>
        /// Event send by Workflow topic menu to Portal
        /// </summary>
        public event Action<SiCPortalStepMenuItem> OnStepMenuAction;

        /// <summary>
        /// StepMenuItem changed
        /// </summary>
        /// <param name="item">Changed Status</param>
        public void StepMenuAction(SiCPortalStepMenuItem item)
        {
            // As with the work indicator, the item goes either to the subscribers or to the step
            // menu manager, never to both.
            if (OnStepMenuAction != null)
            {
                OnStepMenuAction(item);
            }
            else
            {
                SiCPortalStepMenuManager.OnStepMenuAction(item);
            }
        }

        /// <summary>
        /// Portal Client to create a new order
        /// </summary>
        /// <param name="orderToSend">Order</param>
        /// <returns>all went well</returns>
        public async Task<bool> DoClientCreateOrderAsync(SiCPortalOrder orderToSend)
        {
            SiCPortalLogger.Instance.EnterCall("Start to PortalClient: CreateOrder");

            try
            {
                // Creating an order needs a running CAD client. Without one, the method logs the
                // failure, closes the log bracket and returns false.
                SiCPortalClientData portalClientData = getRunningPortalClient(SiEPortalClientType.CLIENT_TYPE_CAD);
                if (portalClientData == null)
                {
                    SiCPortalLogger.Instance.Error("CreateOrder OrderFailed");
                    SiCPortalLogger.Instance.LeaveCall("Start to PortalClient: CreateOrder");
                    return false;
                }
                else
                {
                    // When a viewer client is running and userLoginData is still null, the viewer
                    // is made visible, and that request is awaited before the order starts.
                    // Otherwise StartAsync runs straight away.
                    SiCPortalClientData weergaveClientData = getRunningPortalClient(SiEPortalClientType.CLIENT_TYPE_VIEWER);
                    if (weergaveClientData != null)
                    {
                        if (userLoginData == null)
                        {
                            await OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.PORTAL_SHOWN, SiEPortalClientType.CLIENT_TYPE_VIEWER);
                        }
                    }

                    // userLoginData is read after the visibility await, so the value it holds at
                    // that moment is what the CAD client receives.
                    bool result = await portalClientData.PortalClient.StartAsync(orderToSend, userLoginData, null);
                    // Only on success is the order stored on the client data and the status raised
                    // as CREATED. A false result falls through to return false and changes
                    // neither.
                    if (result)
                    {
                        portalClientData.Order = orderToSend;
                        OnChangeOrderStatus(SiEPortalOrderStatus.PORTAL_ORDER_STATUS_CREATED);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false rather than rethrown, including
                // one from the visibility request or from StartAsync.
                SiCPortalLogger.Instance.Error("CreateOrder OrderFailed");
                SiCPortalLogger.Instance.Error(ex);
                SiCPortalLogger.Instance.LeaveCall("Start to PortalClient: CreateOrder");
            }
            return false;
        }

        /// <summary>
        /// step menu item is triggered, but the portal itself implements it
        /// </summary>
        /// <param name="obj"></param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "FenraNo.Msg.SiCQuestionOkCancel(System.String)")]
        private async Task onOwnStepMenuItemFunctionAsync(object obj)
        {
            // Anything that is neither a step menu item nor a step menu function is ignored.
            var item = obj is SiEPortalStepMenuItemFunction function ? new SiCPortalStepMenuItem { Type = function } : obj as SiCPortalStepMenuItem;
            if (item == null)
            {
                return;
            }

            // Because a bare function was wrapped into an item above, this switch handles both
            // input forms through item.Type alone.
            switch (item.Type)
            {
                case SiEPortalStepMenuItemFunction.PORTAL_MENU_FUNCTION_HELP:
                    SiCPortalHelpLinker.ShowHelpOverview();
                    break;
                case SiEPortalStepMenuItemFunction.PORTAL_MENU_FUNCTION_LOGOUT:
                    // Logout runs only for a logged-in user. Otherwise a translated notice is
                    // shown, with the resource key also serving as its fallback text. The dialog
                    // object is created only for its side effect, which is what the CA1806
                    // suppression on this method covers.
                    if (SiCPortalLoginManager.Instance.LoggedIn)
                        SiCPortalLoginManager.Instance.executeLogout(true);
                    else
                        new FenraNo.Msg.SiCQuestionOkCancel(SiCLanguageManager.TranslateString("Portal_NoUserAlreadyLoggedOff",
                             "Portal_NoUserAlreadyLoggedOff"));
                    break;
                // New-window and tooltip requests are accepted with no action here. Functions not
                // listed in the switch also pass through it with no effect.
                case SiEPortalStepMenuItemFunction.PORTAL_MENU_FUNCTION_NEW_WINDOW:
                    break;
                case SiEPortalStepMenuItemFunction.PORTAL_MENU_FUNCTION_REQUEST_TOOLTIP:
                    break;
                case SiEPortalStepMenuItemFunction.PORTAL_MENU_FUNCTION_LOGIN:
                    // The dialog task is awaited first, so doForceSOAPLogin runs only after the
                    // login dialog has finished.
                    await SiCPortalLoginManager.Instance.showLoginDialog();
                    doForceSOAPLogin();
                    break;
            }
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// Eventhandler to Edit the DockIcon
        /// </summary>
        public event Action<bool?, double?, string> EditDockIcon;

        /// <summary>
        /// Eventhandler to Edit the DockIcon
        /// </summary>
        /// <param name="enabled">indicates if the edit is enabled</param>
        /// <param name="progress">progress indicator</param>
        /// <param name="description">description of the process</param>
        public void OnEditDockIcon(bool? enabled, double? progress, string description)
        {
            // Without a subscriber, the dock icon update is dropped and only a warning is logged.
            // Unlike the config and step menu methods, there is no built-in fallback.
            if (EditDockIcon != null)
            {
                EditDockIcon(enabled, progress, description);
            }
            else
            {
                SiCPortalLogger.Instance.Warn("event EditDockIcon is null");
            }
        }

        /// <summary>
        /// Eventhandler to handle the amount of unread messages
        /// </summary>
        public event Action<int> UnreadMessages;

        /// <summary>
        /// Eventhandler to handle the amount of unread messages
        /// </summary>
        /// <param name="unreadMessagesCount">number of unread messages</param>
        public void OnUnreadMessagesReceived(int unreadMessagesCount)
        {
            // The count reaches only subscribers. With none attached it is lost, and only a
            // warning is logged.
            if (UnreadMessages != null)
            {
                UnreadMessages(unreadMessagesCount);
            }
            else
            {
                SiCPortalLogger.Instance.Warn("event UnreadMessages is null");
            }
        }

        /// <summary>
        /// step menu item is triggered
        /// </summary>
        /// <param name="itemFunction">the function which should be executed</param>
        public async Task DoAllClientsStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            RetryOnSessionExpiredMethod(async () =>
            {
                // Every client in portalClientList, in list order, is asked to execute the same
                // step menu function inside the session-expired retry wrapper.
                foreach (SiCPortalClientData portalClientData in portalClientList)
                {
                    var result = await portalClientData.PortalClient.RequestToExecuteStepMenuItemFunctionAsync(
                        itemFunction);
                }
            });
        }

        /// <summary>
        /// Show a order, whereby the data is available in the portals
        /// </summary>
        /// <param name="order">the order</param>
        /// <param name="callingClientType">the calling clienttype</param>
        /// <param name="clientType">the client type</param>
        /// <returns>tast</returns>
        public async Task OnShowOrderInClientAsync(object order, SiEPortalClientType callingClientType,
            SiEPortalClientType clientType)
        {
            SiCPortalLogger.Instance.EnterCall("Start to PortalClient: ShowOrder");
            await RetryOnSessionExpiredMethodAsync(async () =>
            {
                // The client is looked up by clientType only. callingClientType plays no part in
                // choosing the target.
                var portalClientData = getRunningPortalClient(clientType);
                if (portalClientData == null)
                {
                    // A missing target client is only logged. No exception is raised and nothing
                    // is shown.
                    SiCPortalLogger.Instance.Error("ShowOrder OrderFailed");
                }
                else
                {
                    await portalClientData.PortalClient.RequestToShowOrderAsync(order);
                }

                // The leave entry sits inside the lambda after both branches, so it is written for
                // the missing-client case as well.
                SiCPortalLogger.Instance.LeaveCall("Start to PortalClient: ShowOrder");
            });
        }

        /// <summary>
        /// Start import REC51 File
        /// </summary>
        /// <param name="receiveOrderData">Portal receiveOrder data model</param>
        public async Task DoImportREC51FileAsync(SiCPortalReceiveOrder receiveOrderData)
        {
            await RetryOnSessionExpiredMethodAsync(async () =>
            {
                // A dedicated IMPORT_REC51 client is preferred, with the CAD client as fallback.
                // The import is abandoned with an error log only when neither is running.
                SiCPortalClientData portalClientData = getRunningPortalClient(SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51);
                if (portalClientData == null)
                {
                    portalClientData = getRunningPortalClient(SiEPortalClientType.CLIENT_TYPE_CAD);
                    if (portalClientData == null)
                    {
                        SiCPortalLogger.Instance.Error("DoSendReceiveOrder OrderFailed");
                        return;
                    }
                }
                // A client that is not in the background is started with the import data, and the
                // CAD client is asked to become visible even when the import client was found. A
                // background client receives the data through its import request instead.
                if (!portalClientData.IsInBackground)
                {
                    portalClientData.PortalClient.StartAsync(receiveOrderData, null, null);
                    OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.PORTAL_SHOWN,
                        SiEPortalClientType.CLIENT_TYPE_CAD);
                }
                else
                {
                    await portalClientData.PortalClient.RequestToImportREC51FileAsync(receiveOrderData);
                }
            });
        }

        /// <summary>
        /// Send current DateTime to the clients which are started
        /// </summary>
        /// <param name="dateTimeData">DateTime Object with the DateTime</param>
        public void DoSendDateTime(SiCPortalDateTimeData dateTimeData)
        {
            SiCPortalLogger.Instance.EnterCall("Start to PortalClient DoSendDateTime");
            // Starting the date-time service client is the whole action. When none is running, the
            // warning names this method as its source.
            SiCPortalClientData portalClientData = getRunningPortalClient(SiEPortalClientType.CLIENT_TYPE_DATE_TIME_SERVICE);

            if (portalClientData != null)
            {
                portalClientData.PortalClient.StartAsync(null, null, null);
            }
            else
            {
                SiCPortalLogger.Instance.Warn("no client for dateTimeService initialized", null, "DoSendDateTime");
            }

            SiCPortalLogger.Instance.LeaveCall("Start to PortalClient DoSendDateTime");
        }

        /// <summary>
        /// Send case info to the controller
        /// </summary>
        /// <param name="caseInfoData">SiCPortalCaseInfoData Object</param>
        public void SendCaseInfo(SiCPortalCaseInfoData caseInfoData)
        {
            SiCPortalLogger.Instance.EnterCall("Start to PortalClient DoSendCaseInfo");
            // Only the order number is kept from the case info. A null caseInfoData throws here,
            // after the enter entry has been logged.
            OrderNumber = caseInfoData.Ordernumber;
            SiCPortalLogger.Instance.LeaveCall("Leave to PortalClient DoSendCaseInfo");
        }
        #endregion

        #region Controller Methods

        /// <summary>
        /// delete all clients
        /// </summary>
        /// <param name="data">the configuration for the client which called the function</param>
        /// <returns>succeed</returns>
        public async Task<bool> DeleteAllClientsAsync(SiCPortalControlData data)
        {
            SiCPortalLogger.Instance.Debug("DeleteAllClients()");

            // The query is deferred. ToList below snapshots it before any deletion, because
            // closing a launch pad client removes its entry from portalClientList while the loop
            // is running.
            var portalClientDatas = from portalClientData in portalClientList
                                    select portalClientData;

            // An empty client list counts as success, so nothing is asked and true is returned.
            if (!portalClientDatas.Any())
            {
                return true;
            }

            var portalClientDataList = portalClientDatas.ToList();
            foreach (SiCPortalClientData clientData in portalClientDataList)
            {
                // Clients are handled one at a time in list order, and the first false stops the
                // loop. For example, with three clients where the second returns false, the third
                // is never asked and the method returns false.
                bool result = await DeleteClientAsync(new SiCPortalControlData
                                                          {
                                                              Type = clientData.ClientType,
                                                              PortalClientId = clientData.PortalClientId,
                                                              ProgramId = clientData.ProgramId
                                                          });
                if (!result)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns wether an client can be deleted or not
        /// </summary>
        /// <param name="data">the configuration for the client which called the function</param>
        /// <returns>deletable</returns>
        public async Task<bool> CanClientBeDeletedAsync(SiCPortalControlData data)
        {
            // Starts at DESTROY_OK and is lowered to any smaller response, so the method ends with
            // the numerically lowest value among all replies.
            SiEPortalRequestToDestroyResponse currentPortalRequestToDestroyResponse =
                SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_OK;

            bool result = await RetryOnSessionExpiredMethodAsync<bool>(
                async () =>
                    {
                        // Passes closeForced true and disconnectFromServer false.
                        // DeleteClientAsync passes false for both.
                        List<SiEPortalRequestToDestroyResponse> responseList =
                            await OnPortalCloseRequestAsync(true, false, data.Type);

                        // A null response list is treated as empty, which leaves the result at
                        // DESTROY_OK.
                        foreach (SiEPortalRequestToDestroyResponse response in responseList ?? new List<SiEPortalRequestToDestroyResponse>())
                        {
                            // Example: if the replies are OK and WARN_CART_ACTIVE, and
                            // WARN_CART_ACTIVE is declared with a lower value than OK, the result
                            // becomes WARN_CART_ACTIVE. A reply declared above OK never changes
                            // it.
                            if (response < currentPortalRequestToDestroyResponse)
                            {
                                currentPortalRequestToDestroyResponse = response;
                            }
                        }

                        return true; //couldn't return bool becasue than the OnSessionExpired method would cause
                                     //the software to shut itself down
                    });

            // The log shows the client type together with the reduced response that decides the
            // answer.
            SiCPortalLogger.Instance.Debug(string.Format("CanClientBeDeletedAsync({0}) returned: {1}", data.Type.ToString(), currentPortalRequestToDestroyResponse.ToString()));

            // The answer comes from the reduced response alone. It is true only when no reply
            // ranked below DESTROY_OK.
            return currentPortalRequestToDestroyResponse == SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_OK;
        }

        /// <summary>
        /// delete an client
        /// </summary>
        /// <param name="data">the configuration for the client which called the function</param>
        /// <returns>succeed</returns>
        public async Task<bool> DeleteClientAsync(SiCPortalControlData data)
        {
            // Uses the same lowest-value reduction as CanClientBeDeletedAsync, but over replies to
            // a non-forced close request.
            SiEPortalRequestToDestroyResponse currentPortalRequestToDestroyResponse =
                SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_OK;

            bool result = await RetryOnSessionExpiredMethodAsync<bool>(
                async () =>
                {
                    List<SiEPortalRequestToDestroyResponse> responseList =
                        await OnPortalCloseRequestAsync(false, false, data.Type);

                    foreach (SiEPortalRequestToDestroyResponse response in responseList ?? new List<SiEPortalRequestToDestroyResponse>())
                    {
                        if (response < currentPortalRequestToDestroyResponse)
                        {
                            currentPortalRequestToDestroyResponse = response;
                        }
                    }

                    // Non-OK responses get handling specific to the client type. Client types
                    // without a case here, and non-OK responses not matched below, fall through to
                    // the close at the end.
                    if (currentPortalRequestToDestroyResponse != SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_OK)
                    {
                        switch (data.Type)
                        {
                            // Viewer and STL51 behave alike. An active download returns the user's
                            // yes/no answer as the result, and an interrupted download closes that
                            // client type and succeeds.
                            case SiEPortalClientType.CLIENT_TYPE_VIEWER:
                                if (
                                    currentPortalRequestToDestroyResponse ==
                                    SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_ACTIVE)
                                {
                                    return askUserToClose(SiEPortalRequestToDestroyResponse.
                                                              PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_ACTIVE);
                                }

                                if (
                                    currentPortalRequestToDestroyResponse ==
                                    SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_INTERRUPT)
                                {
                                    OnClosePortal(SiEPortalClientType.CLIENT_TYPE_VIEWER);
                                    return true;
                                }

                                break;
                            case SiEPortalClientType.CLIENT_TYPE_STL51:
                                if (
                                    currentPortalRequestToDestroyResponse ==
                                    SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_ACTIVE)
                                {
                                    return askUserToClose(SiEPortalRequestToDestroyResponse.
                                                              PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_ACTIVE);
                                }

                                if (
                                    currentPortalRequestToDestroyResponse ==
                                    SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_INTERRUPT)
                                {
                                    OnClosePortal(SiEPortalClientType.CLIENT_TYPE_STL51);
                                    return true;
                                }

                                break;
                            // For the CAD client, an active or a modified cart each show the cart
                            // message, and the user's answer becomes the result.
                            case SiEPortalClientType.CLIENT_TYPE_CAD:
                                if (
                                    currentPortalRequestToDestroyResponse ==
                                    SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_CART_ACTIVE)
                                {
                                    return askUserToClose(SiEPortalRequestToDestroyResponse.
                                                              PORTAL_REQUEST_DESTROY_WARN_CART_ACTIVE);
                                }
                                else if (
                                currentPortalRequestToDestroyResponse ==
                                SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_CART_WAS_MODIFIED)
                                {
                                    return askUserToClose(SiEPortalRequestToDestroyResponse.
                                                              PORTAL_REQUEST_DESTROY_WARN_CART_WAS_MODIFIED);
                                }


                                break;
                        }
                    }
                    // Reached for DESTROY_OK and for every response not handled above: the client
                    // of data.Type is hidden and closed or removed.
                    OnClosePortal(data.Type);

                    return true;
                });

            // The value is whatever the retry wrapper returns for the lambda, which is true or the
            // user's answer on the paths above.
            return result;
        }

        /// <summary>
        /// display a popup to ask the user if he can close the portal
        /// </summary>
        /// <param name="response">the response code</param>
        /// <returns>user wants to close the portal</returns>
        private bool askUserToClose(SiEPortalRequestToDestroyResponse response)
        {
            // A response not listed below leaves the message empty, and the yes/no box is still
            // shown.
            var message = "";

            switch (response)
            {
                // Active and interrupted downloads share one text, as do the two upload cases, and
                // both cart cases share the cart text.
                case SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_ACTIVE:
                    message = SiCLanguageManager.TranslateString("IDS_Portal_CancelDownloadMessage", "");
                    break;
                case SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_UPLOAD_ACTIVE:
                    message = SiCLanguageManager.TranslateString("IDS_Portal_CancelUploadMessage", "");
                    break;
                case SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_INTERRUPT:
                    message = SiCLanguageManager.TranslateString("IDS_Portal_CancelDownloadMessage", "");
                    break;
                case SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_UPLOAD_INTERRUPT:
                    message = SiCLanguageManager.TranslateString("IDS_Portal_CancelUploadMessage", "");
                    break;
                case SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_CART_ACTIVE:
                case SiEPortalRequestToDestroyResponse.PORTAL_REQUEST_DESTROY_WARN_CART_WAS_MODIFIED:
                    message = SiCLanguageManager.TranslateString("IDS_Portal_CancelCart", "");
                    break;
                default:
                    break;
            }

            //ask user
            var siSPortalMessageBoxData =
                new SiSPortalMessageBoxData
                {
                    eType =
                        SiSPortalMessageBoxData.EPortalMessageBoxType.PM_BOX_YESNO,
                    sText = message
                };
            // Defaults to NO, so if the callback never runs, the answer counts as a refusal to
            // close.
            var messageResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.PM_NO;

            // messageResult is read right after OnWorkstationMessage returns, so a YES counts only
            // if the callback has run by that point.
            OnWorkstationMessage(siSPortalMessageBoxData, new Action<SiSPortalMessageBoxData>(x => { messageResult = x.eResult; }));

            return messageResult ==
                   SiSPortalMessageBoxData.EPortalMessageBoxResult.PM_YES;
        }

        #endregion

        #region Portal Methods

        #region Portal To GUI communication

        /// <summary>
        /// delegate when the gui control should be returned
        /// </summary>
        public event Func<SiEPortalClientType, object> GetGuiControl;

        /// <summary>
        /// call client delegate if exists
        /// </summary>
        /// <param name="type">the type of the client which wants to get the corresponding control</param>
        /// <returns>control</returns>
        private object doGetGuiControl(SiEPortalClientType type)
        {
            // Returns null when no host has subscribed. With several subscribers, the multicast
            // Func returns the last handler's value.
            return GetGuiControl != null ? GetGuiControl(type) : null;
        }

        /// <summary>
        /// Show and close a client with an confirmation dialog
        /// </summary>
        /// <param name="closeForced">close the client forced</param>
        /// <param name="disconnectFromServer">disconnect from server as well</param>
        /// <param name="clientType">the client type which wants to close</param>
        /// <returns>every client agreed to close or not</returns>
        public async Task<List<SiEPortalRequestToDestroyResponse>> OnPortalCloseRequestAsync(bool closeForced, bool disconnectFromServer, SiEPortalClientType clientType)
        {
            // A plain pass-through. Callers reduce the returned list of responses themselves.
            return await RequestToDestroyOtherClientsAsync(closeForced, disconnectFromServer, clientType);
        }

        /// <summary>
        /// Close the portal and inform Workbench/further Clients
        /// </summary>
        /// <param name="clientType">client type of the client that should be closed</param>
        public void OnClosePortal(SiEPortalClientType clientType)
        {
            SiCPortalClientData portalClientData = getRunningPortalClient(clientType);
            if (portalClientData != null)
            {
                // The background flag is cleared before hiding. While getRunningPortalClient still
                // finds this entry, DoImportREC51FileAsync takes its StartAsync path for it.
                portalClientData.IsInBackground = false;
                OnVisibilityChange(SiEPortalVisibilityMode.PORTAL_HIDDEN, clientType);

                // Closing the CAD client turns an available 3D model into not available. Any other
                // model status is left as it is.
                if (clientType == SiEPortalClientType.CLIENT_TYPE_CAD)
                {
                    if (modelStatus == SiEPortal3DModelStatus.PORTAL_3DMODEL_AVAILABLE)
                    {
                        modelStatus = SiEPortal3DModelStatus.PORTAL_3DMODEL_NOT_AVAILABLE;
                    }
                }

                // The launch pad is only detached and removed from the controller's list. Every
                // other type is closed through DoRequestClosePortal using its client id.
                if (clientType == SiEPortalClientType.CLIENT_TYPE_LAUNCH_PAD)
                {
                    // LaunchPad shouldn't be closed !
                    RemovePortalClient(clientType);
                }
                else
                {
                    DoRequestClosePortal(portalClientData.PortalClientId);
                }

            }
            else
            {
                // Closing a type with no running client is not an error. It only writes a warning.
                SiCPortalLogger.Instance.Warn("trying to delete non existing PortalClient of Type: " + clientType);
            }
        }

        public void RemovePortalClient(SiEPortalClientType clientType)
        {
            // Cleanup runs last, after the entry has left portalClientList, so lookups made during
            // cleanup no longer find this client.
            SiCPortalClientData portalClientData = getRunningPortalClient(clientType);
            if (portalClientData != null)
            {
                //remove all eventhandler before deleting the client
                RemoveEventHandlers(portalClientData.PortalClient);
                // remove from portal clients
                portalClientList.Remove(portalClientData);

                // CleanUp is skipped when no client object is attached to the entry.
                if (portalClientData.PortalClient != null)
                    portalClientData.PortalClient.CleanUp();
            }
            else
            {
                SiCPortalLogger.Instance.Warn("trying to delete non existing PortalClient of Type: " + clientType);
            }
        }

        /// <summary>
        /// the delegate to override if the client implementation is a service
        /// </summary>
        public event Action StartClientInstance;

        /// <summary>
        /// calls the client delegate
        /// </summary>
        private void doStartClientInstance()
        {
            // With no subscriber, nothing is started and the call has no effect.
            if (StartClientInstance != null)
            {
                StartClientInstance();
            }
        }

        /// <summary>
        /// convert the client mode to the portal client type
        /// </summary>
        /// <param name="clientMode">the client mode which should be converted</param>
        /// <returns>portal client type</returns>
        public SiEPortalClientType ConvertClientModeToType(SiCPortalControlData.SiEPortalClientModus clientMode)
        {
            SiEPortalClientType result;
            // Each supported mode maps to the client type of the same meaning. For example,
            // CLIENT_TYPE_LAUNCHPAD becomes CLIENT_TYPE_LAUNCH_PAD.
            switch (clientMode)
            {
                case SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_LAUNCHPAD:
                    result = SiEPortalClientType.CLIENT_TYPE_LAUNCH_PAD;
                    break;
                case SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_STL51:
                    result = SiEPortalClientType.CLIENT_TYPE_STL51;
                    break;
                case SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_VIEWER:
                    result = SiEPortalClientType.CLIENT_TYPE_VIEWER;
                    break;
                case SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD:
                    result = SiEPortalClientType.CLIENT_TYPE_CAD;
                    break;
                case SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_DATE_TIME_SERVICE:
                    result = SiEPortalClientType.CLIENT_TYPE_DATE_TIME_SERVICE;
                    break;
                case SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51:
                    result = SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51;
                    break;
                default:
                    // Any other mode is logged and then rejected with ArgumentOutOfRangeException,
                    // so callers must pass one of the six listed modes.
                    SiCPortalLogger.Instance.Error(string.Format("Client Mode \"{0}\"not supported", clientMode.ToString()));
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        #endregion
        #endregion
    }
}
