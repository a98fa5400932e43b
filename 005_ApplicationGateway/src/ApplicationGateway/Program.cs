using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dto;
using ServiceAgents;

namespace ApplicationGateway
{
    /// <summary>
    /// The start: does what the native host's managed side must. It creates the agents, sends its
    /// command line through ServiceAgentCommandLineArgs and keeps the agents referenced while the
    /// gateway serves requests.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Hands the gateway's incoming requests to the bound agents; returns when they end.
        /// </summary>
        [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Serve();

        public static int Main(string[] args)
        {
            var agents = Start(args);
            Serve();
            GC.KeepAlive(agents);
            return 0;
        }

        /// <summary>
        /// Creates the agents, those of 003 over one SidexisManager, and sends the command line;
        /// the caller keeps the returned agents.
        /// </summary>
        public static List<object> Start(string[] args)
        {
            var sidexisManager = new SidexisManager();
            var commandLineArgs = new ServiceAgentCommandLineArgs();
            var agents = new List<object>
            {
                sidexisManager,
                new ServiceAgentStatus(),
                new ServiceAgentDateTime(),
                new ServiceAgentSironaServer(sidexisManager),
                new ServiceAgentPatientManager(sidexisManager),
                new ServiceAgentPatientData(sidexisManager),
                new ServiceAgentPatientDataList(sidexisManager),
                commandLineArgs
            };
            commandLineArgs.Send(ToCommandLineArgs(args));
            return agents;
        }

        /// <summary>
        /// "--name value" pairs become entries name → value; a name without a value maps to "".
        /// </summary>
        private static CDtoCommandLineArgs ToCommandLineArgs(string[] args)
        {
            var dto = new CDtoCommandLineArgs();
            for (var i = 0; i < args.Length; i++)
            {
                var name = args[i].TrimStart('-');
                var hasValue = args[i].StartsWith("-") && i + 1 < args.Length && !args[i + 1].StartsWith("-");
                dto.CommandLineArgs[name] = hasValue ? args[++i] : string.Empty;
            }
            return dto;
        }
    }
}
