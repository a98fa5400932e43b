/*
 * Passes a native GUI enable-window message for Level2 Administration elements on to a managed
 * callback. CreateProxy wraps proxy in a MsgProxy, whose signature marshals both flags as single
 * bytes. When proxy runs, it forwards the element and the two flags to the registered MsgDelegate
 * and sends any exception to OnError. Post accepts only a boxed
 * EWorkflowMessageMapLevel2Administration, and GetElement reads the element back from the native
 * message.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using VelleVan.Consts;

namespace VelleVan
{
    public partial class SiCAPIMessageGUIEnableWindowAdministrationLevel2 : SiCAPIMessageHandlerImpl
    {
        public override void Post(object obj)
        {
            // The exact-type test means a null obj fails at GetType with NullReferenceException.
            // Any other type, such as a plain int, raises ArgumentException.
            if (obj.GetType() == typeof(EWorkflowMessageMapLevel2Administration))
                Post((EWorkflowMessageMapLevel2Administration)obj);
            else
                throw new ArgumentException();
        }

        public EWorkflowMessageMapLevel2Administration GetElement()
        {
            unsafe
            {
                return (EWorkflowMessageMapLevel2Administration)m_pMessage->GetElement();
            }
        }

        public delegate void MsgDelegate(
            VelleVan.Consts.EWorkflowMessageMapLevel2Administration eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow,
            [MarshalAs(UnmanagedType.U1)] bool bIsVisible
        );

        public delegate void MsgProxy(
            EWorkflowMessageMapLevel2Administration eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow,
            [MarshalAs(UnmanagedType.U1)] bool bIsVisible
        );

        protected override Delegate CreateProxy()
        {
            return new SiCAPIMessageGUIEnableWindowAdministrationLevel2.MsgProxy(this.proxy);
        }

        protected virtual void proxy(
            EWorkflowMessageMapLevel2Administration eElement,
            [MarshalAs(UnmanagedType.U1)] System.Boolean bEnableWindow,
            [MarshalAs(UnmanagedType.U1)] System.Boolean bIsVisible
        )
        {
            try
            {
                // The cast to MsgDelegate is inside the try. A registered delegate of another type
                // therefore ends in OnError instead of reaching the native caller.
                if (this.GetDelegate() != null)
                {
                    ((MsgDelegate)this.GetDelegate())((VelleVan.Consts.EWorkflowMessageMapLevel2Administration)eElement, bEnableWindow, bIsVisible);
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
