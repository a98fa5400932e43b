using System.Runtime.CompilerServices;
using NLog;

namespace FenraNo.Diagnostics
{
    /// <summary>
    /// Writes log entries through NLog, with the caller's member, file and line; where they go is
    /// decided by the NLog configuration of the application.
    /// </summary>
    public static class SiCLogger
    {
        private const string DefaultLoggerName = "ManagedLogs";

        /// <summary>
        /// Sets the values every entry can show: whether the caller is managed code, and its application.
        /// </summary>
        public static void SetGlobalInformation(bool isManaged, string application)
        {
            GlobalDiagnosticsContext.Set("IsManaged", isManaged);
            GlobalDiagnosticsContext.Set("Application", application);
        }

        public static void LogWithLoggerName(SiELogLevel level, string loggerName, string message, [CallerMemberName] string callerMember = null)
        {
            write(level, loggerName, message, callerMember, null, -1);
        }

        public static void Debug(string message, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
        {
            write(SiELogLevel.Debug, DefaultLoggerName, message, callerMember, callerFile, callerLine);
        }

        public static void Info(string message, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
        {
            write(SiELogLevel.Info, DefaultLoggerName, message, callerMember, callerFile, callerLine);
        }

        public static void Warning(string message, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
        {
            write(SiELogLevel.Warning, DefaultLoggerName, message, callerMember, callerFile, callerLine);
        }

        public static void Error(string message, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
        {
            write(SiELogLevel.Error, DefaultLoggerName, message, callerMember, callerFile, callerLine);
        }

        public static void Fatal(string message, [CallerMemberName] string callerMember = null, [CallerFilePath] string callerFile = null, [CallerLineNumber] int callerLine = -1)
        {
            write(SiELogLevel.Fatal, DefaultLoggerName, message, callerMember, callerFile, callerLine);
        }

        private static void write(SiELogLevel level, string loggerName, string message, string callerMember, string callerFile, int callerLine)
        {
            Logger logger = LogManager.GetLogger(loggerName);
            LogEventInfo logEvent = LogEventInfo.Create(toNLogLevel(level), logger.Name, message);
            logEvent.SetCallerInfo(null, callerMember, callerFile, callerLine);
            logger.Log(logEvent);
        }

        private static LogLevel toNLogLevel(SiELogLevel level)
        {
            switch (level)
            {
                case SiELogLevel.Debug: return LogLevel.Debug;
                case SiELogLevel.Info: return LogLevel.Info;
                case SiELogLevel.Warning: return LogLevel.Warn;
                case SiELogLevel.Error: return LogLevel.Error;
                default: return LogLevel.Fatal;
            }
        }
    }
}
