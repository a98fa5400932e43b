/*
 * Handler for the restoration-created init message. MsgDelegate is the managed callback that takes
 * SiSRestorationElementSelectionCtrlInitMsgData, a message type plus element list. MsgProxy is the
 * pointer-taking shape that CreateProxy builds.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUIRestorationCreatedInitLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUIRestorationCreatedInitLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        /// <summary>
        /// Subscribers register this shape to receive the element list with its message type.
        /// </summary>
        public delegate void MsgDelegate(VelleVan.Consts.SiSRestorationElementSelectionCtrlInitMsgData rData);
        /// <summary>
        /// Unsafe: its parameter is a pointer to the native message.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUIRestorationCreatedInitLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        /// <summary>
        /// Each call binds a new MsgProxy to this instance's proxy.
        /// </summary>
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUIRestorationCreatedInitLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
