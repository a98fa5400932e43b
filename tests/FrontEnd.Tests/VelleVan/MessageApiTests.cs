/*
 * Tests the VelleVan message API. SiCAPIMessageManager.Instance is one shared manager holding one
 * handler per handler type, and SiCRTMessageCore keeps static state: the native callback
 * registered for each message name and the Posted list. Registering a delegate on a handler
 * installs a callback under the message's name; SiCRTMessageCore.Deliver calls that callback,
 * which converts the raw message into the managed data and calls the delegate. Post and Send go
 * the other way and are recorded in Posted. Since the state is shared, tests unregister what they
 * registered and reset the static error callback in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleVan;
using Xunit;
using Consts = VelleVan.Consts;

namespace FrontEnd.Tests.VelleVan
{
    // One class: the manager is a singleton and the CAD core stand-in is static.
    public class MessageApiTests
    {
        /// <summary>
        /// All tests use the same manager instance, so handlers created by one test are seen by the
        /// others.
        /// </summary>
        private static readonly SiCAPIMessageManager Manager = SiCAPIMessageManager.Instance;

        /// <summary>
        /// GetHandler creates the handler the first time a type is requested and afterwards returns
        /// the same object, so the cast always matches T.
        /// </summary>
        private static T Handler<T>() where T : SiCAPIMessageHandlerBase
        {
            return (T)Manager.GetHandler(typeof(T));
        }

        /// <summary>
        /// Target kind is always 1; the converted data prints as "(target, kind, id), action", for
        /// example "(3, 1, 42), eMA_Create".
        /// </summary>
        private static SiCRTMessageGUIControlLevel3 ControlMessage(int eTarget, uint uiTargetID, Consts.SiEMessageAction eAction)
        {
            var message = new SiCRTMessageGUIControlLevel3();
            message.m_Data.m_eTarget = eTarget;
            message.m_Data.m_eTargetKind = 1;
            message.m_Data.m_uiTargetID = uiTargetID;
            message.m_Data.m_eMsgAction = (int)eAction;
            return message;
        }

        [Fact]
        public void InitInstanceOnlyOnce_ExitInstanceUnregistersAndKeepsHandlers()
        {
            // The first InitInstance returns true and a second one returns false, while IsInited
            // stays true.
            Assert.True(Manager.InitInstance());
            Assert.False(Manager.InitInstance());
            Assert.True(Manager.IsInited());

            var handler = Handler<SiCAPIMessageGUIEnableWindowCADLevel2>();
            handler.Register(new SiCAPIMessageGUIEnableWindowCADLevel2.MsgDelegate((e, b) => { }));
            // Registering a delegate installs a non-zero native callback under the message class
            // name.
            Assert.NotEqual(IntPtr.Zero, SiCRTMessageCore.GetCallback("SiCRTMessageGUIEnableWindowCADLevel2"));

            // ExitInstance removes the native callback and the delegate, but keeps the handler
            // object in the manager.
            Manager.ExitInstance();

            Assert.Equal(IntPtr.Zero, SiCRTMessageCore.GetCallback("SiCRTMessageGUIEnableWindowCADLevel2"));
            Assert.Null(handler.GetDelegate());
            Assert.Same(handler, Handler<SiCAPIMessageGUIEnableWindowCADLevel2>());
        }

        [Fact]
        public void GetHandlerCreatesOneHandlerPerType_RejectsForeignTypesAndDuplicates()
        {
            var first = Manager.GetHandler(typeof(SiCAPIMessageGUIMarginToolsLevel3));
            Assert.IsType<SiCAPIMessageGUIMarginToolsLevel3>(first);
            Assert.Same(first, Manager.GetHandler(typeof(SiCAPIMessageGUIMarginToolsLevel3)));

            // A type that is not a handler is rejected, and so is adding a handler type the
            // manager already holds.
            Assert.Throws<ArgumentException>(() => Manager.GetHandler(typeof(string)));
            Assert.Throws<ArgumentException>(() => Manager.AddHandler(typeof(SiCAPIMessageGUIMarginToolsLevel3)));
        }

        [Fact]
        public void RegisteredDelegateReceivesNativeMessagesConverted()
        {
            var control = Handler<SiCAPIMessageGUIControlLevel3>();
            var received = new List<Consts.SiSMessageGUIControlData>();
            var onControl = new SiCAPIMessageHandler<Consts.SiSMessageGUIControlData>.MsgDelegate(received.Add);
            Assert.True(control.Register(onControl));

            // Deliver returns true because a callback is registered for the message; with none
            // registered it returns false.
            Assert.True(SiCRTMessageCore.Deliver(ControlMessage(3, 42, Consts.SiEMessageAction.eMA_Create)));

            Assert.Single(received);
            Assert.Equal("(3, 1, 42), eMA_Create", received[0].ToString());

            var restoration = Handler<SiCAPIMessageGUIEnableWindowRestorationLevel3>();
            var enabled = new List<string>();
            restoration.Register(new SiCAPIMessageGUIEnableWindowRestorationLevel3.MsgDelegate((e, b) => enabled.Add(e + "=" + b)));
            // Enable-window messages carry an element value and a flag; the delegate receives the
            // element as its enum name, here eWMML3R_ResetElement=True.
            Assert.True(SiCRTMessageCore.DeliverEnableWindow("SiCRTMessageGUIEnableWindowRestorationLevel3",
                (int)Consts.EWorkflowMessageMapLevel3Restoration.eWMML3R_ResetElement, true));
            Assert.Equal(new[] { "eWMML3R_ResetElement=True" }, enabled);

            // Unregistering both handlers here keeps their callbacks from reaching later tests.
            control.Unregister(onControl);
            restoration.UnregisterAll();

            // The delivered message is kept, so a Post hands its element back to the core.
            var device = Handler<SiCAPIMessageGUIDeviceChange>();
            device.Register(new SiCAPIMessageHandler<Consts.SiSDeviceChangeData>.MsgDelegate(d => { }));
            var deviceChange = new SiCRTMessageGUIDeviceChange();
            deviceChange.m_Header.m_eElement = 5;
            Assert.True(SiCRTMessageCore.Deliver(deviceChange));
            // Post with no arguments hands back the element of the last delivered message, so 5
            // shows up in Posted.
            device.Post();
            Assert.Equal(5, SiCRTMessageCore.Posted.Last().Element);
            device.UnregisterAll();
        }

        [Fact]
        public void UnregisterDetachesTheNativeCallback()
        {
            var control = Handler<SiCAPIMessageGUIControlLevel3>();
            int calls = 0;
            var onControl = new SiCAPIMessageHandler<Consts.SiSMessageGUIControlData>.MsgDelegate(d => calls++);
            control.Register(onControl);
            control.Unregister(onControl);

            Assert.Null(control.GetDelegate());
            // After the only delegate is unregistered, Deliver finds no callback and returns
            // false, and the delegate is not called.
            Assert.False(SiCRTMessageCore.Deliver(ControlMessage(1, 1, Consts.SiEMessageAction.eMA_None)));
            Assert.Equal(0, calls);
        }

        [Fact]
        public void DisposedHandlerIsNoLongerCalledByTheCore()
        {
            // A handler type no other test uses: the manager keeps the disposed handler.
            var cam = Handler<SiCAPIMessageGUIEnableWindowCAMLevel2>();
            int calls = 0, errors = 0;
            // Counting errors as well shows that delivering to a disposed handler neither calls
            // the delegate nor reports an error.
            SiCAPIMessageHandlerBase.SetErrorCallback((sender, e) => errors++);
            try
            {
                cam.Register(new SiCAPIMessageGUIEnableWindowCAMLevel2.MsgDelegate((e, b) => calls++));
                cam.Dispose();

                Assert.False(SiCRTMessageCore.DeliverEnableWindow("SiCRTMessageGUIEnableWindowCAMLevel2", 1, true));
            }
            finally
            {
                SiCAPIMessageHandlerBase.SetErrorCallback(null);
            }
            Assert.Equal(0, calls);
            Assert.Equal(0, errors);
        }

        [Fact]
        public void PostStoresTheElementAndHandsItToTheCore_WrongTypeIsRejected()
        {
            var margin = Handler<SiCAPIMessageGUIEnableWindowMarginLevel3>();
            int before = SiCRTMessageCore.Posted.Count;

            // Post stores the element in the handler and records the message name and the
            // element's number in Posted.
            margin.Post((object)Consts.EWorkflowMessageMapLevel3Margin.eWMML3M_Undo);

            var posted = SiCRTMessageCore.Posted.Skip(before).Single();
            Assert.Equal("SiCRTMessageGUIEnableWindowMarginLevel3", posted.Message);
            Assert.Equal((int)Consts.EWorkflowMessageMapLevel3Margin.eWMML3M_Undo, posted.Element);
            Assert.Equal(Consts.EWorkflowMessageMapLevel3Margin.eWMML3M_Undo, margin.GetElement());
            // A plain int is not the handler's enum type, so Post rejects it.
            Assert.Throws<ArgumentException>(() => margin.Post((object)1));

            var jaw = Handler<SiCAPIMessageGUIMarginJawLevel2>();
            var data = new Consts.SiSMessageGUIMarginJawData();
            // Send and then Post each add an entry, so the Send is second to last and flagged
            // IsSend, while the posted data object is the very instance passed in.
            Manager.Send((object)jaw);
            jaw.Post((object)data);
            Assert.Same(data, SiCRTMessageCore.Posted.Last().Data);
            Assert.True(SiCRTMessageCore.Posted[SiCRTMessageCore.Posted.Count - 2].IsSend);
        }

        [Fact]
        public void ExceptionInsideAProxyGoesToTheErrorCallback()
        {
            var errors = new List<Exception>();
            object source = null;
            SiCAPIMessageHandlerBase.SetErrorCallback((sender, e) => { source = sender; errors.Add(e.GetException()); });
            var control = Handler<SiCAPIMessageGUIControlLevel3>();
            var failing = new SiCAPIMessageHandler<Consts.SiSMessageGUIControlData>.MsgDelegate(d => throw new InvalidOperationException("GUI failed"));
            try
            {
                control.Register(failing);
                // Deliver still returns true although the delegate threw: the exception goes to
                // the error callback instead of back to the core.
                Assert.True(SiCRTMessageCore.Deliver(ControlMessage(2, 5, Consts.SiEMessageAction.eMA_None)));
            }
            finally
            {
                control.Unregister(failing);
                SiCAPIMessageHandlerBase.SetErrorCallback(null);
            }

            Assert.Equal("GUI failed", Assert.Single(errors).Message);
            // The handler itself is passed as the sender of the error.
            Assert.Same(control, source);
        }

        [Fact]
        public void DefaultValueFactoryConverts()
        {
            // The text "17" is converted to the int 17, and reading Value a second time gives the
            // same number; with a null value the List<int> type still yields a List<int> instance.
            var factory = new Consts.SiCDefaultValueFactoryAttribute(typeof(int), "17");
            Assert.Equal(17, factory.Value);
            Assert.Equal(17, factory.Value);
            Assert.IsType<List<int>>(new Consts.SiCDefaultValueFactoryAttribute(typeof(List<int>), null).Value);
        }
    }
}
