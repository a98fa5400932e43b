/*
 * Serializable list item that bundles several typed lists, of tool aid, side panel, scanbody,
 * Ti-base, Ti scan, material and material company items, under one list type and string ID. Each
 * list stays null unless assigned, since the empty constructor sets nothing.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSListInfo : SiSListItemInfoBase
    {
        public List<SiSToolAidItemInfo> m_aToolAidItems;
        public List<SiSToolAidAdminItemInfo> m_aToolAidAdminItems;
        public List<SiSSidePanelItemInfo> m_aSidePanelItems;
        public List<SiSScanbodyTypeInfo> m_aScanbodyTypes;
        public List<SiSTiBaseCompanyInfo> m_aTiBaseCompanies;
        public List<SiSTiScanInfo> m_aTiScans;
        public List<SiSMaterial> m_aMaterials;
        public List<SiSBlockCompanyInfo> m_aMaterialCompanies;
        public SiEListType m_eType;
        public string m_sId;

        public SiSListInfo()
        {
        }
    }
}
