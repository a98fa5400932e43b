using System;
using System.Windows;
using System.Windows.Threading;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;
using SiCommonPortalInterface.PortalOpenOrder;
using SiCommonPortalInterface.PortalCheckIn;
using SiCommonPortalInterface.Portal3DModel;
using System.Threading.Tasks;

namespace SiCommonPortalController
{
	public partial class SiCPortalController : SiIPortalController
	{

		/// <summary>
		/// does the PortalClient instance actually, the portalController is responsible for creating and
		/// destroying the client instances.
		/// </summary>
		/// <param name="orderToSend"></param>
		/// <returns></returns>
		private async Task<bool> doClientCreateOrderInClient1Async(SiCommonPortalInterface.PortalOrder.SiCPortalOrder orderToSend)
		{
			bool success = false;
			SiCPortalLogger.Instance.EnterCall("Start to PortalClient DoClientCreateOrder");
			try
			{
				SiCPortalClientData portalmanagerData;

				// Only PORTAL_CLIENT1 can create orders; with none running the method returns
				// false without throwing.
				portalmanagerData = this.getRunningPortalClient(SiEPortalClientType.PORTAL_CLIENT1);

				if ( portalmanagerData != null ) 
				{
					bool started = await portalmanagerData.PortalClient.StartAsync(orderToSend, this.userLoginData, null);

					// in the GUI the CreateOrderButton is only enabled, if the GUI accepted the new order.
					if (started)
					{
						// store the new order text data for a next StartStorePathOrderButton-action
						portalmanagerData.Order = orderToSend;
						success = true;
					}
				}
				else
					SiCPortalLogger.Instance.Warn("No client initialized");
				
			}
			catch(Exception exception)
			{
				SiCPortalLogger.Instance.Error(exception);
				// LeaveCall is logged only on the exception path.
				SiCPortalLogger.Instance.LeaveCall("Start to PortalClient DoClientCreateOrder");
				throw;
			}

			return success;
		}

		public async Task DoClientStepMenuItemFunctionAsync(Object obj)
		{
			// Throws InvalidCastException when obj is not a boxed SiEPortalStepMenuItemFunction.
			SiEPortalStepMenuItemFunction itemFunction = (SiEPortalStepMenuItemFunction)obj;

			await DoClientStepMenuItemFunctionAsync(itemFunction);
		}

		public async Task DoClientStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
		{
			if ( stepMenuClient != null ) 
			{
				try
				{
					// Exceptions from the step-menu function are logged and not passed to the
					// caller.
					await stepMenuClient.PortalClient.DoStepMenuItemFunctionAsync(itemFunction);
				}
				catch (Exception ex)
				{
					SiCPortalLogger.Instance.Error(String.Format("DoStepMenuItemfunction threw an exception {0}",ex));
				}
			}
			else
				SiCPortalLogger.Instance.Warn("DoClientStepMenuItemFunction called with no initialized StepMenuClient");
		}


		/// <summary>
		/// use an existing ordermemento with StepMenuPreset-Configuration to create a new working instance
		/// </summary>
		/// <param name="order">the order to be presented</param>
		/// <param name="callingClientType">in case of PortalClient.REQUEST_RECEIVE_ORDER &amp; PortalClient_HANDLE_ORDER the PortalMenuClient need that information</param>
		/// <param name="clientType">the request clientType: CheckInClient or MainMethodClient</param>
		public async Task OnShowOrderAsync(object order, SiEPortalClientType callingClientType, SiEPortalClientType clientType)
		{
			try
			{
				SiCPortalLogger.Instance.EnterCall("Start to PortalClient DoOpenOrder");
				// this is a workaround to enshure no update in the GUI will be done for the currently visible Portalmenu-instance.
				SiCPortalClientData callingPortalClientData = this.getRunningPortalClient(callingClientType);
				SiCPortalControlData controlData = callingPortalClientData.ControlData;
				controlData.m_infoConfigGui.m_bUpdateForbidden = true;
				
				try
				{
					// A copy, so setting READ_3DMODEL_ONLY below leaves the calling client's mode
					// as it is.
					SiCPortalControlData newControlData = new SiCPortalControlData { m_infoConfigGui = controlData.m_infoConfigGui, m_infoProduct = controlData.m_infoProduct,
						m_sPortalClientId = controlData.m_sPortalClientId, Type = controlData.Type, ProgramId = controlData.ProgramId };
					SiCPortalEnvironmentData newEnvironmentData = callingPortalClientData.EnvironmentData;

					SiCPortalClientData newPortalClientData = this.getRunningPortalClient(clientType);

					// A request for PORTAL_CLIENT2 with none running is served by PORTAL_CLIENT1.
					// For PORTAL_CLIENT3 there is no fallback, so a missing client throws at
					// OpenOrderAsync and is only logged as a warning.
					if ( newPortalClientData == null && clientType == SiEPortalClientType.PORTAL_CLIENT2 )
						newPortalClientData =  this.getRunningPortalClient(SiEPortalClientType.PORTAL_CLIENT1);

					switch (clientType)
					{
						case SiEPortalClientType.PORTAL_CLIENT2:
						case SiEPortalClientType.PORTAL_CLIENT3:
						{
							// currentClientOrder is set before doStartClientInstance and cleared
							// after OpenOrderAsync; it is only cleared when OpenOrderAsync returns
							// normally.
							this.currentClientOrder = order;

							doStartClientInstance();

							await newPortalClientData.PortalClient.OpenOrderAsync(order);

							this.currentClientOrder = null;
							break;
						}
						case SiEPortalClientType.PORTAL_CLIENT5:
						{
							newControlData.m_infoConfigGui.m_ePortalClientModus = SiCPortalControlData.SiEPortalClientModus.READ_3DMODEL_ONLY;

							SiCPortalClientData readOnlyPortalClientData = this.getOrCreatePortalClient(newControlData);

							readOnlyPortalClientData.ControlData = newControlData;
							readOnlyPortalClientData.EnvironmentData = newEnvironmentData;
							// new Guid() is the all-zero Guid, not a fresh one.
							readOnlyPortalClientData.PortalClient.Initialize(newControlData, newEnvironmentData, new Guid(), doGetGuiControl(clientType));
							await readOnlyPortalClientData.PortalClient.StartAsync(order, this.userLoginData, null);
							await OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.BRING_TO_FRONT, clientType);
							break;
						}
						default:
							SiCPortalLogger.Instance.Warn(String.Format("cannot show order in {0}-Mode", clientType));
							break;
					}
				}
				catch ( Exception ex) 
				{
					// Failures while opening are logged and swallowed, so callers never see them.
					SiCPortalLogger.Instance.Warn(String.Format("Exception occured sending new Order to a PortalClient instance. \nException: {0}", ex));
				}
				SiCPortalLogger.Instance.LeaveCall("Start to PortalClient DoOpenOrder");
			}
			catch (Exception)
			{
				throw;
			}
		}


		/// <summary>
		/// Sends the information - that a Receive-Order was created - to the instance 
		/// of the inLab PortalClient. This must be invoked after the "CreateOrder"
		/// callback has happened.
		/// </summary>
		/// <param name="receiveOrderData">The data of the order</param>
		public async Task DoSendReceiveOrderAsync(SiCPortalReceiveOrder receiveOrderData)
		{
			try
			{
				SiCPortalLogger.Instance.EnterCall("Start to PortalClient DoSendReceiveOrder");

				// A null receiveOrderData skips the preview update but is still passed to
				// StartAsync below.
				if ( receiveOrderData != null &&
					receiveOrderData.m_eOrderRequest != SiEPortal3DModelStatus.MODEL_STATUS_NOT_LOADED
					)
					await this.Preview3DModelStatusChanged(receiveOrderData.m_eOrderRequest);
				
				try
				{
					SiCPortalClientData instLabPortalClientData = this.getRunningPortalClient(SiEPortalClientType.PORTAL_CLIENT3);
					if ( instLabPortalClientData != null) 
					{
						// Client5 is shown before starting only when no user is logged in.
						if ( this.getRunningPortalClient(SiEPortalClientType.PORTAL_CLIENT5) != null && this.userLoginData == null)
							await OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.SHOW,SiEPortalClientType.PORTAL_CLIENT5);

						// currentClientOrder comes from an earlier OnShowOrderAsync or create step
						// and may be null here. It is cleared afterwards whether or not a client
						// was found, but not when StartAsync throws.
						bool success = await instLabPortalClientData.PortalClient.StartAsync(this.currentClientOrder, this.userLoginData, receiveOrderData);

						if ( success ) 
							instLabPortalClientData.Order = this.currentClientOrder as SiCPortalOrder;
					}
					else 
					{
						SiCPortalLogger.Instance.Error("No instance of inLab-PortalClient found");
					}

					this.currentClientOrder = null;
				}
				catch ( Exception ex) 
				{
					SiCPortalLogger.Instance.Error(ex);
					// Logs the DoClientCreateOrder call name on this error path.
					SiCPortalLogger.Instance.LeaveCall("Start to PortalClient DoClientCreateOrder");
					throw;
				}

				SiCPortalLogger.Instance.LeaveCall("Start to PortalClient DoSendReceiveOrder");
			}
			catch (Exception)
			{
				throw;
			}
		}


		/// <summary>
		/// Show a message-box to the user if the mainwindow will be closed.
		/// </summary>
		/// <returns>true if all portal client instances are destroyed</returns>
		async Task<bool> askUserToCloseAsync()
		{
			// Clean up unused instances
			// this also triggers the first application close attempts
			// because destroying the normal client may be rejected by the user

			SiCPortalClientData loggedInClientData = null;
			// Walks the list backwards so RemoveAt(i) does not shift entries not yet visited. Only
			// the first logged-in client found from the end is held back; it is destroyed last,
			// after logout, so the other clients close first and a user refusal there still leaves
			// the logged-in client open.
			for (int i = portalClientList.Count - 1; i >= 0; i--)
			{
				var item = portalClientList[i];
				if (item.ClientType == SiEPortalClientType.UNKNOWN)
				{
					portalClientList.RemoveAt(i);
				}
				else if (loggedInClientData == null && item.PortalClient.IsClientLoggedIn())
				{
					loggedInClientData = item;
				}
				else
				{
					// First call only asks whether the client may be destroyed; the (true, true)
					// call performs it. Anything other than ACCEPT_WITH_DESTROY goes to the user,
					// and a refusal leaves the client in the list.
					SiEPortalRequestToDestroyResponse destroyResponse = await item.PortalClient.RequestToDestroyAsync(false, false);

					if (destroyResponse == SiEPortalRequestToDestroyResponse.ACCEPT_WITH_DESTROY)
					{
						await item.PortalClient.RequestToDestroyAsync(true, true);
					}
					else if ( askUserToClose(destroyResponse))
					{
						await item.PortalClient.RequestToDestroyAsync(true, true);
					}
				}
			}

			// now destroy the last remaining instance


			if ( loggedInClientData != null)
			{
				// Same two-step request as above, with the user logged out before the real
				// destroy.
				SiEPortalRequestToDestroyResponse destroyResponse = await loggedInClientData.PortalClient.RequestToDestroyAsync(false, false);
				if (destroyResponse == SiEPortalRequestToDestroyResponse.ACCEPT_WITH_DESTROY)
				{
					await loggedInClientData.PortalClient.DoUserLogoutAsync();
					await loggedInClientData.PortalClient.RequestToDestroyAsync(true, true);
				}
				else if ( askUserToClose(destroyResponse))
				{
					await loggedInClientData.PortalClient.DoUserLogoutAsync();
					await loggedInClientData.PortalClient.RequestToDestroyAsync(true, true);
				}
			}

			// finally after all this things are done. return, if the portal can be closed
			return portalClientList.Count == 0;
		}
	}
}
