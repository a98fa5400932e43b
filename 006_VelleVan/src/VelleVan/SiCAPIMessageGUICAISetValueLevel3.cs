/*
 * Handler for the GUICAI set-value message, bound by its generic base to SiSCAISetValueMsgData; it
 * declares only the pointer-taking proxy delegate and its factory.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUICAISetValueLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUICAISetValueLevel3 : SiCAPIMessageHandler<VelleVan.Consts.SiSCAISetValueMsgData>
    {
        #region Public Delegates
        /// <summary>
        /// The parameter is a native message pointer, so the delegate must be unsafe.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUICAISetValueLevel3* rMessage);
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
    } // SiCAPIMessageGUICAISetValueLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
