/*
 * Forwards a native enable-window message for Level2 Acquisition elements to a managed MsgDelegate
 * that takes the element and one enable flag. CreateProxy gives out proxy as a MsgProxy with its
 * bool marshalled as one byte. Post accepts only a boxed EWorkflowMessageMapLevel2Acquisition, and
 * GetElement reads the element from the native message.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using VelleVan.Consts;

namespace VelleVan
{
    public partial class SiCAPIMessageGUIEnableWindowCAILevel2 : SiCAPIMessageHandlerImpl
    {
        public override void Post(object obj)
        {
            if (obj.GetType() == typeof(EWorkflowMessageMapLevel2Acquisition))
                Post((EWorkflowMessageMapLevel2Acquisition)obj);
            else
                throw new ArgumentException();
        }

        public EWorkflowMessageMapLevel2Acquisition GetElement()
        {
            // unsafe is needed only to dereference m_pMessage. The result is cast to
            // EWorkflowMessageMapLevel2Acquisition without range checking.
            unsafe
            {
                return (EWorkflowMessageMapLevel2Acquisition)m_pMessage->GetElement();
            }
        }

        public delegate void MsgDelegate(
            VelleVan.Consts.EWorkflowMessageMapLevel2Acquisition eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow
        );

        public delegate void MsgProxy(
            EWorkflowMessageMapLevel2Acquisition eElement,
            [MarshalAs(UnmanagedType.U1)] bool bEnableWindow
        );

        protected override Delegate CreateProxy()
        {
            return new SiCAPIMessageGUIEnableWindowCAILevel2.MsgProxy(this.proxy);
        }

        protected virtual void proxy(
            EWorkflowMessageMapLevel2Acquisition eElement,
            [MarshalAs(UnmanagedType.U1)] System.Boolean bEnableWindow
        )
        {
            try
            {
                if (this.GetDelegate() != null)
                {
                    ((MsgDelegate)this.GetDelegate())((VelleVan.Consts.EWorkflowMessageMapLevel2Acquisition)eElement, bEnableWindow);
                }


            }
            catch (Exception e)
            {
                // Debug.WriteLine compiles away outside DEBUG builds, so OnError is the only
                // report in release builds. The exception does not leave the callback.
                Debug.WriteLine(e);
                this.OnError(e);
            }
        }

    }
}
