/*
 * Relays a native enable-window message for Level2 Mill elements to a managed MsgDelegate that
 * takes the element and one enable flag. CreateProxy wraps proxy as a MsgProxy with a one-byte
 * bool. Post accepts only a boxed EWorkflowMessageMapLevel2Mill, and GetElement reads the element
 * from the native message.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using VelleVan.Consts;

namespace VelleVan
{
    public partial class SiCAPIMessageGUIEnableWindowCAMLevel2 : SiCAPIMessageHandlerImpl
    {
        public override void Post(object obj)
        {
            // GetType on a boxed enum yields the enum type itself. A boxed
            // EWorkflowMessageMapLevel2Mill therefore passes, and a boxed value of a different
            // enum throws ArgumentException.
            if (obj.GetType() == typeof(EWorkflowMessageMapLevel2Mill))
                Post((EWorkflowMessageMapLevel2Mill)obj);
            else
                throw new ArgumentException();
        }

        public EWorkflowMessageMapLevel2Mill GetElement()
        {
            unsafe
            {
                return (EWorkflowMessageMapLevel2Mill)m_pMessage->GetElement();
            }
        }

        public delegate void MsgDelegate(
            VelleVan.Consts.EWorkflowMessageMapLevel2Mill eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow
        );

        public delegate void MsgProxy(
            EWorkflowMessageMapLevel2Mill eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow
        );

        protected override Delegate CreateProxy()
        {
            return new SiCAPIMessageGUIEnableWindowCAMLevel2.MsgProxy(this.proxy);
        }

        protected virtual void proxy(
            EWorkflowMessageMapLevel2Mill eElement,
            [MarshalAs(UnmanagedType.U1)] System.Boolean bEnableWindow
        )
        {
            try
            {
                if (this.GetDelegate() != null)
                {
                    ((MsgDelegate)this.GetDelegate())((VelleVan.Consts.EWorkflowMessageMapLevel2Mill)eElement, bEnableWindow);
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
