using System;
using System.Runtime.InteropServices;
using Xunit;

namespace FrontEnd.Tests.PInvoke
{
    /// <summary>
    /// The native gateway stand-in's hooks (stubs/ServiceGateway): a request as the native host
    /// sends it, and the last reply an agent gave.
    /// </summary>
    internal static class NativeGateway
    {
        [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int Dispatch(string agent, string verb, string payload);

        [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InvokeCount();

        [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LastAgent();

        [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LastType();

        [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LastMessage();

        public static string Agent { get { return Marshal.PtrToStringUni(LastAgent()); } }
        public static string Type { get { return Marshal.PtrToStringUni(LastType()); } }
        public static string Message { get { return Marshal.PtrToStringUni(LastMessage()); } }
    }

    /// <summary>
    /// Tests that share the native stand-in's state run one after another.
    /// </summary>
    [CollectionDefinition("NativeGateway")]
    public class NativeGatewayCollection
    {
    }
}
