/*
 * Handles closing portal clients kept in portalClientList: it asks one client whether it may be
 * destroyed, removes a client chosen by its configured mode, and sends destroy requests to every
 * client of another type. Clients are looked up by mapping the GUI client mode to a client type
 * first. A lazily created logger forwards messages to SiCLogger with any exception text appended.
 * A static registry helper reads and writes int, string and bool values under basePath plus a
 * relative path, in LocalMachine or CurrentUser. Reads open keys read-only and never create them,
 * writes open them writable and create missing parts, and every opened final key is closed after
 * one value.
 */
using Microsoft.Win32;
using SiCommonPortalInterface;
using FenraNo.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace SiCommonPortalController
{
  public partial class SiCPortalController : SiIPortalController
  {
    /// <summary>
    /// The client gets a destroy request with both flags false and is only asked, not forced.
    /// Because of the short-circuit, askUserToClose is called only when the response is not
    /// Accepted, and its result then decides the answer.
    /// </summary>
    public async Task<bool> CanCloseClientAsync(SiCPortalControlData data)
    {
      bool canClose = false;
      SiEPortalClientType clientType = ConvertClientModeToType(data.m_infoConfigGui.m_ePortalClientModus);
      SiCPortalClientData clientData = getRunningPortalClient(clientType);
      // If getRunningPortalClient returns null, the method reports false. A
      // slot without a live client reports that it cannot close.
      if (clientData != null && clientData.PortalClient != null)
      {
        SiEPortalRequestToDestroyResponse response = await clientData.PortalClient.RequestToDestroyAsync(false, false);
        if (response == SiEPortalRequestToDestroyResponse.Accepted || askUserToClose(response))
        {
          canClose = true;
        }
      }

      return canClose;
    }

    /// <summary>
    /// Every path returns true, so the result never signals failure. A missing client is only
    /// logged. A background client is left in the list untouched. A Web client is dropped straight
    /// from portalClientList after the case status is set to NotAvailable, without
    /// RemovePortalClient. Any other client goes through RemovePortalClient at the end.
    /// </summary>
    public async Task<bool> DeleteClientByModeAsync(SiCPortalControlData data)
    {
      SiEPortalClientType clientType = ConvertClientModeToType(data.m_infoConfigGui.m_ePortalClientModus);
      SiCPortalClientData clientData = getRunningPortalClient(clientType);
      if (clientData == null)
      {
        SiCPortalLogger.Instance.Warn("trying to delete non existing client of type: " + clientType);
        return true;
      }

      // Background clients are neither destroyed nor removed here.
      if (clientData.IsInBackground)
      {
        return true;
      }

      if (clientData.ClientType == SiEPortalClientType.Web)
      {
        CaseStatusChanged(SiEPortalCaseStatus.NotAvailable);
        portalClientList.Remove(clientData);
        return true;
      }

      // Logout and destroy run only when no client of a different type with a live PortalClient is
      // in the list. For example, if a Web entry with a PortalClient is also present, the user
      // stays logged in and the client is only removed from the list.
      if (clientData.PortalClient != null && clientData.PortalClient.IsClientLoggedIn())
      {
        bool otherClientRunning = false;
        foreach (SiCPortalClientData current in portalClientList)
        {
          if (current.PortalClient != null && current.ClientType != clientType)
          {
            otherClientRunning = true;
            break;
          }
        }

        if (!otherClientRunning)
        {
          // The logout is awaited before the destroy request, which passes true for both flags,
          // unlike the false, false request in CanCloseClientAsync.
          await clientData.PortalClient.DoUserLogoutAsync();
          await clientData.PortalClient.RequestToDestroyAsync(true, true);
        }
      }

      RemovePortalClient(clientType);
      return true;
    }

    /// <summary>
    /// Requests are awaited one after another, walking the list from last to first, so responses
    /// come back in reverse list order. Clients of the given type and entries without a
    /// PortalClient are skipped. No entry is removed from the list here.
    /// </summary>
    private async Task<List<SiEPortalRequestToDestroyResponse>> RequestToDestroyOtherClientsAsync(bool closeForced,
      bool disconnectFromServer, SiEPortalClientType clientType)
    {
      List<SiEPortalRequestToDestroyResponse> responses = new List<SiEPortalRequestToDestroyResponse>();
      for (int index = portalClientList.Count - 1; index >= 0; index--)
      {
        SiCPortalClientData clientData = portalClientList[index];
        if (clientData.ClientType != clientType && clientData.PortalClient != null)
        {
          SiEPortalRequestToDestroyResponse response =
            await clientData.PortalClient.RequestToDestroyAsync(closeForced, disconnectFromServer);
          responses.Add(response);
        }
      }

      return responses;
    }
  }

  /// <summary>
  /// The single instance is created on first access, because the Instance getter calls InitInstance
  /// every time. Callers therefore need no separate initialisation step.
  /// </summary>
  internal class SiCPortalLogger
  {
    public static SiCPortalLogger Instance
    {
      get
      {
        InitInstance();
        return instance;
      }
    }

    public static void InitInstance()
    {
      if (instance == null)
      {
        instance = new SiCPortalLogger();
      }
    }

    /// <summary>
    /// Only EnterCall sets the global information before logging. Arguments are joined with "|".
    /// For example, EnterCall("Open", 3, "x") logs "EnterCall: Open with Params 3|x". Null or empty
    /// args produce the plain "EnterCall: Open".
    /// </summary>
    public void EnterCall(string methodName, params object[] args)
    {
      SiCLogger.SetGlobalInformation(true, "CEREC");
      if (args != null && args.Length > 0)
      {
        SiCLogger.LogWithLoggerName(SiELogLevel.Debug, "ManagedLogs.SiCPortalLogger.PortalClient",
          string.Format("EnterCall: {0} with Params {1}", methodName, string.Join("|", args)), "EnterCall");
        return;
      }

      SiCLogger.LogWithLoggerName(SiELogLevel.Debug, "ManagedLogs.SiCPortalLogger.PortalClient",
        string.Format("EnterCall: {0}", methodName), nameof(EnterCall));
    }

    public void LeaveCall(string methodName, params object[] args)
    {
      if (args != null && args.Length > 0)
      {
        SiCLogger.LogWithLoggerName(SiELogLevel.Debug, "ManagedLogs.SiCPortalLogger.PortalClient",
          string.Format("LeaveCall: {0} with Params {1}", methodName, string.Join("|", args)), "LeaveCall");
        return;
      }

      SiCLogger.LogWithLoggerName(SiELogLevel.Debug, "ManagedLogs.SiCPortalLogger.PortalClient",
        string.Format("LeaveCall: {0}", methodName), nameof(LeaveCall));
    }

    /// <summary>
    /// Convert.ToString turns a null message into an empty string. The caller member, file and line
    /// are filled in at the call site and passed on to SiCLogger, so the log points at the caller
    /// rather than at this wrapper.
    /// </summary>
    public void Debug(object logMessage, Exception ex = null, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null,
      [CallerLineNumber] int callerLine = -1)
    {
      SiCLogger.Debug(Convert.ToString(logMessage) + visualizeException(ex), callerMember, callerFile, callerLine);
    }

    public void Info(object logMessage, Exception ex = null, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null,
      [CallerLineNumber] int callerLine = -1)
    {
      SiCLogger.Info(Convert.ToString(logMessage) + visualizeException(ex), callerMember, callerFile, callerLine);
    }

    public void Warn(object logMessage, Exception ex = null, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null,
      [CallerLineNumber] int callerLine = -1)
    {
      SiCLogger.Warning(Convert.ToString(logMessage) + visualizeException(ex), callerMember, callerFile, callerLine);
    }

    public void Error(object logMessage, Exception ex = null, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null,
      [CallerLineNumber] int callerLine = -1)
    {
      SiCLogger.Error(Convert.ToString(logMessage) + visualizeException(ex), callerMember, callerFile, callerLine);
    }

    public void Fatal(object logMessage, Exception ex = null, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null,
      [CallerLineNumber] int callerLine = -1)
    {
      SiCLogger.Fatal(Convert.ToString(logMessage) + visualizeException(ex), callerMember, callerFile, callerLine);
    }

    /// <summary>
    /// A null args array is replaced by an empty one, so a message without placeholders still
    /// formats. For example, "{0} of {1}" with 2 and 5 gives "2 of 5". Here SiCLogger receives this
    /// method's own name instead of the caller parameters.
    /// </summary>
    public void DebugFormat(object logMessage, object[] args, Exception ex = null, [CallerMemberName] string callerMember = null,
      [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
    {
      if (args == null)
      {
        args = new object[0];
      }

      SiCLogger.Debug(string.Format(Convert.ToString(logMessage), args) + visualizeException(ex),
        nameof(DebugFormat));
    }

    /// <summary>
    /// string.Format throws a FormatException when the message refers to more arguments than args
    /// holds.
    /// </summary>
    public void InfoFormat(object logMessage, object[] args, Exception ex = null, [CallerMemberName] string callerMember = null,
      [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
    {
      if (args == null)
      {
        args = new object[0];
      }

      SiCLogger.Info(string.Format(logMessage.ToString(), args) + visualizeException(ex), nameof(InfoFormat));
    }

    public void WarnFormat(object logMessage, object[] args, Exception ex = null, [CallerMemberName] string callerMember = null,
      [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
    {
      if (args == null)
      {
        args = new object[0];
      }

      SiCLogger.Warning(string.Format(logMessage.ToString(), args) + visualizeException(ex), nameof(WarnFormat));
    }

    public void ErrorFormat(object logMessage, object[] args, Exception ex = null, [CallerMemberName] string callerMember = null,
      [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
    {
      if (args == null)
      {
        args = new object[0];
      }

      SiCLogger.Error(string.Format(logMessage.ToString(), args) + visualizeException(ex), nameof(ErrorFormat));
    }

    public void FatalFormat(object logMessage, object[] args, Exception ex = null, [CallerMemberName] string callerMember = null,
      [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
    {
      if (args == null)
      {
        args = new object[0];
      }

      SiCLogger.Fatal(string.Format(logMessage.ToString(), args) + visualizeException(ex), nameof(FatalFormat));
    }

    /// <summary>
    /// With a null exception this returns an empty string, so every log method can append it
    /// unconditionally. Otherwise it adds a newline, the message, a newline and the stack trace.
    /// Inner exceptions are not included.
    /// </summary>
    private string visualizeException(Exception ex)
    {
      StringBuilder stringBuilder = new StringBuilder();
      if (ex != null)
      {
        stringBuilder.Append(Environment.NewLine);
        stringBuilder.Append(ex.Message);
        stringBuilder.Append(Environment.NewLine);
        stringBuilder.Append(ex.StackTrace);
      }

      return stringBuilder.ToString();
    }

    private static SiCPortalLogger instance;
  }

  public static class SiCPortalRegistryHelper
  {
    /// <summary>
    /// basePath is joined to each path by plain concatenation, so any separator between them must
    /// be part of one of the two strings. DeleteConfigKey uses basePath alone.
    /// </summary>
    public static string basePath;

    /// <summary>
    /// The key is opened read-only and never created. A missing key, or a missing value inside an
    /// existing key, yields defaultValue.
    /// </summary>
    public static int GetConfigInt(SiERegistryScope scope, string path, string name, int defaultValue)
    {
      RegistryKey key = GetKey(ConvertScopeToRegistryKey(scope), basePath + path, false, false);
      if (key != null)
      {
        int value = (int)GetValue(key, name, defaultValue);
        key.Close();
        return value;
      }

      return defaultValue;
    }

    /// <summary>
    /// The key is opened writable, and missing parts of the path are created. The value is stored
    /// as a DWord.
    /// </summary>
    public static void SetConfigInt(SiERegistryScope scope, string path, string name, int value)
    {
      RegistryKey key = GetKey(ConvertScopeToRegistryKey(scope), basePath + path, true, true);
      if (key != null)
      {
        SetValue(key, name, value, RegistryValueKind.DWord);
        key.Close();
      }
    }

    public static string GetConfigString(SiERegistryScope scope, string path, string name, string defaultValue)
    {
      RegistryKey key = GetKey(ConvertScopeToRegistryKey(scope), basePath + path, false, false);
      if (key != null)
      {
        string value = (string)GetValue(key, name, defaultValue);
        key.Close();
        return value;
      }

      return defaultValue;
    }

    public static void SetConfigString(SiERegistryScope scope, string path, string name, string value)
    {
      RegistryKey key = GetKey(ConvertScopeToRegistryKey(scope), basePath + path, true, true);
      if (key != null)
      {
        SetValue(key, name, value, RegistryValueKind.String);
        key.Close();
      }
    }

    /// <summary>
    /// Booleans are stored as 1 or 0, and only exactly 1 reads back as true. A stored 2, for
    /// example, returns false.
    /// </summary>
    public static bool GetConfigBool(SiERegistryScope scope, string path, string name, bool defaultValue)
    {
      int value = defaultValue ? 1 : 0;
      value = GetConfigInt(scope, path, name, value);
      return value == 1;
    }

    public static void SetConfigBool(SiERegistryScope scope, string path, string name, bool value)
    {
      SetConfigInt(scope, path, name, value ? 1 : 0);
    }

    /// <summary>
    /// System maps to LocalMachine and User maps to CurrentUser. Any other value maps to null.
    /// </summary>
    private static RegistryKey ConvertScopeToRegistryKey(SiERegistryScope scope)
    {
      switch (scope)
      {
        case SiERegistryScope.System:
          return Registry.LocalMachine;
        case SiERegistryScope.User:
          return Registry.CurrentUser;
        default:
          return null;
      }
    }

    /// <summary>
    /// This always works in CurrentUser. If basePath does not exist, nothing is deleted.
    /// RegistryKey.DeleteSubKeyTree throws an ArgumentException when the named subkey does not
    /// exist.
    /// </summary>
    public static void DeleteConfigKey(string key)
    {
      RegistryKey baseKey = GetKey(Registry.CurrentUser, basePath, true, false);
      if (baseKey != null)
      {
        baseKey.DeleteSubKeyTree(key);
        baseKey.Close();
      }
    }

    /// <summary>
    /// A name that is absent returns defaultValue. If the read throws, a message box is shown and
    /// null is returned.
    /// </summary>
    private static object GetValue(RegistryKey rk, string name, object defaultValue,
      RegistryValueOptions options = RegistryValueOptions.None)
    {
      if (rk == null)
      {
        return null;
      }

      object value = null;
      try
      {
        value = rk.GetValue(name, defaultValue, options);
      }
      catch (Exception)
      {
        MessageBox.Show("Registry: GetValue " + name + " failed.");
      }

      return value;
    }

    /// <summary>
    /// If the write throws, a message box naming the value is shown and nothing is written.
    /// </summary>
    private static void SetValue(RegistryKey rk, string name, object value, RegistryValueKind valueKind)
    {
      if (rk == null)
      {
        return;
      }

      try
      {
        rk.SetValue(name, value, valueKind);
      }
      catch (Exception)
      {
        MessageBox.Show("Registry: SetValue " + name + " failed.");
      }
    }

    /// <summary>
    /// The whole path is first tried in a single open. Only when that fails is it split on '/' and
    /// walked one segment at a time. For example, "A/B" is opened as A and then B, with each
    /// missing segment created when createIfNotExists is true. Without it, the first missing
    /// segment returns null.
    /// </summary>
    private static RegistryKey GetKey(RegistryKey baseKey, string path, bool writeAccess, bool createIfNotExists)
    {
      RegistryKey key = baseKey.OpenSubKey(path, writeAccess);
      if (key != null)
      {
        return key;
      }

      string[] parts = path.Split('/');
      RegistryKey currentKey = baseKey;
      foreach (string part in parts)
      {
        key = currentKey.OpenSubKey(part, writeAccess);
        if (key == null && createIfNotExists)
        {
          // The part holds no '/', so CreateKey handles exactly one segment and returns the
          // created key.
          key = CreateKey(currentKey, part, writeAccess);
        }

        if (key == null)
        {
          return null;
        }

        currentKey = key;
      }

      return key;
    }

    /// <summary>
    /// Each '/' segment is opened or, if missing, created. A writable request creates keys with
    /// ReadWriteSubTree permission checking. The key for the last segment is returned, or null as
    /// soon as one segment cannot be obtained.
    /// </summary>
    private static RegistryKey CreateKey(RegistryKey baseKey, string path, bool writeAccess)
    {
      string[] parts = path.Split('/');
      RegistryKey currentKey = baseKey;
      foreach (string part in parts)
      {
        RegistryKey key = currentKey.OpenSubKey(part, writeAccess);
        if (key == null)
        {
          key = currentKey.CreateSubKey(part,
            writeAccess ? RegistryKeyPermissionCheck.ReadWriteSubTree : RegistryKeyPermissionCheck.Default);
        }

        if (key == null)
        {
          return null;
        }

        currentKey = key;
      }

      return currentKey;
    }

    /// <summary>
    /// This enum is nested in the helper, so outside code refers to it as
    /// SiCPortalRegistryHelper.SiERegistryScope.
    /// </summary>
    public enum SiERegistryScope
    {
      System,
      User
    }
  }
}
