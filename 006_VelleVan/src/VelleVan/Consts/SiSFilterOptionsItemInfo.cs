/*
 * Serializable list item holding one filter option and whether it is checked, as a nullable flag.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSFilterOptionsItemInfo : SiSListItemInfoBase
    {
        public SiEFilterOption m_eFilterOption;
        public bool? m_tsChecked;

        public SiSFilterOptionsItemInfo()
        {
        }
    }
}
