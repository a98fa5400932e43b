/*
 * Serializable reply item echoing a tooth range and its restoration element and bridge IDs, with a
 * response type.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSToothSelectorItemResponseInfo : SiSListItemInfoBase
    {
        public int m_nStartTooth;
        public int m_nStopTooth;
        public string m_sRestorationElementID;
        public string m_sBridgeID;
        public SiEResponseType m_eResponseType;

        /// <summary>
        /// Same defaults as SiSToothSelectorItemInfo for the shared fields, plus eRT_Ignore for the
        /// response type.
        /// </summary>
        public SiSToothSelectorItemResponseInfo()
        {
            this.m_nStartTooth = 0;
            this.m_nStopTooth = 0;
            this.m_sRestorationElementID = "##ignore##";
            this.m_sBridgeID = "##ignore##";
            this.m_eResponseType = SiEResponseType.eRT_Ignore;
        }
    }
}
