using System;
using System.Collections.Generic;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SToolInfo
    {
        /// <summary>
        /// Restoration tool this entry controls, identified by its level-3 restoration message
        /// value.
        /// </summary>
        public EWorkflowMessageMapLevel3Restoration eMessage;
        public bool bVisible;
        public bool bEnabled;
        /* #PROTECTED_REGION ID(SToolInfo) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SToolInfo

    /* #[[_DataType_]]# */
    [Serializable]
    public class SToolListMsgData
    {
        public List<SToolInfo> toolList;
        /// <summary>
        /// Range settings for a slider shown with the tool list.
        /// </summary>
        public SiSRangeInfo sliderInfo;
        /* #PROTECTED_REGION ID(SToolListMsgData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SToolListMsgData
} // namespace VelleVan.Consts
