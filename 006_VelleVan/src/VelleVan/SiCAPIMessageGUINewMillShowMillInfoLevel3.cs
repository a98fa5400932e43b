/*
 * Handler for the new-mill show-info message, bound by its base to SiSNewMillInfoParams. When a
 * callback is registered, proxy first copies the incoming native message into this handler's own
 * m_pMessage. It then converts the incoming payload with NSCnv.toCS and calls MsgDelegate with the
 * result. Failures are logged and sent to OnError.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUINewMillShowMillInfoLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public class SiCAPIMessageGUINewMillShowMillInfoLevel3 : SiCAPIMessageHandler<VelleVan.Consts.SiSNewMillInfoParams>
    {
        #region Public Delegates
        public unsafe delegate void MsgProxy(SiCRTMessageGUINewMillShowMillInfoLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        /// <summary>
        /// The copy is made before the callback runs, so code reached from the callback can see
        /// this message in m_pMessage.
        /// </summary>
        protected virtual unsafe void proxy(SiCRTMessageGUINewMillShowMillInfoLevel3* rMessage)
        {
            try
            {
                // Without a callback nothing is copied, and m_pMessage keeps its previous content.
                if (GetDelegate() != null)
                {
                    ((SiCRTMessageGUINewMillShowMillInfoLevel3*)m_pMessage)->copyFrom(rMessage);
                    // Conversion reads rMessage, not the copy. The copy stays in m_pMessage even
                    // if this conversion or the callback throws.
                    VelleVan.Consts.SiSNewMillInfoParams l_Data = NSCnv.toCS(rMessage->GetData());
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // Debug output first, then OnError.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUINewMillShowMillInfoLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
