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
            // A GUID in the name keeps this event apart from any other run or process.
            string name = "FrontEndTest_" + Guid.NewGuid().ToString("N");
            using (EventWaitHandle created = NamedEvents.OpenOrCreate(name, false, EventResetMode.ManualReset))
            using (EventWaitHandle found = NamedEvents.OpenOrWait(name))
            {
                Assert.NotNull(found);
                found.Set();
                // Setting the event through the opened handle signals the created one, so both
                // handles refer to the same named event.
                Assert.True(created.WaitOne(1000));
            }
        }

        [Fact]
        public void OpenOrWaitGivesNullWhenNoOneCreatesTheEvent()
        {
            Assert.Null(NamedEvents.OpenOrWait("FrontEndTest_" + Guid.NewGuid().ToString("N")));
        }
    }
}
