using System;
using System.Collections.Generic;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSRestorationCreatedUpdateInfo
    {
        /// <summary>
        /// Identifies which created restoration element this visibility, activity and selection
        /// update applies to.
        /// </summary>
        public string sRestorationElementID;
        /// <summary>
        /// Tri-state style flag type rather than bool, so a field can carry more than true or
        /// false.
        /// </summary>
        public ETSCUBoolType eVisible;
        public ETSCUBoolType eActive;
        public ETSCUBoolType eSelected;
        /* #PROTECTED_REGION ID(SiSRestorationCreatedUpdateInfo) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSRestorationCreatedUpdateInfo

    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSRestorationCreatedUpdateData
    {
        /// <summary>
        /// One entry per restoration element whose state changed.
        /// </summary>
        public List<SiSRestorationCreatedUpdateInfo> aElementList;
        /* #PROTECTED_REGION ID(SiSRestorationCreatedUpdateData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSRestorationCreatedUpdateData
} // namespace VelleVan.Consts
