using System;
using System.Collections.Generic;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SMarginToolInfo
    {
        /// <summary>
        /// Margin tool this entry controls, matched by its level-3 margin message value.
        /// </summary>
        public EWorkflowMessageMapLevel3Margin eMessage;
        /// <summary>
        /// Visibility and enabled state are separate, so a tool can be shown but greyed out.
        /// </summary>
        public bool bVisible;
        public bool bEnabled;
        /* #PROTECTED_REGION ID(SMarginToolInfo) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SMarginToolInfo

    /* #[[_DataType_]]# */
    [Serializable]
    public class SMarginToolListMsgData
    {
        /// <summary>
        /// Filled by the margin tools handler from the native tool list.
        /// </summary>
        public List<SMarginToolInfo> toolList;
        /* #PROTECTED_REGION ID(SMarginToolListMsgData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SMarginToolListMsgData
} // namespace VelleVan.Consts
