namespace SiCommonPortalInterface
{
  /// <summary>
  /// Type of a portal client. The controller's files name the same clients in several families;
  /// names of one client share a value: the CAD client (CLIENT_TYPE_CAD, PORTAL_CLIENT1, eOrder,
  /// ePortalClientCerec), the lab client that receives and imports orders (CLIENT_TYPE_IMPORT_REC51,
  /// PORTAL_CLIENT3, eReceiveOrder, ePortalClientInLab), the viewer shown to users not logged in
  /// (CLIENT_TYPE_VIEWER, PORTAL_CLIENT5, eLogin), the launch pad that stays open while hidden
  /// (CLIENT_TYPE_LAUNCH_PAD, eChat), CLIENT_TYPE_STL51 and eConfiguration, and the date/time client.
  /// UNKNOWN is the default of a client entry whose type is not set yet.
  /// </summary>
  public enum SiEPortalClientType
  {
    UNKNOWN = 0,
    CLIENT_TYPE_LAUNCH_PAD,
    CLIENT_TYPE_STL51,
    CLIENT_TYPE_VIEWER,
    CLIENT_TYPE_CAD,
    CLIENT_TYPE_DATE_TIME_SERVICE,
    CLIENT_TYPE_IMPORT_REC51,
    ePortalClientInLab3D,
    ePortalClientSetup,
    PORTAL_CLIENT2,
    TYPE_IPLUGIN_STANDALONE_DIGITAL,
    TYPE_IPLUGIN_IGVIEW,
    TYPE_IPLUGIN_REMOTE_IGVIEW,
    Web,

    PORTAL_CLIENT1 = CLIENT_TYPE_CAD,
    eOrder = CLIENT_TYPE_CAD,
    ePortalClientCerec = CLIENT_TYPE_CAD,
    PORTAL_CLIENT3 = CLIENT_TYPE_IMPORT_REC51,
    eReceiveOrder = CLIENT_TYPE_IMPORT_REC51,
    ePortalClientInLab = CLIENT_TYPE_IMPORT_REC51,
    PORTAL_CLIENT5 = CLIENT_TYPE_VIEWER,
    eLogin = CLIENT_TYPE_VIEWER,
    eChat = CLIENT_TYPE_LAUNCH_PAD,
    eConfiguration = CLIENT_TYPE_STL51,
    ePortalClientDateTime = CLIENT_TYPE_DATE_TIME_SERVICE,
  }

  /// <summary>
  /// Visibility of a client's view; SHOW and PORTAL_SHOWN mean visible, PORTAL_HIDDEN hidden.
  /// </summary>
  public enum SiEPortalVisibilityMode
  {
    eHidden,
    ePortalVisibilityVisible,
    ePortalVisibilityVisibleInactive,
    eBackground,
    BRING_TO_FRONT,

    PORTAL_HIDDEN = eHidden,
    PORTAL_SHOWN = ePortalVisibilityVisible,
    SHOW = ePortalVisibilityVisible,
  }

  /// <summary>
  /// A client's answer to a request to close it. The controller keeps the lowest answer of all
  /// clients, so the warnings come first, the most serious first, and OK is the highest value.
  /// </summary>
  public enum SiEPortalRequestToDestroyResponse
  {
    PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_ACTIVE,
    PORTAL_REQUEST_DESTROY_WARN_UPLOAD_ACTIVE,
    PORTAL_REQUEST_DESTROY_WARN_CART_ACTIVE,
    PORTAL_REQUEST_DESTROY_WARN_CART_WAS_MODIFIED,
    PORTAL_REQUEST_DESTROY_WARN_DOWNLOAD_INTERRUPT,
    PORTAL_REQUEST_DESTROY_WARN_UPLOAD_INTERRUPT,
    PORTAL_REQUEST_DESTROY_OK,

    Accepted = PORTAL_REQUEST_DESTROY_OK,
    ACCEPT_WITH_DESTROY = PORTAL_REQUEST_DESTROY_OK,
  }

  /// <summary>
  /// Result of Initialize.
  /// </summary>
  public enum SiEPortalControlMessage
  {
    ePortalControlDone,
    ePortalControlInitializationFailed,
    ePortalControlClearCashAndReload,
    ePortalControlCashClared,
  }

  public enum SiEPortalOrderMessage
  {
    eOrderMessageDone,
  }

  public enum SiEPortalReceiveOrderMessage
  {
    eReceiveOrderMessageLoadCase,
    eReceiveOrderMessagePreview3DModel,
    eReceiveOrderMessageClearPreview,
  }

  public enum SiEPortalConfigurationMessage
  {
    eGuiClosed,
    eError,
  }

  public enum SiEPortalChatMessage
  {
    eChatClosed,
    eError,
  }

  public enum SiEPortalCaseInfoMessage
  {
  }

  public enum SiEPortalDateTimeMessage
  {
    eDateTimeMessageDone,
  }

  /// <summary>
  /// Where a configuration value is kept; the members match SiCPortalRegistryHelper.SiERegistryScope.
  /// </summary>
  public enum SiEPortalConfigScope
  {
    System,
    User,
  }

  public enum SiEPortalOrderStatus
  {
    PORTAL_ORDER_STATUS_NONE,
    PORTAL_ORDER_STATUS_CREATED,
  }

  public enum SiEPortal3DModelStatus
  {
    MODEL_STATUS_NOT_LOADED,
    PORTAL_3DMODEL_AVAILABLE,
    PORTAL_3DMODEL_NOT_AVAILABLE,
  }

  public enum SiEPortalCaseStatus
  {
    ePortalCaseStatusActive,
    ePortalCaseStatusRestorationEditorRunning,
    NotAvailable,
  }

  public enum SiEPortalStepMenuItemAction
  {
    Add,
    Update,
    Clear,
  }

  public enum SiEPortalStepMenuItemFunction
  {
    Spaceholder,
    WorkIndicator,
    Search,
    StgSingleDisplay,
    PORTAL_MENU_FUNCTION_HELP,
    PORTAL_MENU_FUNCTION_LOGIN,
    PORTAL_MENU_FUNCTION_LOGOUT,
    PORTAL_MENU_FUNCTION_NEW_WINDOW,
    PORTAL_MENU_FUNCTION_REQUEST_TOOLTIP,
  }

  public enum SiEPortalWorkIndicatorEvent
  {
    Start,
    Update,
    End,
  }

  /// <summary>
  /// Entry point of the configuration client; the default is its start page.
  /// </summary>
  public enum SiEPortalConfigurationEntry
  {
  }

  /// <summary>
  /// Entry point of the chat client; the default is its start page.
  /// </summary>
  public enum SiEPortalChatEntry
  {
  }
}
