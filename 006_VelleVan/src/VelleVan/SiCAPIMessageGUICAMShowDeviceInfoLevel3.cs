/*
 * Handler for the GUICAM show-device-info message, bound by its generic base to SiSDeviceInfo.
 * proxy reads the native payload, converts it with NSCnv.toCS and calls the registered
 * MsgDelegate. Failures are logged and handed to OnError.
 */
using System;
using VelleVan.Consts;
using NLog;

/* #PROTECTED_REGION ID(_SiCAPIMessageGUICAMShowDeviceInfoLevel3.cs.preamble) ENABLED START */
/* #PROTECTED_REGION END */

namespace VelleVan
{
    /* #[[_Class_]]#_begin <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
    public class SiCAPIMessageGUICAMShowDeviceInfoLevel3 : SiCAPIMessageHandler<VelleVan.Consts.SiSDeviceInfo>
    {
        #region Public Delegates
        /// <summary>
        /// Pointer parameter, so the delegate is unsafe.
        /// </summary>
        public unsafe delegate void MsgProxy(SiCRTMessageGUICAMShowDeviceInfoLevel3* rMessage);
        #endregion Public Delegates

        #region Protected Methods
        protected override unsafe Delegate CreateProxy()
        {
            return new MsgProxy(proxy);
        }

        /// <summary>
        /// Virtual entry point for each incoming message. The subscriber's callback runs inside the
        /// try as well.
        /// </summary>
        protected virtual unsafe void proxy(SiCRTMessageGUICAMShowDeviceInfoLevel3* rMessage)
        {
            try
            {
                // No subscriber means no conversion and no call.
                if (GetDelegate() != null)
                {
                    // Raw pointer to the native SiSDeviceInfo payload.
                    SiSDeviceInfo* l_Message = rMessage->GetData();
                    // Turns the native payload into the managed VelleVan.Consts.SiSDeviceInfo
                    // given to the callback.
                    VelleVan.Consts.SiSDeviceInfo l_Data = NSCnv.toCS(l_Message);
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // Logged first, then forwarded, so errors never leave proxy unless OnError throws.
                System.Diagnostics.Debug.WriteLine(e);
                // Forward exception to the message handling framework
                OnError(e);
            }
        }
        #endregion Protected Methods

        /* #PROTECTED_REGION ID(Class.generated__Section) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiCAPIMessageGUICAMShowDeviceInfoLevel3
    /* #[[_Class_]]#_end <<<<<<<<<<<<<<<<<<<<<<<<<<<<< */
}
