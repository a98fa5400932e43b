using System;
using System.Collections.Generic;

namespace VelleVan.Consts
{
	/// <summary>
	/// Managed form of a WFA selection list message. It is serializable, so every field type must
	/// also be serializable.
	/// </summary>
	[Serializable]
	public class SiSMessageWFASelectionListData
	{
		public SiCSelectionListKey selectionListKey;
		public SiESelectionClickType selectionClickType;
		/// <summary>
		/// Being nullable lets "not supplied" be kept apart from false.
		/// </summary>
		public Nullable<bool> isSelected;
		public uint m_uiMillDeviceSerialNo;
		public SiSBlockInfo m_BlockInfo;
		public string m_sUUID;
		public string m_sCaseID;
		public SiSCaseInfo m_CaseInfo;
		public SiSPatient m_PatientInfo;
		public EInterfaceRestorationType m_eType;
		public EInterfaceRestorationDesignMode m_eDesignMode;
		public SiSMaterial m_Material;
		public SiSBlockCompanyInfo m_BlockCompanyInfo;
		public EMillMode m_eMillMode;
		public EMillOptions m_eMillOptions;
		public SiEConfig m_eConfig;
		public SiSParameterSetDTOInfo m_ParameterSetDTOInfo;
		public SiSConfigParametersInfo m_ParameterInfo;
		public SiSConfigOptionInfo m_ConfigOptionInfo;
		public SiSConfigGenericMachinesInfo m_ConfigGenericMachineInfo;
		public SiSMachinePropertyInfo m_MachinePropertyInfo;
		public SiSConfigBlueCamInfo m_ConfigBlueCamInfo;
		public SiSConfigInEosBlueInfo m_ConfigInEosBlueInfo;
		public SiSConfigCCTCamInfo m_ConfigCCTCamInfo;
		public SiSConfigInEos2Info m_ConfigInEos2Info;
		public SiSConfigInEos2MInfo m_ConfigInEos2MInfo;
		public SiSConfigLanguageInfo m_ConfigLanguage;
		public SiSThumbnailResponseInfo m_ThumbnailResponseInfo;
		public uint m_uiDeviceSerialNo;
		public SiEDeviceType m_eConfigDeviceType;
		public uint m_uiBlockColorID;
		public string m_sRestorationElementID;
		/// <summary>
		/// Null means the value was not set, which is different from forbidding a tab change.
		/// </summary>
		public Nullable<bool> m_bIsAllowTabChange;
		public SiSBagelItemInfo m_BagelItemInfo;
		public ECAIAreaType m_eAreaType;
		public SiSAcqLiveViewOptionInfo m_AcqLiveViewOptionInfo;
		public SiSSidePanelItemInfo m_SidePanelItemInfo;
		public SiSAddDeviceInfoResponse m_AddDeviceInfoResponse;
		public SiSDeviceConfigurationMCL m_DeviceConfigurationMCL;
		public SiSDeviceConfigurationMCXL m_DeviceConfigurationMCXL;
		public SiSViewOptionsItemInfo m_ViewOptionsItemInfo;
		public SiSToolAidItemInfo m_ToolAidItemInfo;
		public SiSToolAidAdminItemInfo m_ToolAidAdminItemInfo;
		public SiSParameterGroupItemInfo m_ParameterGroupItemInfo;
		public SiSThumbnailFilterInfo m_ThumbnailFilterInfo;
		public SiSThumbnailModifyInfo m_ThumbnailModifyInfo;
		public SiSThumbnailOptionsInfo m_ThumbnailOptionsInfo;
		public SiSThumbnailSelectInfo m_ThumbnailSelectInfo;
		public SiSAcqAddAreaInfo m_AcqAddAreaInfo;
		public SiSMaterialClassInfo m_MaterialClass;
		public SiSShadeGroupInfo m_ShadeGroup;
		public SiSShadeGuideInfo m_ShadeGuide;
		public SiSShadeColorInfo m_ShadeColor;
		public uint m_uiTiBaseID;
		public uint m_uiTiBaseCompanyID;
		public uint m_uiTiBaseConnectionID;
		public SiSRecentFileInfo m_RecentFileInfo;
		public SiSToothSelectorItemResponseInfo m_ToothSelectorItemResponseInfo;
		public SiSAcqAreaInfo m_AcqAreaInfo;
		public SiSDragDropFileInfo m_DragDropFileInfo;
		public SiSStackOrderInfo m_StackOrderInfo;
		/// <summary>
		/// This list and the next may be null when the message carries none, so readers should
		/// check before iterating.
		/// </summary>
		public List<SiSStackOrderInfo> aStackOrderInfo;
		public List<SiSStackJobInfo> aStackJobInfo;
		public SiSStackLegendInfo m_StackLegendInfo;
		public SiSModelGenLegendInfo m_ModelGenLegendInfo;
		public SiSModelGenBasePlateInfo m_ModelGenBasePlateInfo;
		public SiSMillStackExportInfo m_MillStackExportInfo;
		public SiSDockIconPresenter m_DockIconPresenter;
		public SiSFeaturePointInfo m_FeaturePointInfo;
		public SiSDentineBlockInfo m_DentineBlock;
		public SiSConfigPluginInfo m_ConfigPluginInfo;
		public SiSScanbodyTypeInfo m_ScanbodyTypeInfo;
		public uint m_uiTiScanID;
		public EProcessingMode m_eMaterialProcessing;
		public uint m_uiScanBodyID;
		public SiSFilterOptionsItemInfo m_FilterOptionItemInfo;
		public SiSCerecGuideTypeInfo m_CerecGuideTypeInfo;
		public SiSStackAdditionalInfo m_StackAdditionalInfo;
		public SiSStackBlockInfo m_StackBlockInfo;
		public SiSMultiblockAdapterItemInfo m_MultiblockAdapterItemInfo;
		public SiSImplantConnectionTypeInfo m_ImplantConnectionTypeInfo;
		public SiSConfigDeviceServiceInfo m_DeviceServiceInfo;
		public SiSCaseDetailsRestorationInfo m_CaseDetailsRestorationInfo;
		public SiSImplantInfo m_ImplantInfo;
		public SiSMultiUnitAbutmentInfo m_MultiUnitAbutmentInfo;
		public SiSAdhesiveCapInfo m_AdhesiveCapInfo;
	}

	/// <summary>
	/// Describes one restoration element: its type, its tooth number and its design mode.
	/// </summary>
	[Serializable]
	public class SRestorationElementInfo
	{
		public EInterfaceRestorationType eType;
		public int iToothNumber;
		public EInterfaceRestorationDesignMode eDesignMode;
	}

	/// <summary>
	/// Input for creating a restoration. It can carry several elements in aElements, which may be
	/// null or empty.
	/// </summary>
	[Serializable]
	public class SRestorationCreateData
	{
		public EInterfaceRestorationType eType;
		public int iBlockID;
		public uint uiSerialNumber;
		public uint m_uiToothNumber;
		public SiEMouseClick m_eMouseClick;
		/// <summary>
		/// Each entry describes one element of a multi-part restoration.
		/// </summary>
		public List<SRestorationElementInfo> aElements;
	}
}
