/*
 * Shares a named system-wide EventWaitHandle between processes: OpenOrCreate opens the event or
 * creates it with the given state and reset mode, while OpenOrWait only polls for one created
 * elsewhere and returns null if it never appears.
 */
using System.Threading;

namespace MiviTor {
    public static class NamedEvents {
        public static EventWaitHandle OpenOrCreate(string name, bool initialState, EventResetMode mode) {
            EventWaitHandle waitHandle = null;

            try {
                waitHandle = EventWaitHandle.OpenExisting(name);
            } catch (WaitHandleCannotBeOpenedException ) {
                // If the name appears between the failed open and this call, the existing event is
                // returned and initialState does not apply.
                waitHandle = new EventWaitHandle(initialState, mode, name);
            }

            return waitHandle;
        }

        public static EventWaitHandle OpenOrWait(string name) {
            const int retries = 100;
            const int milisecs = 50;

            EventWaitHandle waitHandle = null;

            // At most retries + 1 = 101 attempts, milisecs apart, about 5 s of waiting.
            for (int retry = retries + 1, i = 0; (null == waitHandle) && (i < retry); i++) {
                try {
                    waitHandle = EventWaitHandle.OpenExisting(name);
                } catch (WaitHandleCannotBeOpenedException) {
                    Thread.Sleep(milisecs);
                }
            }

            return waitHandle;
        }
    }
}
