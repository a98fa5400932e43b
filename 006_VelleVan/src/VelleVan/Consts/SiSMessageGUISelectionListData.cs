/*
 * Serializable message payload for a GUI selection list: a key, a parent key, a key filter, a list
 * type and a sort type identify the list, and side panel options describe how it is shown. The
 * other fields are typed lists, one per kind of item, most of them of the list item classes in
 * this namespace. There is no constructor, so every list and the options object start null and
 * only those a sender assigns carry data. Unlike the list items here, it derives from
 * SiSItemInfoBase, which supplies the eMsgAction field read by ToString.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSMessageGUISelectionListData : SiSItemInfoBase
    {
        /// <summary>
        /// Identifies this list; ToString prints it first, in parentheses.
        /// </summary>
        public SiCSelectionListKey selectionListKey;
        public SiEGuiKeyFilter eSelectionListKeyFilter;
        /// <summary>
        /// Key of a parent list, of the same type as selectionListKey.
        /// </summary>
        public SiCSelectionListKey parentSelectionListKey;
        public SiESelectionListType eSelectionListType;
        public SiESelectionListSortType eSortType;
        /// <summary>
        /// Panel layout settings from SiSSidePanelOptions; null unless assigned, since nothing here
        /// creates it.
        /// </summary>
        public SiSSidePanelOptions sidePanelOptions;
        /// <summary>
        /// From here on each field is a list of one item type; an unassigned list is null, which is
        /// not the same as an empty list.
        /// </summary>
        public List<SiSDeviceInfo> aDeviceList;
        public List<SiSBlockInfo> aBlockList;
        public List<SiSPatient> aPatientList;
        public List<SiSCaseInfo> aCaseList;
        public List<SiSRestorationTypeInfo> aRestorationTypeList;
        public List<SiSDesignModeInfo> aDesignModeList;
        public List<SiSMaterial> aMaterialList;
        public List<SiSMillModeInfo> aMillModeList;
        public List<SiSMillOptionsInfo> aMillOptionsList;
        public List<SiSBlockCompanyInfo> aBlockCompanyList;
        public List<SiSThumbnailInfo> aThumbnailList;
        public List<SiSToothInfo> aToothList;
        public List<SiSBagelItemInfo> aBagelItemList;
        public List<SiSAcqAreaInfo> aAcqAreaList;
        public List<SiSConfigInfo> aConfigList;
        public List<SiSConfigParametersInfo> aParametersList;
        public List<SiSConfigOptionInfo> aConfigOptionsList;
        public List<SiSConfigGenericMachinesInfo> aConfigGenericMachinesList;
        public List<SiSConfigDeviceInfo> aConfigDeviceList;
        public List<SiSConfigBlueCamInfo> aConfigBlueCamList;
        public List<SiSConfigInEosBlueInfo> aConfigInEosBlueList;
        public List<SiSConfigCCTCamInfo> aConfigCCTCamList;
        public List<SiSConfigInEos2Info> aConfigInEos2List;
        public List<SiSConfigInEos2MInfo> aConfigInEos2MList;
        public List<SiSConfigLanguageInfo> aConfigLanguageList;
        public List<SiSBlockColorInfo> aBlockColorList;
        public List<SiSBridgeElementInfo> aBridgeElementList;
        public List<SiSAcqLiveViewOptionInfo> aAcqLiveViewOptionList;
        public List<SiSRestorationElementSelectorInfo> aRestorationElementSelectorList;
        public List<SiSSidePanelItemInfo> aSidePanelItemList;
        public List<SiSViewOptionsItemInfo> aViewOptionsItemList;
        public List<SiSAddDeviceInfo> aAddDeviceInfoList;
        public List<SiSDeviceConfigurationMCL> aDeviceConfigurationMCL;
        public List<SiSDeviceConfigurationMCXL> aDeviceConfigurationMCXL;
        public List<SiSToolAidItemInfo> aToolAidItemList;
        public List<SiSToolAidAdminItemInfo> aToolAidAdminItemList;
        /// <summary>
        /// Same element type as aViewOptionsItemList but a separate field, so the two lists are
        /// filled and read independently.
        /// </summary>
        public List<SiSViewOptionsItemInfo> aToolAidViewOptionsItemList;
        public List<SiSParameterGroupItemInfo> aParameterGroup;
        public List<SiSTiBaseCompanyInfo> aTiBaseCompanyList;
        public List<SiSTiBaseInfo> aTiBaseList;
        public List<SiSTiBaseConnectionInfo> aTiBaseConnectionList;
        public List<SiSConfigOptionInfo> aConfigOption;
        public List<SiSThumbnailOptionsInfo> aThumbnailOptionsList;
        public List<SiSThumbnailModifyInfo> aThumbnailModifyList;
        public List<SiSThumbnailFilterInfo> aThumbnailFilterList;
        public List<SiSThumbnailSelectInfo> aThumbnailSelectList;
        public List<SiSAcqAddAreaInfo> aAddAreaList;
        public List<SiSMaterialClassInfo> aMaterialClassList;
        public List<SiSShadeGroupInfo> aShadeGroupList;
        public List<SiSShadeGuideInfo> aShadeGuideList;
        public List<SiSShadeColorInfo> aShadeColorList;
        public List<SiSRecentFileInfo> aRecentFilesList;
        public List<SiSToothSelectorItemInfo> aToothSelectorList;
        public List<SiSDragDropResponseInfo> aDragDropResponseList;
        public List<SiSStackOrderInfo> aStackOrderList;
        public List<SiSStackJobInfo> aStackJobList;
        public List<SiSStackLegendInfo> aStackLegendList;
        public List<SiSModelGenLegendInfo> aModelGenLegendList;
        public List<SiSModelGenBasePlateInfo> aModelGenBasePlateList;
        public List<SiSMillStackExportInfo> aMillStackExportList;
        public List<SiSDockIconPresenter> aDockIconPresenterList;
        public List<SiSFeaturePointInfo> aFeaturePointList;
        public List<SiSModelAnalysisItemInfo> aModelAnalysisItemList;
        public List<SiSDentineBlockInfo> aDentineBlockList;
        /// <summary>
        /// aConfigPlugin and aConfigPluginList share an element type as separate fields, as do
        /// aConfigOptionsList and aConfigOption.
        /// </summary>
        public List<SiSConfigPluginInfo> aConfigPlugin;
        public List<SiSConfigPluginInfo> aConfigPluginList;
        public List<SiSScanbodyTypeInfo> aScanbodyTypeList;
        public List<SiSTiScanInfo> aTiScanList;
        public List<SiSMaterialProcessing> aMaterialProcessingList;
        public List<SiSScanBodyOnePieceInfo> aScanbodyOnePieceList;
        public List<SiSFilterOptionsItemInfo> aFilterOptionItemList;
        public List<SiSCerecGuideTypeInfo> aCerecGuideTypeList;
        public List<SiSStackAdditionalInfo> aStackAdditionalList;
        public List<SiSStackBlockInfo> aStackBlockList;
        public List<SiSMultiblockAdapterItemInfo> aMultiblockAdapterItemList;
        public List<SiSImplantConnectionTypeInfo> aImplantConnectionTypeInfoList;
        public List<SiSConfigDeviceServiceInfo> aDeviceServiceList;
        /// <summary>
        /// Carries SiSCaseDetailsRestorationInfo items, which in turn nest their restoration
        /// elements.
        /// </summary>
        public List<SiSCaseDetailsRestorationInfo> aCaseDetailsRestorationList;
        public List<SiSParameterSetDTOInfo> aParameterSetDTOList;
        public List<SiSImplantInfo> aImplantList;
        public List<SiSMultiUnitAbutmentInfo> aMultiUnitAbutmentList;
        public List<SiSAdhesiveCapInfo> aAdhesiveCapList;
        /// <summary>
        /// Carries SiSListInfo items, each itself a bundle of typed lists.
        /// </summary>
        public List<SiSListInfo> aListInfoList;
        public List<SiSSidePanelLabelValueInfo> aLabelValueInfoList;

        /// <summary>
        /// Formats key, action and list type as "(key), action, type"; the casts to object match
        /// the object parameters of string.Format.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}), {1}, {2}", (object)this.selectionListKey, (object)this.eMsgAction,
                (object)this.eSelectionListType);
        }
    }
}
