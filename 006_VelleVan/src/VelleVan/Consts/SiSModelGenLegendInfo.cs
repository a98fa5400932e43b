/*
 * Serializable list item with the legend text for a generated model: external ID, dentist,
 * patient, scan date and technician as strings, plus GUID strings for the full and segmented upper
 * and lower jaws.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSModelGenLegendInfo : SiSListItemInfoBase
    {
        public string m_sExtId;
        public string m_sDentist;
        public string m_sPatient;
        public string m_sScanDate;
        public string m_sTechnician;
        public string m_sGUIDFullUpperJaw;
        public string m_sGUIDFullLowerJaw;
        public string m_sGUIDSegmentedUpperJaw;
        public string m_sGUIDSegmentedLowerJaw;

        public SiSModelGenLegendInfo()
        {
        }
    }
}
