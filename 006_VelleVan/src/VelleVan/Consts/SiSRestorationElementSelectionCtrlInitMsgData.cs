using System;
using System.Collections.Generic;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSRestorationElementSelectionCtrlInitMsgData
    {
        /// <summary>
        /// Tells the receiver which kind of selection message this list belongs to.
        /// </summary>
        public ERestorationElementSelectionMessageType eMessageType;
        /// <summary>
        /// Elements offered for selection; the handler fills this from the native payload.
        /// </summary>
        public List<SiSRestorationElementSelectionInfo> aElementList;
        /* #PROTECTED_REGION ID(SiSRestorationElementSelectionCtrlInitMsgData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSRestorationElementSelectionCtrlInitMsgData
} // namespace VelleVan.Consts
