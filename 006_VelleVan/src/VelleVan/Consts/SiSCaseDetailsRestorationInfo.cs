/*
 * Serializable list item for one restoration in the case details, combining its chosen material,
 * top-layer material, mill device, connector design mode, material class and stump and final
 * shades with the lists those choices come from. Each selection field pairs with an m_aAvailable
 * list of the same type, and m_aRestorationElements nests the per-tooth
 * SiSCaseDetailsRestorationElementInfo items. A status icon, a tooltip, a manipulation mode and a
 * group of nullable flags describe how the restoration is shown and whether it is being edited.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSCaseDetailsRestorationInfo : SiSListItemInfoBase
    {
        public string m_sRestorationID;
        public SiSBlockCompanyInfo m_materialCompany;
        public SiSMaterial m_material;
        /// <summary>
        /// A second company and material pair, with its own available lists further down.
        /// </summary>
        public SiSBlockCompanyInfo m_topLayerMaterialCompany;
        public SiSMaterial m_topLayerMaterial;
        public SiSDeviceInfo m_millDevice;
        public EInterfaceRestorationDesignMode m_connectorDesignMode;
        public SiSMaterialClassInfo m_materialClass;
        public SiSShadeGuideInfo m_stumpShadeGuide;
        public SiSShadeColorInfo m_stumpShadeColor;
        public SiSShadeGuideInfo m_finalShadeGuide;
        public SiSShadeColorInfo m_finalShadeColor;
        public SiEStatusIcon m_eRestorationState;
        public string m_sStatusToolTip;
        /// <summary>
        /// The m_ts flags are nullable, so each can be left null instead of set to false; those
        /// ending in Visible follow the state flags.
        /// </summary>
        public bool? m_tsIsMultiLayer;
        public bool? m_tsIsBridge;
        public bool? m_tsIsGingiva;
        public bool? m_tsIsExpanded;
        public bool? m_tsIsReducedView;
        public bool? m_tsIsEditVisible;
        public bool? m_tsIsDeleteVisible;
        public bool? m_tsIsApplyVisible;
        public bool? m_tsIsCancelVisible;
        public bool? m_tsIsMultiLayerVisible;
        public bool? m_tsIsGingivaVisible;
        public bool? m_tsIsDeviceVisible;
        public bool? m_tsIsConnectorDesignModeVisible;
        public bool? m_tsIsMaterialClassVisible;
        public bool? m_tsIsStumpShadeVisible;
        public bool? m_tsIsFinalShadeVisible;
        public bool? m_tsIsInEditMode;
        public List<SiSBlockCompanyInfo> m_aAvailableMaterialCompanies;
        public List<SiSMaterial> m_aAvailableMaterials;
        public List<SiSBlockCompanyInfo> m_aAvailableTopLayerMaterialCompanies;
        public List<SiSMaterial> m_aAvailableTopLayerMaterials;
        public List<SiSDeviceInfo> m_aAvailableDevices;
        public List<EInterfaceRestorationDesignMode> m_aAvailableConnectorDesignModes;
        public List<SiSMaterialClassInfo> m_aAvailableMaterialClasses;
        public List<SiSShadeGuideInfo> m_aAvailableStumpShadeGuides;
        public List<SiSShadeColorInfo> m_aAvailableStumpShadeColors;
        public List<SiSShadeGuideInfo> m_aAvailableFinalShadeGuides;
        public List<SiSShadeColorInfo> m_aAvailableFinalShadeColors;
        /// <summary>
        /// Nested element items, one SiSCaseDetailsRestorationElementInfo each; null until
        /// assigned.
        /// </summary>
        public List<SiSCaseDetailsRestorationElementInfo> m_aRestorationElements;
        public SiEManipulationMode m_eManipulationMode;

        /// <summary>
        /// Sets the status, manipulation mode and connector design mode to their Ignore or Unknown
        /// members and both strings to the "##ignore##" sentinel; objects, lists and flags stay
        /// null.
        /// </summary>
        public SiSCaseDetailsRestorationInfo()
        {
            this.m_eRestorationState = SiEStatusIcon.eSI_Ignore;
            this.m_eManipulationMode = SiEManipulationMode.eMM_Ignore;
            this.m_connectorDesignMode = EInterfaceRestorationDesignMode.eIRDM_Unknown;
            this.m_sRestorationID = "##ignore##";
            this.m_sStatusToolTip = "##ignore##";
        }
    }
}
