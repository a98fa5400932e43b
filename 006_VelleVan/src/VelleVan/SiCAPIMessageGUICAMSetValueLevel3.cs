/*
 * Handler for the GUICAM set-value message, bound by its generic base to SiSCAMSetValueMsgData; it
 * declares only the pointer-taking proxy delegate and its factory.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUICAMSetValueLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUICAMSetValueLevel3 : SiCAPIMessageHandler<VelleVan.Consts.SiSCAMSetValueMsgData>
    {
        #region Public Delegates
        /// <summary>
        /// Unsafe because it receives a pointer to the native message struct.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUICAMSetValueLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        /// <summary>
        /// Builds a fresh MsgProxy over this instance's proxy each time.
        /// </summary>
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUICAMSetValueLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
