/*
 * Handler for the GUICAD set-value message, bound by its generic base to SiSSetValueMsgData; it
 * declares the pointer-taking proxy delegate and the factory that builds it.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUICADSetValueLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public partial class SiCAPIMessageGUICADSetValueLevel3 : SiCAPIMessageHandler<VelleVan.Consts.SiSSetValueMsgData>
    {
        #region Public Delegates
        /// <summary>
        /// Takes a raw pointer to the native message struct, which is why the delegate is unsafe.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUICADSetValueLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        /// <summary>
        /// Each call creates a new MsgProxy bound to this instance's proxy method.
        /// </summary>
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUICADSetValueLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
