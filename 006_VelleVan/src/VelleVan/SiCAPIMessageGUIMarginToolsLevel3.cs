/*
 * Handler for the margin-tools message. proxy takes a pointer to the native message and reads its
 * payload. It reads that payload as MarginToolListNative and converts it with NSCnv.toCS into the
 * toolList of a new SMarginToolListMsgData. It then passes that object to the registered
 * MsgDelegate. Errors from conversion or from the callback are logged and forwarded to OnError.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUIMarginToolsLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public class SiCAPIMessageGUIMarginToolsLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        /// <summary>
        /// Callback shape that subscribers register; it receives the converted tool list.
        /// </summary>
        public delegate void MsgDelegate(VelleVan.Consts.SMarginToolListMsgData rData);
        /// <summary>
        /// Unsafe because it receives the native message pointer.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUIMarginToolsLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        /// <summary>
        /// Virtual per-message entry; the try also covers the subscriber's callback.
        /// </summary>
        protected virtual unsafe void proxy(SiCRTMessageGUIMarginToolsLevel3* rMessage)
        {
            try
            {
                // Nothing is built or converted without a subscriber.
                if (GetDelegate() != null)
                {
                    VelleVan.Consts.SMarginToolListMsgData l_Data;
                    // This pointer is the native SMarginToolListMsgData type, not the managed
                    // class of the same name in VelleVan.Consts.
                    SMarginToolListMsgData* l_Message = rMessage->GetData();
                    // A new container for each message, so callbacks never receive a shared
                    // instance.
                    l_Data = new VelleVan.Consts.SMarginToolListMsgData();
                    // toolList is the only field filled; the list comes from reading the payload
                    // as MarginToolListNative.
                    l_Data.toolList = NSCnv.toCS((MarginToolListNative*)l_Message);
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // Logged, then forwarded to OnError instead of propagating.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUIMarginToolsLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
