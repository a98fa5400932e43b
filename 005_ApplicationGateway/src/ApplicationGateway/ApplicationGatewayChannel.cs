/*
 * Connects a filter channel to the native ServiceGateway library: each override forwards binding
 * or message sending straight to the matching exported function and returns its result.
 */
using System;
using System.Runtime.InteropServices;
using PInvoke;

namespace ApplicationGateway
{
    internal class ApplicationGatewayChannel : PInvokeChannel
    {
        private const string ServiceGateway = "ServiceGateway.dll";

        /// <summary>
        /// Strings cross as UTF-16 wide pointers, and the bool result uses the default P/Invoke
        /// marshaling as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport(ServiceGateway, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Bind([MarshalAs(UnmanagedType.LPWStr)] string serviceAgentName, PInvokeChannelDelegate pfn);

        [DllImport(ServiceGateway, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool InvokeMessage([MarshalAs(UnmanagedType.LPWStr)] string serviceAgentName, [MarshalAs(UnmanagedType.LPWStr)] string type, [MarshalAs(UnmanagedType.LPWStr)] string message);
         
        /// <summary>
        /// Both types are passed unchanged to the base channel.
        /// </summary>
        public ApplicationGatewayChannel(Type dtoType, Type agentNameType) : base(dtoType, agentNameType)
        {

        }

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
