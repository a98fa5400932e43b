/*
 * Serializable list item for one restoration element in the case details, holding the current
 * choice for each setting next to the list of choices it may take. The restoration type, design
 * mode, base plate, scanbody type, Ti-base company and Ti scan each have a matching m_aAvailable
 * list, and three nullable flags carry its view state.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSCaseDetailsRestorationElementInfo : SiSListItemInfoBase
    {
        public string m_sRestorationElementID;
        public int m_nToothNumber;
        public EInterfaceRestorationType m_eRestorationType;
        public EInterfaceRestorationDesignMode m_eDesignMode;
        public SiSModelGenBasePlateInfo m_basePlate;
        public SiSScanbodyTypeInfo m_scanbodyType;
        public SiSTiBaseCompanyInfo m_tiBaseCompany;
        public SiSTiScanInfo m_tiScan;
        /// <summary>
        /// Nullable, so null stays distinct from an explicit false.
        /// </summary>
        public bool? m_tsIsDeleteVisible;
        public bool? m_tsIsInEditMode;
        public bool? m_tsIsReducedView;
        public List<EInterfaceRestorationType> m_aAvailableRestorationTypes;
        public List<EInterfaceRestorationDesignMode> m_aAvailableDesignModes;
        public List<SiSModelGenBasePlateInfo> m_aAvailableBasePlates;
        public List<SiSScanbodyTypeInfo> m_aAvailableScanbodyTypes;
        public List<SiSTiBaseCompanyInfo> m_aAvailableTiBaseCompanies;
        public List<SiSTiScanInfo> m_aAvailableTiScans;

        /// <summary>
        /// Sets the ID to the "##ignore##" sentinel and both enums to their Unknown members; the
        /// tooth number is 0, and the lists and option objects stay null.
        /// </summary>
        public SiSCaseDetailsRestorationElementInfo()
        {
            this.m_sRestorationElementID = "##ignore##";
            this.m_nToothNumber = 0;
            this.m_eDesignMode = EInterfaceRestorationDesignMode.eIRDM_Unknown;
            this.m_eRestorationType = EInterfaceRestorationType.eIRT_RestorationUnknown;
        }
    }
}
