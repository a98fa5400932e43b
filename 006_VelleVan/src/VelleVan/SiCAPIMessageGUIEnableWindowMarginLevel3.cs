/*
 * Handler for the margin workflow's enable-window message, whose payload is an
 * EWorkflowMessageMapLevel3Margin element plus a bool. Unlike the pointer-based handlers, its
 * proxy takes both values directly, so there is no payload conversion; proxy only forwards them to
 * the registered MsgDelegate. Post accepts only a boxed value of exactly that enum type.
 * GetElement reads the element back out of the stored native message.
 */
using System;
using System.Runtime.InteropServices;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUIEnableWindowMarginLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUIEnableWindowMarginLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        /// <summary>
        /// MarshalAs U1 marshals the bool as a single byte instead of the default four-byte Win32
        /// BOOL.
        /// </summary>
        public delegate void MsgDelegate(VelleVan.Consts.EWorkflowMessageMapLevel3Margin eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);
        /// <summary>
        /// Same parameters as MsgDelegate, so proxy can pass them straight through.
        /// </summary>
        public delegate void MsgProxy(EWorkflowMessageMapLevel3Margin eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);
        #endregion Public Delegates

        #region Public Methods
        public override void Post(object obj)
        {
            // Exact type comparison: a boxed int, or another enum with the same number, is
            // rejected. A null obj throws NullReferenceException from GetType before the check.
            if (obj.GetType() == typeof(VelleVan.Consts.EWorkflowMessageMapLevel3Margin))
            {
                // Unboxes and passes the value on as the enum type.
                Post((VelleVan.Consts.EWorkflowMessageMapLevel3Margin)obj);
            }
            else
            {
                // Every other type ends here, in an ArgumentException with no message.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// m_pMessage must point to a SiCRTMessageGUIEnableWindowMarginLevel3; the cast below is
        /// not checked.
        /// </summary>
        public unsafe VelleVan.Consts.EWorkflowMessageMapLevel3Margin GetElement()
        {
            return (VelleVan.Consts.EWorkflowMessageMapLevel3Margin)(((SiCRTMessageGUIEnableWindowMarginLevel3*)m_pMessage)->eElement);
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// No unsafe needed, since MsgProxy takes plain values, not a message pointer.
        /// </summary>
        protected override Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        protected virtual void proxy(EWorkflowMessageMapLevel3Margin eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow)
        {
            try
            {
                // Without a registered callback the call is ignored.
                if (GetDelegate() != null)
                {
                    ((MsgDelegate)GetDelegate())((VelleVan.Consts.EWorkflowMessageMapLevel3Margin)eElement, bEnableWindow);
                }
            }
            catch (Exception e)
            {
                // Logs, then forwards to OnError, so a callback exception does not propagate.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUIEnableWindowMarginLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
