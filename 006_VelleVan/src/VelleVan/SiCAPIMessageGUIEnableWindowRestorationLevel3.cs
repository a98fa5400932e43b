/*
 * Handler for the restoration workflow's enable-window message, carrying an
 * EWorkflowMessageMapLevel3Restoration element and a bool. proxy receives both values directly and
 * forwards them to the registered MsgDelegate without conversion. Post takes only a boxed value of
 * exactly that enum type and rejects all others with ArgumentException. GetElement reads the
 * element out of the native message held in m_pMessage.
 */
using System;
using System.Runtime.InteropServices;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUIEnableWindowRestorationLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUIEnableWindowRestorationLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        /// <summary>
        /// The U1 attribute makes the bool one byte wide when marshaled, not the default four-byte
        /// BOOL.
        /// </summary>
        public delegate void MsgDelegate(VelleVan.Consts.EWorkflowMessageMapLevel3Restoration eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);
        /// <summary>
        /// Matches MsgDelegate so arguments pass through untouched.
        /// </summary>
        public delegate void MsgProxy(EWorkflowMessageMapLevel3Restoration eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);
        #endregion Public Delegates

        #region Public Methods
        public override void Post(object obj)
        {
            // Only an exact match of the boxed type passes; an int with a valid value does not. A
            // null obj throws NullReferenceException from GetType.
            if (obj.GetType() == typeof(VelleVan.Consts.EWorkflowMessageMapLevel3Restoration))
            {
                // Unboxes and passes the value on as the restoration enum.
                Post((VelleVan.Consts.EWorkflowMessageMapLevel3Restoration)obj);
            }
            else
            {
                // ArgumentException carries no message text.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Assumes m_pMessage holds a SiCRTMessageGUIEnableWindowRestorationLevel3 and casts
        /// without checking.
        /// </summary>
        public unsafe VelleVan.Consts.EWorkflowMessageMapLevel3Restoration GetElement()
        {
            return (VelleVan.Consts.EWorkflowMessageMapLevel3Restoration)(((SiCRTMessageGUIEnableWindowRestorationLevel3*)m_pMessage)->eElement);
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Plain delegate, because MsgProxy takes values rather than a pointer.
        /// </summary>
        protected override Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        protected virtual void proxy(EWorkflowMessageMapLevel3Restoration eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow)
        {
            try
            {
                // A missing callback drops the message silently.
                if (GetDelegate() != null)
                {
                    ((MsgDelegate)GetDelegate())((VelleVan.Consts.EWorkflowMessageMapLevel3Restoration)eElement, bEnableWindow);
                }
            }
            catch (Exception e)
            {
                // Errors, including ones from the callback, are logged and then handed to OnError.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUIEnableWindowRestorationLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
