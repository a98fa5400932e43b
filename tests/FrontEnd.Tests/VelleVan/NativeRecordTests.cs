/*
 * Reaches internal static members of the VelleVan assembly's Module1 through reflection to test
 * its native-memory helpers. One test checks that chunks pushed onto an event-node chain are
 * counted and all freed again. The other checks that portal records in unmanaged memory convert to
 * managed structures. Each test allocates its own unmanaged buffers with Marshal and frees them
 * itself.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace FrontEnd.Tests.VelleVan
{
    // Module1 and the record owners are internal; pointers go in as IntPtr.
    public class NativeRecordTests
    {
        /// <summary>
        /// The assembly is located through a public type it contains.
        /// </summary>
        private static readonly Assembly VelleVanAssembly = typeof(global::VelleVan.SiCAPIMessageManager).Assembly;
        private static readonly Type Module1 = VelleVanAssembly.GetType("Module1");

        private static object Call(string name, params object[] args)
        {
            // Finds a static non-public method by name and invokes it with no target.
            return Module1.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        private static int AllocatedBlocks()
        {
            // Tests compare differences in this counter, so allocations made elsewhere in the
            // process before the test do not matter.
            return (int)Module1.GetField("s_nAllocatedBlocks", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void FreeEventNodeChainFreesEveryChunkPushedOntoTheChain()
        {
            // Pointer-sized cell holding the chain head, starting at zero for an empty chain.
            IntPtr head = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(head, IntPtr.Zero);
            int before = AllocatedBlocks();

            Call("AllocateEventNodeChunks", head, 10u);
            Call("AllocateEventNodeChunks", head, 0u);
            Call("AllocateEventNodeChunks", head, 2u);
            // Three calls add only two blocks: a request for zero chunks is expected to allocate
            // nothing.
            Assert.Equal(before + 2, AllocatedBlocks());

            // The head is read from the cell after all pushes; freeing from it must bring the
            // counter back to its starting value.
            Call("FreeEventNodeChain", Marshal.ReadIntPtr(head));
            Assert.Equal(before, AllocatedBlocks());
            Marshal.FreeHGlobal(head);
        }

        [Fact]
        public void PortalRecordsMarshalTriStatesAndCopyTheirText()
        {
            IntPtr item = Marshal.AllocHGlobal(20);
            // Five 32-bit ints fill the 20 bytes; the asserts expect a message action followed by
            // tri-state flags, one of which comes back null.
            int[] head = { 1, 0, 5, -1, 1 };
            Marshal.Copy(head, 0, item, head.Length);

            var config = (global::VelleVan.Consts.SiSPortalComConfiguration)Call("MarshalPortalComConfiguration", item);

            Assert.Equal(global::VelleVan.Consts.SiEMessageAction.eMA_Create, config.eMsgAction);
            Assert.Null(config.isVisible);
            Assert.True(config.isEnabled);
            Assert.False(config.isSelected);
            Assert.True(config.m_bHighlight);

            // A null string pointer must yield a null GUID rather than an empty string.
            Marshal.WriteIntPtr(item, IntPtr.Zero);
            Assert.Null(((global::VelleVan.Consts.SiSPortalComDongleInfo)Call("MarshalPortalComDongleInfo", item)).m_sGUID);
            IntPtr text = Marshal.StringToHGlobalUni("6F9619FF-8B86");
            Marshal.WriteIntPtr(item, text);
            // The text is UTF-16 from StringToHGlobalUni and is freed only after the record is
            // built, so the record must hold its own copy.
            Assert.Equal("6F9619FF-8B86", ((global::VelleVan.Consts.SiSPortalComDongleInfo)Call("MarshalPortalComDongleInfo", item)).m_sGUID);
            Marshal.FreeHGlobal(text);
            Marshal.FreeHGlobal(item);
        }
    }
}
