/*
 * Serializable list item for one model analysis entry: an item type, a title and a help text.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSModelAnalysisItemInfo : SiSListItemInfoBase
    {
        public SiEModelAnalysisItemType m_eItemType;
        public string m_sTitle;
        public string m_sHelpText;

        public SiSModelAnalysisItemInfo()
        {
        }
    }
}
