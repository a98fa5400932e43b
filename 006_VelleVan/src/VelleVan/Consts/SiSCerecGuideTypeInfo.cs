/*
 * Serializable list item carrying one guide type, whose field is tagged with eCGT_Ignore as its
 * ignore value.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSCerecGuideTypeInfo : SiSListItemInfoBase
    {
        [SiCIgnoreValue(SiECerecGuideType.eCGT_Ignore)]
        public SiECerecGuideType m_eCerecGuideType;

        public SiSCerecGuideTypeInfo()
        {
        }
    }
}
