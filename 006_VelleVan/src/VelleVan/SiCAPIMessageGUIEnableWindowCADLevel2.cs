/*
 * Forwards a native enable-window message for CAD elements to a managed MsgDelegate that takes the
 * element and one enable flag. CreateProxy hands out proxy wrapped as a MsgProxy, whose bool is
 * marshalled as one byte. Post accepts only a boxed EWorkflowMessageMapCAD, and GetElement reads
 * the element stored in the native message.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using VelleVan.Consts;

namespace VelleVan
{
    public partial class SiCAPIMessageGUIEnableWindowCADLevel2 : SiCAPIMessageHandlerImpl
    {
        public override void Post(object obj)
        {
            if (obj.GetType() == typeof(EWorkflowMessageMapCAD))
                Post((EWorkflowMessageMapCAD)obj);
            else
                throw new ArgumentException();
        }

        public EWorkflowMessageMapCAD GetElement()
        {
            // The enum cast does no range check, so a native value with no named member comes back
            // unchanged as that number.
            unsafe
            {
                return (EWorkflowMessageMapCAD)m_pMessage->GetElement();
            }
        }

        public delegate void MsgDelegate(
            VelleVan.Consts.EWorkflowMessageMapCAD eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow
        );

        public delegate void MsgProxy(
            EWorkflowMessageMapCAD eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow
        );

        protected override Delegate CreateProxy()
        {
            return new SiCAPIMessageGUIEnableWindowCADLevel2.MsgProxy(this.proxy);
        }

        protected virtual void proxy(
            EWorkflowMessageMapCAD eElement,
            [MarshalAs(UnmanagedType.U1)] System.Boolean bEnableWindow
        )
        {
            try
            {
                // With no delegate registered, the message is dropped silently.
                if (this.GetDelegate() != null)
                {
                    ((MsgDelegate)this.GetDelegate())((VelleVan.Consts.EWorkflowMessageMapCAD)eElement, bEnableWindow);
                }


            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                this.OnError(e);
            }
        }

    }
}
