/*
 * Serializable list item describing a tooth selector element: a start and stop tooth, its
 * restoration element and bridge IDs, design mode, restoration type, selection mode, and layer
 * data with a current layer index.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSToothSelectorItemInfo : SiSListItemInfoBase
    {
        public SiEToothSelectorMessageMode m_eMessageMode;
        public int m_nStartTooth;
        public int m_nStopTooth;
        public string m_sRestorationElementID;
        public string m_sBridgeID;
        public EInterfaceRestorationDesignMode m_eDesignMode;
        public EInterfaceRestorationType m_eRestorationType;
        public SiEToothSelectorElementSelectionMode m_eSelectionMode;
        /// <summary>
        /// An int index next to the m_layers list; the constructor leaves both unset, so they start
        /// at 0 and null.
        /// </summary>
        public int m_iCurrentLayer;
        public List<SiSLayerInfo> m_layers;
        public bool? m_HasLayerWithRestoration;

        /// <summary>
        /// Sets the message mode, design mode, restoration type and selection mode to their Ignore
        /// or Unknown members, both teeth to 0 and both IDs to the "##ignore##" sentinel.
        /// </summary>
        public SiSToothSelectorItemInfo()
        {
            this.m_eDesignMode = EInterfaceRestorationDesignMode.eIRDM_Unknown;
            this.m_eRestorationType = EInterfaceRestorationType.eIRT_RestorationUnknown;
            this.m_eMessageMode = SiEToothSelectorMessageMode.eTSMM_Ignore;
            this.m_nStartTooth = 0;
            this.m_nStopTooth = 0;
            this.m_sRestorationElementID = "##ignore##";
            this.m_sBridgeID = "##ignore##";
            this.m_eSelectionMode = SiEToothSelectorElementSelectionMode.eTSESM_Ignore;
        }
    }
}
