/*
 * Routes responses, message boxes, log calls and configuration access from the portal to whoever
 * has subscribed to the matching event, and falls back to local behaviour where the code provides
 * one. Each Do... method only raises its event, so with no subscriber the response goes nowhere. A
 * message box request goes to OnShowMessageBox if anyone listens. Otherwise a WPF MessageBox is
 * shown, placed over the window that hosts a matching portal client's control, and its result is
 * mapped back into the portal's result enum and handed to the caller's callback. Log calls are
 * forwarded unchanged to the SiCPortalLogger singleton. Config getters and setters use a
 * subscribed handler if present, else the registry helper under the fixed section "ConnectPortal".
 */
using System;
using System.Windows;
using System.Text;

using SiCommonPortalInterface;

using FenraNo.Manager;

namespace SiCommonPortalController
{
    public partial class SiCPortalController: SiIPortalController
    {
        #region Event SendOrder

        /// <summary>
        /// Raised by DoSendOrderResponse with the order state and the id of the portal client it
        /// concerns.
        /// </summary>
        public event Action<SiEPortalOrderMessage, string> OnSendOrderResponse;
        /// <summary>
        /// Raises OnSendOrderResponse between an enter and a leave log entry. With no subscriber
        /// only the two log entries are written. An exception thrown by a subscriber skips the
        /// leave entry.
        /// </summary>
        public void DoSendOrderResponse(SiEPortalOrderMessage state, string portalClientId)
        {
            SiCPortalLogger.Instance.EnterCall("DoSendOrderResponse " + state.ToString());
            if (OnSendOrderResponse != null) { OnSendOrderResponse(state, portalClientId); }
            SiCPortalLogger.Instance.LeaveCall("DoSendOrderResponse " + state.ToString());
        }

        #endregion

        #region Event SendReceiveOrder

        public event Action<SiEPortalReceiveOrderMessage, string> OnSendReceiveOrderResponse;
        /// <summary>
        /// Same pattern as DoSendOrderResponse for receive-order states: enter and leave are
        /// logged, and the event is raised only when subscribed.
        /// </summary>
        public void DoSendReceiveOrderResponse(SiEPortalReceiveOrderMessage state, string portalClientId)
        {
            SiCPortalLogger.Instance.EnterCall("DoSendReceiveOrderResponse " + state.ToString());
            if (OnSendReceiveOrderResponse != null) { OnSendReceiveOrderResponse(state, portalClientId); }
            SiCPortalLogger.Instance.LeaveCall("DoSendReceiveOrderResponse " + state.ToString());
        }

        #endregion

        #region Event SendConfigurationResponse

        public event Action<SiEPortalConfigurationMessage, string> OnSendConfigurationResponse;
        /// <summary>
        /// Unlike the order responses, this raises its event without logging; with no subscriber
        /// the configuration response is dropped.
        /// </summary>
        public void DoSendConfigurationResponse(SiEPortalConfigurationMessage state, string portalClientId)
        {
            if (OnSendConfigurationResponse != null) { OnSendConfigurationResponse(state, portalClientId); }
        }

        #endregion

        #region Event SendChatResponse

        public event Action<SiEPortalChatMessage> OnSendChatResponse;
        /// <summary>
        /// The only response event without a portal client id, so subscribers receive just the chat
        /// state.
        /// </summary>
        public void DoSendChatResponse(SiEPortalChatMessage state)
        {
            if (OnSendChatResponse != null) { OnSendChatResponse(state); }
        }

        #endregion

        #region Event SendCaseInfoResponse

        public event Action<SiEPortalCaseInfoMessage, string> OnSendCaseInfoResponse;
        /// <summary>
        /// Raises OnSendCaseInfoResponse when subscribed; otherwise it does nothing.
        /// </summary>
        public void DoSendCaseInfoResponse(SiEPortalCaseInfoMessage state, string portalClientId)
        {
            if (OnSendCaseInfoResponse != null) { OnSendCaseInfoResponse(state, portalClientId); }
        }

        #endregion

        #region Event SendDateTimeResponse

        public event Action<SiEPortalDateTimeMessage, SiCPortalDateTimeData> OnSendDateTimeResponse;
        /// <summary>
        /// Passes dateTimeUtc through to subscribers unchanged; no conversion happens here.
        /// </summary>
        public void DoSendDateTimeResponse(SiEPortalDateTimeMessage state, SiCPortalDateTimeData dateTimeUtc)
        {
            if (OnSendDateTimeResponse != null)
            {
                OnSendDateTimeResponse(state, dateTimeUtc);
            }
        }

        #endregion

        #region Event ShowMessageBox

        /// <summary>
        /// Maps a WPF MessageBoxResult onto the portal's result enum and writes it to
        /// msgUnmanaged.eResult. All five WPF values are covered: OK and None both become OK, and
        /// Cancel, Yes and No map to their namesakes. Any exception during the assignment falls
        /// back to OK. Example: a YesNo box answered with No sets eResult to No.
        /// </summary>
        public static void ConvertMessageWindowsToCerec(SiSPortalMessageBoxData msgUnmanaged, MessageBoxResult msgResult)
        {
            try
            {
                switch (msgResult)
                {
                    case System.Windows.MessageBoxResult.OK:
                    {
                        // OK is the emergency case, when no button is active 
                        msgUnmanaged.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.OK;
                        break;
                    }
                    case System.Windows.MessageBoxResult.Cancel:
                    {
                        msgUnmanaged.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.Cancel;
                        break;
                    }
                    case System.Windows.MessageBoxResult.None:
                    {
                        // For Cerec this is also an error case 
                        msgUnmanaged.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.OK;
                        break;
                    }
                    case System.Windows.MessageBoxResult.Yes:
                    {
                        msgUnmanaged.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.Yes;
                        break;
                    }
                    case System.Windows.MessageBoxResult.No:
                    {
                        msgUnmanaged.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.No;
                        break;
                    }
                }
            }
            catch
            {
                msgUnmanaged.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.OK;
            }
        }

        /// <summary>
        /// A subscriber takes over showing the box and receives the same callback delegate that the
        /// built-in fallback would invoke.
        /// </summary>
        public event Action<SiSPortalMessageBoxData, Delegate> OnShowMessageBox;
        /// <summary>
        /// With a subscriber present, showWindowsMessageBox is not called, and nothing here invokes
        /// returnMessageResult; that is left to the subscriber.
        /// </summary>
        public void OnWorkstationMessage(SiSPortalMessageBoxData msgData, Delegate returnMessageResult)
        {
            if (OnShowMessageBox != null)
            {
                OnShowMessageBox(msgData, returnMessageResult);
            }
            else
            {
                showWindowsMessageBox(msgData, returnMessageResult);
            }
        }

        /// <summary>
        /// Shows a blocking WPF MessageBox and reports the answer. It maps the portal box type to
        /// WPF buttons, extends error texts, looks for an owner window among the portal clients,
        /// shows the box, converts the result, and finally passes msgData to the callback.
        /// </summary>
        private void showWindowsMessageBox(SiSPortalMessageBoxData msgData, Delegate returnMessageResult)
        {
            // as first we have to convert the message info from cerec to windows
            MessageBoxButton msgButton;

            // YESNO and YESNO_ICONQUESTION share YesNo, and both OKONLY types as well as any
            // unlisted type get a plain OK button. The icon part of the type is not used, because
            // the box is always shown with the Exclamation image.
            switch (msgData.eType)
            {
                case SiSPortalMessageBoxData.EPortalMessageBoxType.OKCANCEL:
                {
                    msgButton = MessageBoxButton.OKCancel;
                    break;
                }
                case SiSPortalMessageBoxData.EPortalMessageBoxType.YESNO:
                {
                    msgButton = MessageBoxButton.YesNo;
                    break;
                }
                case SiSPortalMessageBoxData.EPortalMessageBoxType.YESNO_ICONQUESTION:
                {
                    msgButton = MessageBoxButton.YesNo;
                    break;
                }
                case SiSPortalMessageBoxData.EPortalMessageBoxType.YESNOCANCEL:
                {
                    msgButton = MessageBoxButton.YesNoCancel;
                    break;
                }
                case SiSPortalMessageBoxData.EPortalMessageBoxType.OKONLY_ICONEXCLAMATION:
                {
                    msgButton = MessageBoxButton.OK;
                    break;
                }
                default:
                {
                    msgButton = MessageBoxButton.OK;
                    break;
                }
            }

            // MessageWindows only allows to attach a owner window, but this will place
            // the message window in the middle of this window. MessageWindows always leaves the message
            // on top of the owner window. If the owner window is not visible, Windows will place the
            // message window at the parent windows center.

            // In order to be able to show the message mostly in the view of the user, we have to find
            // the current view which hosts this portal currently. In some cases this is not possible
            // due to the fact that the Portal is not visible, but in this case, there is nobody who
            // can see this anyway.

            // Find the IG-Plugin, to determine that the current view is floating inside a window

            if (msgData.eType == SiSPortalMessageBoxData.EPortalMessageBoxType.OKONLY_ICONERROR ||
                msgData.eType == SiSPortalMessageBoxData.EPortalMessageBoxType.OKONLY_ICONERROR)
            {
                // For OKONLY_ICONERROR, a blank line and the translated text for key
                // IDS_Portal_ProblemPersists_Contact are appended. msgData.sText is overwritten,
                // so the callback later receives the extended text.
                msgData.sText = new StringBuilder(msgData.sText)
                        .Append(Environment.NewLine)
                        .Append(Environment.NewLine)
                        .Append(SiCLanguageManager.TranslateString("IDS_Portal_ProblemPersists_Contact", ""))
                        .ToString();
            }


            // Stays null if no suitable client is found; the box is then shown without an owner.
            Window ownerwindow = null;
            Object component = null;

            // There is no break, so GetGuiControl is called on every matching client, and when
            // several match, the control of the last one in the list wins.
            foreach (SiCPortalClientData p in portalClientList)
            {
                if (p.ClientType == SiEPortalClientType.TYPE_IPLUGIN_STANDALONE_DIGITAL || 
                    p.ClientType == SiEPortalClientType.TYPE_IPLUGIN_IGVIEW ||
                    p.ClientType == SiEPortalClientType.TYPE_IPLUGIN_REMOTE_IGVIEW  )
                {
                    component = p.PortalClient.GetGuiControl();
                }
            }

            // Any control that is not a WPF Panel yields null here, so such controls never provide
            // an owner.
            var panel = component as System.Windows.Controls.Panel;

            if (panel != null)
            {
                // Window.GetWindow returns the Window containing the panel, or null if the panel
                // is not inside a window.
                ownerwindow = Window.GetWindow(panel as System.Windows.Controls.Panel);

                // Only one level up is taken: if the hosting window has an owner, the box is
                // attached to that owner instead.
                if (ownerwindow != null && ownerwindow.Owner != null)
                {
                    ownerwindow = ownerwindow.Owner;
                }
            }

            // This initial None is always replaced by the return value of MessageBox.Show.
            MessageBoxResult msgResult = MessageBoxResult.None;
            if (ownerwindow != null)
            {
                // Blocks until the user answers. When an owner window is passed, the call has to
                // run on that window's thread.
                msgResult = MessageBox.Show(ownerwindow, msgData.sText, msgData.sCaption, msgButton, MessageBoxImage.Exclamation);
            }
            else
            {
                msgResult = MessageBox.Show(msgData.sText, msgData.sCaption, msgButton, MessageBoxImage.Exclamation);
            }

            // eResult is written onto msgData before the callback sees it.
            ConvertMessageWindowsToCerec(msgData, msgResult);

            if (returnMessageResult != null)
            {
                // DynamicInvoke is late-bound, so the callback must take exactly one parameter
                // that accepts msgData or the call throws. Exceptions thrown inside the callback
                // surface wrapped in TargetInvocationException.
                returnMessageResult.DynamicInvoke(msgData);
            }
        }

        #endregion

        #region Log methods to send log messages to C# assembly logger
        /// <summary>
        /// Each log method forwards its arguments unchanged to the SiCPortalLogger singleton. The
        /// params array is passed on as the same array.
        /// </summary>
        public void OnLogEnterCall(string methodName, params object[] args)
        {
            SiCPortalLogger.Instance.EnterCall(methodName, args);
        }

        public void OnLogLeaveCall(string methodName, params object[] args)
        {
            SiCPortalLogger.Instance.LeaveCall(methodName, args);
        }

        /// <summary>
        /// Caller member, file and line are plain parameters with no caller-info attributes, so
        /// callers must supply these values themselves.
        /// </summary>
        public void OnLogDebug(object logMessage, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.Debug(logMessage, ex, callerMember, callerFile, callerLineNumber);
        }

        public void OnLogInfo(object logMessage, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.Info(logMessage, ex, callerMember, callerFile, callerLineNumber);
        }
        public void OnLogWarn(object logMessage, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.Warn(logMessage, ex, callerMember, callerFile, callerLineNumber);
        }

        public void OnLogError(object logMessage, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.Error(logMessage, ex, callerMember, callerFile, callerLineNumber);
        }

        public void OnLogFatal(object logMessage, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.Fatal(logMessage, ex, callerMember, callerFile, callerLineNumber);
        }

        /// <summary>
        /// Format variants pass the message and args separately, and combining them is left to the
        /// logger.
        /// </summary>
        public void OnLogDebugFormat(object logMessage, object[] args, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.DebugFormat(logMessage, args, ex, callerMember, callerFile, callerLineNumber);
        }

        public void OnLogInfoFormat(object logMessage, object[] args, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.InfoFormat(logMessage, args, ex, callerMember, callerFile, callerLineNumber);
        }
        public void OnLogWarnFormat(object logMessage, object[] args, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.WarnFormat(logMessage, args, ex, callerMember, callerFile, callerLineNumber);
        }
        public void OnLogErrorFormat(object logMessage, object[] args, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.ErrorFormat(logMessage, args, ex, callerMember, callerFile, callerLineNumber);
        }

        public void OnLogFatalFormat(object logMessage, object[] args, Exception ex,
                                        String callerMember, String callerFile, int callerLineNumber)
        {
            SiCPortalLogger.Instance.FatalFormat(logMessage, args, ex, callerMember, callerFile, callerLineNumber);
        }
        #endregion

        #region Config import-export methods
        /// <summary>
        /// When subscribed, this handler replaces the registry as the config source. With several
        /// subscribers, only the return value of the last invoked handler is used.
        /// </summary>
        public event Func<SiEPortalConfigScope, string, int, int> GetPortalConfigInt;
        /// <summary>
        /// Returns the subscriber's value, else the registry value under section "ConnectPortal".
        /// The scope is cast by numeric value to the registry helper's scope enum, so both enums
        /// must keep matching values. The leave entry is logged before the read runs, so the two
        /// entries do not bracket the actual lookup.
        /// </summary>
        public int GetConfigInt(SiEPortalConfigScope scope, String key, int defaultValue)
        {
            SiCPortalLogger.Instance.EnterCall("Start GetConfigInt " + key);
            if (GetPortalConfigInt != null)
            {
                SiCPortalLogger.Instance.LeaveCall("Start GetConfigInt " + key);
                return GetPortalConfigInt(scope, key, defaultValue);
            }
            else
            {
                SiCPortalLogger.Instance.LeaveCall("Start GetConfigInt " + key);
                return SiCPortalRegistryHelper.GetConfigInt((SiCPortalRegistryHelper.SiERegistryScope)scope, "ConnectPortal", key, defaultValue);
            }
        }

        public event Action<SiEPortalConfigScope, string, int> SetPortalConfigInt;
        /// <summary>
        /// Here defaultValue is the value being written, not a fallback. A subscriber, if present,
        /// replaces the registry write, and the leave entry is logged after the write completes.
        /// </summary>
        public void SetConfigInt(SiEPortalConfigScope scope, String key, int defaultValue)
        {
            SiCPortalLogger.Instance.EnterCall("Start SetConfigInt " + key);
            if (SetPortalConfigInt != null)
            {
                SetPortalConfigInt(scope, key, defaultValue);
            }
            else
            {
                SiCPortalRegistryHelper.SetConfigInt((SiCPortalRegistryHelper.SiERegistryScope)scope, "ConnectPortal", key, defaultValue);
            }
            SiCPortalLogger.Instance.LeaveCall("Start SetConfigInt " + key);
        }

        /// <summary>
        /// Same handler-or-registry choice as GetPortalConfigInt, for string values.
        /// </summary>
        public event Func<SiEPortalConfigScope, string, string, string> GetPortalConfigString;
        public string GetConfigString(SiEPortalConfigScope scope, String key, String defaultValue)
        {
            SiCPortalLogger.Instance.EnterCall("Start GetConfigString " + key);
            if (GetPortalConfigString != null)
            {
                SiCPortalLogger.Instance.LeaveCall("Start GetConfigString " + key);

                return GetPortalConfigString(scope, key, defaultValue);
            }
            else
            {
                SiCPortalLogger.Instance.LeaveCall("Start GetConfigString " + key);

                return SiCPortalRegistryHelper.GetConfigString((SiCPortalRegistryHelper.SiERegistryScope)scope, "ConnectPortal", key, defaultValue);
            }
        }

        public event Action<SiEPortalConfigScope, string, string> SetPortalConfigString;
        /// <summary>
        /// Same as SetConfigInt for strings; defaultValue is the value stored.
        /// </summary>
        public void SetConfigString(SiEPortalConfigScope scope, String key, String defaultValue)
        {
            SiCPortalLogger.Instance.EnterCall("Start SetConfigString " + key);
            if (SetPortalConfigString != null)
            {
                SetPortalConfigString(scope, key, defaultValue);
            }
            else
            {
                SiCPortalRegistryHelper.SetConfigString((SiCPortalRegistryHelper.SiERegistryScope)scope, "ConnectPortal", key, defaultValue);
            }
            SiCPortalLogger.Instance.LeaveCall("Start setConfigString " + key);
        }

        public event Func<SiEPortalConfigScope, string, bool, bool> GetPortalConfigBool;
        /// <summary>
        /// Same as GetConfigInt for booleans, including the cast of scope by numeric value and the
        /// leave entry logged before the read.
        /// </summary>
        public bool GetConfigBool(SiEPortalConfigScope scope, String key, Boolean defaultValue)
        {
            SiCPortalLogger.Instance.EnterCall("Start GetConfigBool " + key);
            if (GetPortalConfigBool != null)
            {
                SiCPortalLogger.Instance.LeaveCall("Start GetConfigBool " + key);
                return GetPortalConfigBool(scope, key, defaultValue);
            }
            else
            {
                SiCPortalLogger.Instance.LeaveCall("Start GetConfigBool " + key);
                return SiCPortalRegistryHelper.GetConfigBool((SiCPortalRegistryHelper.SiERegistryScope)scope, "ConnectPortal", key, defaultValue);
            }
        }
        #endregion
    }
}
