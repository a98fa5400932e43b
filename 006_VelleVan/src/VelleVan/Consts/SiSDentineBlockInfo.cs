/*
 * Serializable list item for a dentine block, holding shade color lists for its top, center and
 * bottom, an incisal edge range and incisal and cervical color deviations. Each of those last
 * three has its own nullable enabled flag.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSDentineBlockInfo : SiSListItemInfoBase
    {
        public List<SiSBlockShadeColorInfo> m_aTopColors;
        public List<SiSBlockShadeColorInfo> m_aCenterColors;
        public List<SiSBlockShadeColorInfo> m_aBottomColors;
        public SiSRangeInfo m_riIncisalEdge;
        public SiEColorDeviation m_eIncisalDeviation;
        public SiEColorDeviation m_eCervicalDeviation;
        public bool? isIncisalDeviationEnabled;
        public bool? isCervicalDeviationEnabled;
        public bool? isIncisalEdgeEnabled;

        public SiSDentineBlockInfo()
        {
        }
    }
}
