using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dto;
using global::PInvoke;
using Xunit;
using HandlerPriority = global::PInvoke.Register.HandlerPriority;

namespace FrontEnd.Tests.PInvoke
{
    [Collection("NativeGateway")]
    public class PInvokeFilterTests
    {
        private class TestChannel : PInvokeChannel
        {
            [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
            private static extern bool Bind([MarshalAs(UnmanagedType.LPWStr)] string serviceAgentName, PInvokeChannelDelegate pfn);

            [DllImport("ServiceGateway.dll", CallingConvention = CallingConvention.Cdecl)]
            private static extern bool InvokeMessage([MarshalAs(UnmanagedType.LPWStr)] string serviceAgentName, [MarshalAs(UnmanagedType.LPWStr)] string type, [MarshalAs(UnmanagedType.LPWStr)] string message);

            private readonly bool _bind;

            public TestChannel(bool bind) : base(typeof(CDtoError), typeof(TestFilter))
            {
                _bind = bind;
            }

            public override bool PInvokeChannelBind(string serviceAgentName, PInvokeChannelDelegate pfn)
            {
                // The && short-circuits, so with _bind false the native Bind is never called and
                // the filter stays unbound.
                return _bind && Bind(serviceAgentName, pfn);
            }

            public override bool PInvokeChannelMessage(string serviceAgentName, string type, string message)
            {
                return InvokeMessage(serviceAgentName, type, message);
            }
        }

        private class TestFilter : PInvokeFilter
        {
            public readonly List<KeyValuePair<object, IDto>> Calls = new List<KeyValuePair<object, IDto>>();

            public TestFilter(bool bind) : base(new TestChannel(bind))
            {
                // Get gets two handlers with opposite priorities, registered lowest first, so the
                // order of the calls shows sorting by priority, not by registration; Put gets one
                // with the default priority.
                Register(Record, HttpVerbs.Get, HandlerPriority.Lowest);
                Register(Record, HttpVerbs.Get, HandlerPriority.Highest);
                Register(Record, HttpVerbs.Put);
            }

            private void Record(object sender, HandlerEventArgs e)
            {
                // The first test shows that the sender passed here is the handler's priority,
                // which is what lets it check the call order.
                Calls.Add(new KeyValuePair<object, IDto>(sender, e.Value));
            }
        }

        [Fact]
        public void RequestReachesHandlersOfItsVerbHighestPriorityFirst()
        {
            var filter = new TestFilter(true);
            // Non-ASCII text checks that the payload survives the Unicode marshalling into native
            // code and back.
            var payload = MessageSerializer.Serialize(new CDtoError { Id = 7, ErrorText = "Grüße €" }, false);

            Assert.Equal(1, NativeGateway.Dispatch("TestFilter", "Get", payload));

            Assert.Equal(new object[] { HandlerPriority.Highest, HandlerPriority.Lowest }, filter.Calls.ConvertAll(c => c.Key));
            var error = Assert.IsType<CDtoError>(filter.Calls[0].Value);
            Assert.Equal(7, error.Id);
            Assert.Equal("Grüße €", error.ErrorText);
        }

        [Fact]
        public void UnknownVerbRunsNoHandlerAndEmptyPayloadGivesNullDto()
        {
            var filter = new TestFilter(true);

            // No handler is registered for Delete, so nothing is recorded.
            NativeGateway.Dispatch("TestFilter", "Delete", "");
            Assert.Empty(filter.Calls);

            NativeGateway.Dispatch("TestFilter", "Put", "");
            // An empty payload still reaches the Put handler, with a null DTO.
            Assert.Null(Assert.Single(filter.Calls).Value);
        }

        [Fact]
        public void SendWhileNotBoundReachesNothing()
        {
            var filter = new TestFilter(false);
            // InvokeCount counts messages the native side received; an unchanged count shows Send
            // stopped before reaching it.
            var before = NativeGateway.InvokeCount();

            filter.Send(new CDtoError { Id = 1 });

            Assert.Equal(before, NativeGateway.InvokeCount());
        }
    }
}
