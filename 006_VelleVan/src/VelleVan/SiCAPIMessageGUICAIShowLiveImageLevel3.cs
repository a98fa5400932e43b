/*
 * Handler for the GUICAI show-live-image message. proxy gets a pointer to the native message,
 * converts its payload with NSCnv.toCS into a managed SiSShowLiveImageParams and passes that to
 * the registered MsgDelegate. If no delegate is registered, nothing is converted. Any exception
 * from the conversion or from the callback is written to debug output and passed to OnError
 * instead of propagating.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUICAIShowLiveImageLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public class SiCAPIMessageGUICAIShowLiveImageLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        public delegate void MsgDelegate(VelleVan.Consts.SiSShowLiveImageParams rData);
        public unsafe delegate void MsgProxy(SiCRTMessageGUICAIShowLiveImageLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        /// <summary>
        /// Virtual, so a subclass can change the dispatch. The try block also wraps the
        /// subscriber's own callback.
        /// </summary>
        protected virtual unsafe void proxy(SiCRTMessageGUICAIShowLiveImageLevel3* rMessage)
        {
            try
            {
                // With no subscriber the message is dropped before any conversion.
                if (GetDelegate() != null)
                {
                    // Points into the native message's payload; nothing is converted yet.
                    SiSShowLiveImageParams* l_Message = rMessage->GetData();
                    // The callback receives only this managed object, never the native pointer.
                    VelleVan.Consts.SiSShowLiveImageParams l_Data = NSCnv.toCS(l_Message);
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // The exception is logged before OnError runs, so it is recorded even if OnError
                // throws.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUICAIShowLiveImageLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
