/*
 * Passes a channel's bind and message calls straight to two exported functions of a native
 * library, using the C calling convention and UTF-16 strings. The base class receives the DTO type
 * and the agent-name type. Each override returns the native boolean result unchanged.
 */
using System;
using System.Runtime.InteropServices;
using PInvoke;

namespace ServiceAgents
{
    class ServiceAgentChannel : PInvokeChannel
    {
        const string ServiceGateway = "ServiceAgentProxies.dll";

        /// <summary>
        /// The delegate is marshaled to a native function pointer, so the managed delegate must
        /// stay referenced for as long as native code may call it.
        /// </summary>
        [DllImport(ServiceGateway, CallingConvention = CallingConvention.Cdecl)]
        static extern bool Bind([MarshalAs(UnmanagedType.LPWStr)] string serviceAgentName, PInvokeChannelDelegate pfn);

        [DllImport(ServiceGateway, CallingConvention = CallingConvention.Cdecl)]
        static extern bool InvokeMessage([MarshalAs(UnmanagedType.LPWStr)] string serviceAgentName,
                                         [MarshalAs(UnmanagedType.LPWStr)] string type,
                                         [MarshalAs(UnmanagedType.LPWStr)] string message);

        public ServiceAgentChannel(Type dtoType, Type agentNameType) 
            : base(dtoType, agentNameType)
        {}

        public override bool PInvokeChannelBind(string serviceAgentName, PInvokeChannelDelegate pfn)
        {
            return Bind(serviceAgentName, pfn);
        }

        public override bool PInvokeChannelMessage(string serviceAgentName, string type, string message)
        {
            return InvokeMessage(serviceAgentName, type, message);
        }
     }
}
