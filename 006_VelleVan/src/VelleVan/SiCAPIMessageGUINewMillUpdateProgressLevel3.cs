/*
 * Handler for the new-mill update-progress message, bound by its base to
 * SiSNewMillUpdateProgressParams. On each message with a registered callback, proxy copies the
 * native message into m_pMessage, converts the incoming payload with NSCnv.toCS and passes the
 * managed progress record to MsgDelegate. Exceptions are logged and forwarded to OnError.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUINewMillUpdateProgressLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public class SiCAPIMessageGUINewMillUpdateProgressLevel3 : SiCAPIMessageHandler<VelleVan.Consts.SiSNewMillUpdateProgressParams>
    {
        #region Public Delegates
        public unsafe delegate void MsgProxy(SiCRTMessageGUINewMillUpdateProgressLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        /// <summary>
        /// The order is copy, then convert, then call, so m_pMessage already holds this update when
        /// the callback runs.
        /// </summary>
        protected virtual unsafe void proxy(SiCRTMessageGUINewMillUpdateProgressLevel3* rMessage)
        {
            try
            {
                // With no callback the update is neither stored nor converted.
                if (GetDelegate() != null)
                {
                    ((SiCRTMessageGUINewMillUpdateProgressLevel3*)m_pMessage)->copyFrom(rMessage);
                    // Built from rMessage directly. The copied m_pMessage remains even if this
                    // line throws.
                    VelleVan.Consts.SiSNewMillUpdateProgressParams l_Data = NSCnv.toCS(rMessage->GetData());
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // Logged before forwarding, so failures are recorded even if OnError throws.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUINewMillUpdateProgressLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
