namespace FenraNo.Diagnostics
{
    /// <summary>
    /// Level of a log entry written through SiCLogger.
    /// </summary>
    public enum SiELogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
