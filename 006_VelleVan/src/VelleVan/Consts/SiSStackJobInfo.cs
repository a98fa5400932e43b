/*
 * Serializable list item for one job in a stack: who and what it is for, the restoration element,
 * tooth and material it concerns, its status, export data, the mill device type and its block
 * dimensions. Three enums carry SiCIgnoreValue tags naming their ignore members. The constructor
 * assigns nothing, so the enums start at their zero values, strings at null and numbers at 0.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSStackJobInfo : SiSListItemInfoBase
    {
        public SiEJobListMessageMode m_eMessageMode;
        public string m_sStackJobID;
        public string m_sStackJobPath;
        public string m_sDentist;
        public string m_sOrdernumber;
        public string m_sPatient;
        public string m_sTechnican;
        public string m_sDate;
        public string m_sRestorationElementID;
        /// <summary>
        /// Tagged with eIRT_RestorationUnknown as the ignore value; the design mode and job status
        /// below follow the same pattern.
        /// </summary>
        [SiCIgnoreValue(EInterfaceRestorationType.eIRT_RestorationUnknown)]
        public EInterfaceRestorationType m_eRestorationType;
        [SiCIgnoreValue(EInterfaceRestorationDesignMode.eIRDM_Unknown)]
        public EInterfaceRestorationDesignMode m_eDesignMode;
        /// <summary>
        /// The tooth number is a string here, while m_firstTooth and m_lastTooth below are uint.
        /// </summary>
        public string m_sToothNumber;
        public string m_sMaterialCompany;
        public string m_sMaterialName;
        public string m_sMaterialType;
        [SiCIgnoreValue(SiEJobStatus.eJS_Ignore)]
        public SiEJobStatus m_eStackJobStatus;
        public string m_sStackJobStatusTooltip;
        public string m_sGUIDRestorationThumbnail;
        public string m_sElementID;
        public uint m_uiRestorationCounter;
        public uint m_uiMaterialID;
        public uint m_uiMaterialTypeID;
        public uint m_uiMaterialCompanyID;
        public string m_sExportDate;
        public uint m_uiSegmentNo;
        public string m_sModelUUID;
        public bool m_bUpperJaw;
        public bool? m_isHighlight;
        public bool? m_isAddEnabled;
        public SiEDeviceType m_eMillDeviceType;
        /// <summary>
        /// Height, length, width and an optimized height, all floats that default to 0.
        /// </summary>
        public float m_fHeight;
        public float m_fLength;
        public float m_fWidth;
        public float m_fHeightOptimized;
        public uint m_firstTooth;
        public uint m_lastTooth;
        public string m_sMaterialClassColorHEXRGB;

        public SiSStackJobInfo()
        {
        }
    }
}
