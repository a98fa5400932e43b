/*
 * Handler for the restoration-created update message. proxy reads the native payload as
 * NativeBlock32BX and converts it with NSCnv.toCS into the aElementList of a new
 * SiSRestorationCreatedUpdateData. Each element carries visible, active and selected states. The
 * record then goes to the registered MsgDelegate, and errors are logged and forwarded to OnError.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUIRestorationCreatedUpdateLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public class SiCAPIMessageGUIRestorationCreatedUpdateLevel3 : SiCAPIMessageHandlerImpl
    {
        #region Public Delegates
        /// <summary>
        /// Callback shape receiving the per-element update list.
        /// </summary>
        public delegate void MsgDelegate(VelleVan.Consts.SiSRestorationCreatedUpdateData rData);
        /// <summary>
        /// Takes the native message pointer, hence unsafe.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUIRestorationCreatedUpdateLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        /// <summary>
        /// Virtual entry for each update; the subscriber's callback also runs inside the try.
        /// </summary>
        protected virtual unsafe void proxy(SiCRTMessageGUIRestorationCreatedUpdateLevel3* rMessage)
        {
            try
            {
                // No subscriber, no conversion.
                if (GetDelegate() != null)
                {
                    VelleVan.Consts.SiSRestorationCreatedUpdateData l_Data;
                    // Native payload pointer, distinct from the managed class of the same name.
                    SiSRestorationCreatedUpdateData* l_Message = rMessage->GetData();
                    // A fresh record per message, so callbacks do not share state.
                    l_Data = new VelleVan.Consts.SiSRestorationCreatedUpdateData();
                    // aElementList is the only field set; the list is converted after reading the
                    // payload as NativeBlock32BX.
                    l_Data.aElementList = NSCnv.toCS((NativeBlock32BX*)l_Message);
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // Logged, then forwarded, rather than propagating.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUIRestorationCreatedUpdateLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
