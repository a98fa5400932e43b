// Example host: initialises the message manager, registers GUI delegates, lets the CAD core
// stand-in deliver an enable-window and a data message, and posts one message back.
using System;
using VelleVan;
using VelleVan.Consts;

public static class Program
{
    public static int Main()
    {
        // Set first, so the error callback is in place before InitInstance and any handler call
        // below. Each error prints its sender and the exception's message.
        SiCAPIMessageHandlerBase.SetErrorCallback((sender, e) => Console.WriteLine("Error from " + sender + ": " + e.GetException().Message));
        SiCAPIMessageManager manager = SiCAPIMessageManager.Instance;
        Console.WriteLine("InitInstance: " + manager.InitInstance());

        // GetHandler looks a handler up by its type and returns it untyped, so it is cast to the
        // concrete class to reach Register with that class's own delegate type.
        var admin = (SiCAPIMessageGUIEnableWindowAdministrationLevel2)manager.GetHandler(typeof(SiCAPIMessageGUIEnableWindowAdministrationLevel2));
        admin.Register(new SiCAPIMessageGUIEnableWindowAdministrationLevel2.MsgDelegate((eElement, bEnable, bVisible) =>
            Console.WriteLine("EnableWindow: {0} enable={1} visible={2}", eElement, bEnable, bVisible)));

        var control = (SiCAPIMessageGUIControlLevel3)manager.GetHandler(typeof(SiCAPIMessageGUIControlLevel3));
        // The delegate is typed by SiSMessageGUIControlData from VelleVan.Consts, which matches
        // the m_Data record filled below.
        control.Register(new SiCAPIMessageHandler<VelleVan.Consts.SiSMessageGUIControlData>.MsgDelegate(data =>
            Console.WriteLine("Control: " + data)));

        // The CAD core's part.
        SiCRTMessageCore.DeliverEnableWindow("SiCRTMessageGUIEnableWindowAdministrationLevel2",
            (int)EWorkflowMessageMapLevel2Administration.eWMML2A_CaseOpen, true, false);
        // The target fields are given as plain numbers, and the action is the SiEMessageAction
        // value cast to int.
        var message = new SiCRTMessageGUIControlLevel3();
        message.m_Data.m_eTarget = 4;
        message.m_Data.m_eTargetKind = 2;
        message.m_Data.m_uiTargetID = 17;
        message.m_Data.m_eMsgAction = (int)SiEMessageAction.eMA_Create;
        // Deliver returns a result that is printed, so the output shows how the core's delivery of
        // the control message went.
        Console.WriteLine("Delivered: " + SiCRTMessageCore.Deliver(message));

        // GUI -> CAPI.
        admin.Post((object)EWorkflowMessageMapLevel2Administration.eWMML2A_CaseOpen);
        // Reads the first entry the core recorded, which holds what admin.Post passed on.
        Console.WriteLine("Posted to core: " + SiCRTMessageCore.Posted[0]);
        Console.WriteLine("Stored element: " + admin.GetElement());

        // After ExitInstance the same kind of enable-window delivery is tried again, and its
        // result is printed to show what the core gets once the manager has been shut down.
        manager.ExitInstance();
        Console.WriteLine("Delivered after ExitInstance: " + SiCRTMessageCore.DeliverEnableWindow(
            "SiCRTMessageGUIEnableWindowAdministrationLevel2", 1, true, true));
        return 0;
    }
}
