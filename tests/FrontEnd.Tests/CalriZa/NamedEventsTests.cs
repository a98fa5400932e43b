/*
 * Checks that NamedEvents.OpenOrWait finds an event made by NamedEvents.OpenOrCreate, both when it
 * already exists and when another thread creates it about half a second later, and that it returns
 * null when nobody creates it. Each run uses a fresh GUID-based name, so runs never meet each
 * other's events.
 */
using System;
using System.Threading;
using MiviTor;
using Xunit;

namespace FrontEnd.Tests.CalriZa
{
    public class NamedEventsTests
    {
        [Fact]
        public void EventCreatedByOneCallIsFoundByOpenOrWait()
        {
            string name = "FrontEndTest_" + Guid.NewGuid().ToString("N");
            using (EventWaitHandle created = NamedEvents.OpenOrCreate(name, false, EventResetMode.ManualReset))
            using (EventWaitHandle found = NamedEvents.OpenOrWait(name))
            {
                Assert.NotNull(found);
                // Setting the event through the opened handle and then seeing the creator's handle
                // signaled shows that both handles refer to one named event.
                found.Set();
                Assert.True(created.WaitOne(1000));
            }

            // An event another thread creates a few hundred milliseconds later is still found.
            EventWaitHandle late = null;
            var creator = new Thread(() => { Thread.Sleep(500); late = NamedEvents.OpenOrCreate(name + "_late", false, EventResetMode.ManualReset); });
            creator.Start();
            using (EventWaitHandle found = NamedEvents.OpenOrWait(name + "_late"))
                Assert.NotNull(found);
            // Join before Dispose, because late is only assigned on the creator thread.
            creator.Join();
            late.Dispose();
        }

        [Fact]
        public void OpenOrWaitGivesNullWhenNoOneCreatesTheEvent()
        {
            Assert.Null(NamedEvents.OpenOrWait("FrontEndTest_" + Guid.NewGuid().ToString("N")));
        }
    }
}
