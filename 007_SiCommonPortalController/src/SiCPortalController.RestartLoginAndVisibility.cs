/*
 * Restarts a portal client, pushes new orders, login data and status changes to the running
 * clients, starts the configuration and chat clients, and routes visibility changes through a
 * registered handler. The methods share state held on the controller: the client list, the stored
 * login data, the pending client order, the show-order flag and the model status. Most methods
 * first look up the running client for a type with getRunningPortalClient and do nothing further,
 * apart from logging or returning an error value, when none is found. Hiding a non-chat client
 * through OnRequestPortalVisibilityAsync also requests that client's close.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;
using FenraNo;

namespace SiCommonPortalController
{
    /// <summary>
    /// Common class for all Portals. Communicates with the inheritated portal clients to send and receive order information
    /// Is in charge of switching the visibility of each Portal Client.
    /// </summary>
    public partial class SiCPortalController : SiIPortalController
    {
        /// <inheritdoc />
        public async Task DoRestartPortalAsync(SiEPortalClientType clientType)
        {
            // A restart only acts on a client that is already running for this type; otherwise it
            // logs a warning and builds nothing.
            SiCPortalClientData clientData = this.getRunningPortalClient(clientType);
            
            if (clientData != null)
            {
                // The GUI control is read before hiding, because hiding a non-chat client also
                // requests its close. It is then handed to Initialize together with the saved
                // control and environment data.
                object oldGuiControl = clientData.GuiControl;
                await this.OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.eHidden, clientData.ClientType);

                // Handlers are removed and the client reference is cleared before the entry leaves
                // the list and Initialize builds a replacement.
                this.RemoveEventHandlers(clientData.PortalClient);
                clientData.PortalClient = null;
                this.RemovePortalClient(clientData.ClientType);

                Initialize(clientData.ControlData, clientData.EnvironmentData, oldGuiControl);

                // The order client is restarted with its saved order. The other types start again
                // from a fresh default entry or order. Any other type, such as eLogin, throws only
                // after the old client has already been removed and Initialize has run.
                switch (clientType)
                {
                    //Start the Portal Client of the UI escape context
                    case SiEPortalClientType.eOrder:
                        await DoClientCreateOrderAsync(clientData.Order);
                        break;
                    case SiEPortalClientType.eConfiguration:
                        await SendConfigurationEntryPointAsync(new SiEPortalConfigurationEntry());
                        break;
                    case SiEPortalClientType.eReceiveOrder:
                        await DoSendReceiveOrderAsync(new SiCPortalReceiveOrder());
                        break;
                    case SiEPortalClientType.eChat:
                        await SendChatEntryPointAsync(new SiEPortalChatEntry());
                        break;
                    default:
                       throw new ArgumentOutOfRangeException("clientType");
                }

                // The rebuilt client ends in background mode. A mode other than eHidden never
                // triggers a close request.
                await OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.eBackground, clientData.ClientType);
                SiCPortalLogger.Instance.LeaveCall("Start RestartPortal");
            }
            else
            {
                SiCPortalLogger.Instance.Warn("DoRestartPortal: Client not found");
            }
            
            SiCPortalLogger.Instance.EnterCall("Start RestartPortal");
        }
        
        /// <summary>
        /// The order is sent to each client in the list in turn, and each call is awaited. Entries
        /// whose client reference is null are skipped.
        /// </summary>
        public async Task NewOrderCreated(object order)
        {
            SiCPortalLogger.Instance.EnterCall("NewOrderCreated");
            foreach (SiCPortalClientData clientData in this.portalClientList)
            {
                if (clientData.PortalClient != null)
                {
                    await clientData.PortalClient.AddNewOrderAsync(order);
                }
            }
            SiCPortalLogger.Instance.LeaveCall("NewOrderCreated");
        }

        /// <inheritdoc />
        public async Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            // The flag is stored even when no chat client is running. Only a running chat client
            // is told about it now.
            this.showOrderEnabled = showOrderEnabled;

            SiCPortalClientData clientData = this.getRunningPortalClient(SiEPortalClientType.eChat);
            if (clientData != null)
                await clientData.PortalClient.SetShowOrderFlagAsync(this.showOrderEnabled);
        }


        /// <inheritdoc />
        public async Task<SiEPortalConfigurationMessage> SendConfigurationEntryPointAsync(SiEPortalConfigurationEntry entryPoint)
        {
            SiCPortalLogger.Instance.EnterCall("Start to PortalClient: SendConfigurationEntryPoint");
            // The result stays eError unless StartAsync returns true. A false result, a thrown
            // exception or a missing client all return eError.
            SiEPortalConfigurationMessage lReturnValue = SiEPortalConfigurationMessage.eError;

            SiCPortalClientData clientData = this.getRunningPortalClient(SiEPortalClientType.eConfiguration);

            if (clientData != null)
            {
                try
                {
                    // When a chat client runs and no user is logged in, chat is hidden. Because
                    // chat is exempt from the close request, it is hidden but not closed.
                    if (this.getRunningPortalClient(SiEPortalClientType.eChat) != null && this.userLoginData == null)
                    {
                        await this.OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.eHidden, SiEPortalClientType.eChat);
                    }
                    bool lSuccessful = await clientData.PortalClient.StartAsync(this.currentClientOrder, this.userLoginData, entryPoint);
                        
                    if (lSuccessful)
                    {
                        // The "as" cast stores null when the pending order is not a
                        // SiCPortalOrder.
                        clientData.Order = this.currentClientOrder as SiCPortalOrder;
                        lReturnValue = SiEPortalConfigurationMessage.eGuiClosed;
                    }
                }
                catch
                {
                    // Any exception is swallowed: the configuration client's close is requested
                    // and eError is returned.
                    this.DoRequestClosePortal(clientData.PortalClientId);
                }
            }
            else
            {
                SiCPortalLogger.Instance.Error("no client initialized");
                lReturnValue = SiEPortalConfigurationMessage.eError;
            }            

            // The pending order is cleared on every path, so each configuration start uses it at
            // most once.
            this.currentClientOrder = null;

            return lReturnValue;
        }
        
        /// <inheritdoc />
        public async Task<SiEPortalChatMessage> SendChatEntryPointAsync(SiEPortalChatEntry entryPoint)
        {
            SiCPortalLogger.Instance.EnterCall("Start to PortalChat: SendChatEntryPoint");
            
            SiCPortalClientData clientData = this.getRunningPortalClient(SiEPortalClientType.eChat);
            

            if (clientData != null)
            {
                try
                {
                    // The stored order status and model status are pushed before StartAsync, so
                    // the chat client starts with the current state.
                    clientData.PortalClient.OrderStatusChanged(orderStatus);
                    await clientData.PortalClient.Preview3DModelStatusChangedAsync(modelStatus);
                    bool lSuccessful =
                        await clientData.PortalClient.StartAsync(null, this.userLoginData, entryPoint);
                    return lSuccessful ? SiEPortalChatMessage.eChatClosed : SiEPortalChatMessage.eError;
                }
                catch
                {
                    if (clientData != null)
                    {
                        this.DoRequestClosePortal(clientData.PortalClientId);
                    }

                    return SiEPortalChatMessage.eError;
                }
            }
            SiCPortalLogger.Instance.Error("No client initialized");

            return SiEPortalChatMessage.eError;
        }

        /// <inheritdoc />
        public async Task DoUserLoginAsync(SiCPortalUserLoginData loginData, SiEPortalClientType clientType)
        {
            // Login is only passed on when the data is non-null and not Equal to the stored data.
            // Sending the same data twice does nothing the second time.
            if (loginData != null && (this.userLoginData == null || !this.userLoginData.Equals(loginData)))
            {
                this.userLoginData = loginData;
                foreach (SiCPortalClientData clientData in this.portalClientList)
                {
                    // The client type that requested the login and the login client itself are
                    // skipped.
                    if(clientData.PortalClient != null && clientData.ClientType != clientType && clientData.ClientType != SiEPortalClientType.eLogin)
                    {
                        // do not login if already logged in
                        bool isLoggedIn = clientData.PortalClient.IsClientLoggedIn();
                        // Clients already logged in are skipped, except chat, which is always sent
                        // the login again.
                        if (isLoggedIn && clientData.ClientType != SiEPortalClientType.eChat)
                            continue;
                        
                        await clientData.PortalClient.DoUserLoginAsync(loginData);
                    }
                }
            }
        }

        /// <summary>
        /// Informs the portal clients about the changed preview 3D model status.
        /// </summary>
        /// <param name="status">The changed status of the preview 3D model</param>
        public async Task Preview3DModelStatusChanged(SiEPortal3DModelStatus status)
        {
           // The status is stored so that a later chat start can pass it on. Only the chat and
           // receive-order clients are notified now.
           this.modelStatus = status;

           SiCPortalClientData clientData = this.getRunningPortalClient(SiEPortalClientType.eChat);

           if (clientData != null)
                await clientData.PortalClient.Preview3DModelStatusChangedAsync(this.modelStatus);

           clientData = this.getRunningPortalClient(SiEPortalClientType.eReceiveOrder);

            if (clientData != null)
                await clientData.PortalClient.Preview3DModelStatusChangedAsync(this.modelStatus);
        }

        /// <inheritdoc />
        public async Task OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode mode, SiEPortalClientType clientType)
        {
            // Nothing happens when no handler is registered or the client is not running. In that
            // case no close is requested either.
            if (this.requestPortalVisibilityHandlerAsync != null)
            {
                SiCPortalClientData clientData = this.getRunningPortalClient(clientType);
                
                if (clientData != null)
                {
                    clientData.IsInBackground = true;
                    await this.requestPortalVisibilityHandlerAsync(mode, clientType);

                    // After the handler runs, hiding closes any client except chat. For example,
                    // eHidden for eConfiguration requests a close, while eHidden for eChat only
                    // hides.
                    if (mode == SiEPortalVisibilityMode.eHidden && clientType != SiEPortalClientType.eChat)
                    {
                        this.DoRequestClosePortal(clientData.PortalClientId);
                    }
                }
            }
        }
    }
}
