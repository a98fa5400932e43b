/*
 * Serializable list item for a stack legend: file name, thumbnail GUID, auto-print switch,
 * comment, stack type, its SiSStackOrderInfo and the SiSStackJobInfo elements it lists.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSStackLegendInfo : SiSListItemInfoBase
    {
        public string m_sFileName;
        public string m_sGUIDStackThumbnail;
        public bool m_bAutoPrint;
        public SiSStackOrderInfo m_StackOrderInfo;
        public List<SiSStackJobInfo> m_aStackElements;
        public string m_sLegendComment;
        public SiEStackType m_eStackType;

        public SiSStackLegendInfo()
        {
        }
    }
}
