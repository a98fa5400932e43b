/*
 * Handler for the GUICAD tools message: MsgDelegate is the managed callback that gets an
 * SToolListMsgData, and MsgProxy is the pointer-taking shape that CreateProxy builds.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUICADToolsLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUICADToolsLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        /// <summary>
        /// Subscribers register this shape; it gets the tool list together with the slider range
        /// info.
        /// </summary>
        public delegate void MsgDelegate(VelleVan.Consts.SToolListMsgData rData);
        public unsafe delegate void MsgProxy(SiCRTMessageGUICADToolsLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        /// <summary>
        /// Returns a new MsgProxy bound to proxy on every call.
        /// </summary>
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUICADToolsLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
