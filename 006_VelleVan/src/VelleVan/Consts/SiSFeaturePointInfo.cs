/*
 * Serializable list item for one feature point with a name and help text, plus an interocular
 * distance range paired with a nullable show flag.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSFeaturePointInfo : SiSListItemInfoBase
    {
        public SiEFeaturePoint m_eFeaturePoint;
        public string m_sFeaturePointName;
        public string m_sHelpText;
        public bool? m_tsShowInterocularDistance;
        public SiSRangeInfo m_InterocularDistance;

        public SiSFeaturePointInfo()
        {
        }
    }
}
