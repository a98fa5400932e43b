// Stand-in for the C++/CLI runtime support that a mixed-mode module links (outside code): the
// module-load exceptions, the unload hook and the start-up state types Module1 uses.
using System;

public enum __enative_startup_state { __uninitialized = 0, __initializing, __initialized }

namespace CrtImplementationDetails
{
    public struct LanguageSupport { }

    public static class Progress
    {
        public enum State { Uninitialized = 0, Started, StartedAndCompleted }
    }

    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; private set; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    /// <summary>Runs the registered handlers when the application domain unloads or the process exits.</summary>
    public sealed class ModuleUninitializer
    {
        public static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        public void AddHandler(EventHandler handler)
        {
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
    }
}
