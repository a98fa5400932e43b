/*
 * Declares the enum types used by the contracts; most have no members and the rest have one to
 * three. Members without explicit values are numbered from 0 in declaration order, so the first
 * member is each enum's default. Any int still converts to any of these types, the empty ones
 * included: SiCGuiElementKey.Init builds them with Enum.ToObject and Module1 casts native values
 * to them. A value with no named member prints as its number.
 */
using System;

namespace VelleVan.Consts
{
    // Enums shared by the CAPI and the CAPIC GUI. The 0 member of each is its "not set" value where the
    // contracts name one (eXX_Ignore, eXX_Unknown, eXX_None).

    public enum EBlockAttributeFlags { }
    /// <summary>
    /// An empty enum still holds any int; its default is 0, and (ECAIAreaType)3 prints as "3".
    /// </summary>
    public enum ECAIAreaType { }
    public enum ECAIReconstructionPlan { }
    public enum ECAIThumbnailArea { }
    public enum ECAIThumbnailFilter { }
    public enum ECAIThumbnailModify { }
    public enum ECAIThumbnailOptions { }
    public enum ECAIThumbnailSelect { }
    public enum ECAIThumbnailStatus { }
    public enum ECAIThumbnailType { }
    public enum ECAIValueDataObject { }
    public enum ECAMValueDataObject { }
    public enum EImplantConnection { }
    public enum EInterfaceRestorationDesignMode
    {
        /// <summary>
        /// As the only member, this is 0 and is the value of any unset field of this type.
        /// </summary>
        eIRDM_Unknown
    }

    public enum EInterfaceRestorationType
    {
        eIRT_RestorationUnknown
    }

    public enum SiEBurCondition { }
    public enum SiECerecGuideType
    {
        eCGT_Ignore
    }

    public enum SiEColorDeviation { }
    public enum SiEConfig { }
    public enum SiEConfigOptions
    {
        /// <summary>
        /// As the only member, eCO_OdontogramUSA is 0, so an unassigned SiEConfigOptions reads as
        /// this option rather than as "not set".
        /// </summary>
        eCO_OdontogramUSA
    }

    public enum SiEConfigParameters { }
    public enum SiEConfigService
    {
        eCS_Unknown
    }

    public enum SiEControlTarget { }
    public enum SiEControlTargetKind { }
    public enum SiEDeviceStatus
    {
        eDS_Ignore
    }

    public enum SiEDeviceStatusIcon
    {
        eDSI_Ignore
    }

    public enum SiEDeviceType
    {
        eDT_Ignore
    }

    public enum SiEDockBarElementStatus
    {
        eDBES_Ignore
    }

    public enum SiEDockIcon { }
    public enum SiEDockItemPosition
    {
        eDIP_Unknown
    }

    public enum SiEDragDropAction { }
    public enum SiEDragDropEffect { }
    public enum SiEDragDropTarget { }
    public enum SiEExtendedConfigInfo { }
    public enum SiEExtendedDockBarTransformation
    {
        eEDBT_Ignore
    }

    public enum SiEFeaturePoint { }
    public enum SiEFilterOption { }
    public enum SiEGenericMachinesCommand { }
    public enum SiEGroupMode
    {
        eGM_Ignore
    }

    public enum SiEGuiKeyFilter { }
    public enum SiEInterfaceModelGenBaseplate { }
    public enum SiEInterfaces
    {
        eI_Ignore
    }

    public enum SiEJobListMessageMode { }
    public enum SiEJobStatus
    {
        eJS_Ignore
    }

    public enum SiEListType { }
    public enum SiEMachineControlType { }
    public enum SiEMachinePropertyDialogType { }
    public enum SiEMagazineState
    {
        eMS_Ignore
    }

    public enum SiEManipulationMode
    {
        eMM_Ignore
    }

    public enum SiEMaterialClassMPGroupColor { }
    public enum SiEMessageAction
    {
        /// <summary>
        /// This is 0. Module1.MarshalSiSPortalItemInfoBaseToManaged casts the native eMsgAction
        /// straight to this type, so a native 0 arrives as eMA_None.
        /// </summary>
        eMA_None,
        /// <summary>
        /// This is 1, so a native 1 becomes eMA_Create; a native 2 has no name and stays the number
        /// 2.
        /// </summary>
        eMA_Create
    }

    public enum SiEModelAnalysisItemType { }
    public enum SiEMouseClick { }
    public enum SiEMultiBlockAdapterItemState { }
    public enum SiEMultiBlockAdapterPosition { }
    public enum SiENewMillBurSet
    {
        eNMBS_Ignore
    }

    public enum SiENewMillCalibSpecimen
    {
        eNMCS_Ignore
    }

    public enum SiENewMillChangeOptions
    {
        /// <summary>
        /// This is 0 and therefore the default.
        /// </summary>
        eNMCO_Ignore,
        /// <summary>
        /// This is 1, not 0, so here "None" is a value separate from the default eNMCO_Ignore.
        /// </summary>
        eNMCO_None
    }

    public enum SiENewMillChangeResponseAction
    {
        eNMCRA_None
    }

    public enum SiENewMillContextTarget
    {
        /// <summary>
        /// This is 0 and no "not set" member comes before it, so a default target is
        /// eNMCT_InstrumentsChange.
        /// </summary>
        eNMCT_InstrumentsChange,
        /// <summary>
        /// This is 1.
        /// </summary>
        eNMCT_Mill
    }

    public enum SiENewMillContextTargetKind
    {
        eNMCTK_MillDevice
    }

    public enum SiENewMillMotorStyle
    {
        eNMMS_Ignore
    }

    public enum SiENewMillSelectionListButtonType
    {
        /// <summary>
        /// This is 0, the value a new SiSNewMillSelectionListButton holds in eButtonType until it
        /// is set.
        /// </summary>
        eNMSBT_None,
        /// <summary>
        /// This is 1.
        /// </summary>
        eNMSBT_Start,
        /// <summary>
        /// This is 2.
        /// </summary>
        eNMSBT_Stop
    }

    public enum SiENewMillSelectionTarget
    {
        eNMST_None
    }

    public enum SiENewMillSelectionTargetKind
    {
        eNMSTK_None
    }

    public enum SiENotifications { }
    public enum SiEParameterControlType { }
    public enum SiEParameterGroup
    {
        ePG_Unknown
    }

    public enum SiEParameterVisualValue { }
    public enum SiEPresetCommand { }
    public enum SiEPresetHeaderIcon { }
    public enum SiEResponseType
    {
        eRT_Ignore
    }

    public enum SiERestorationElementLayer
    {
        eREL_Ignore
    }

    public enum SiERestorationMode
    {
        eRM_Ignore
    }

    public enum SiESelectionClickType { }
    public enum SiESelectionListSortType { }
    public enum SiESelectionListType { }
    public enum SiESelectionTarget { }
    public enum SiESelectionTargetKind { }
    public enum SiEServiceType
    {
        eST_Ignore
    }

    public enum SiESidePanelDockingState
    {
        eSPDS_Ignore
    }

    public enum SiEStackExport { }
    public enum SiEStackType { }
    public enum SiEStatusIcon
    {
        eSI_Ignore
    }

    public enum SiEThreeStateCheckState
    {
        eTSCS_Ignore
    }

    public enum SiEThumbnailSelectionType { }
    public enum SiEToolAidAlignment
    {
        /// <summary>
        /// This is 0, so an unset alignment reads as vertical.
        /// </summary>
        eTAA_Vertical
    }

    public enum SiEToolAidFunction
    {
        eTAF_Unknown
    }

    public enum SiEToolAidItemType
    {
        eTAIT_Unknown
    }

    public enum SiEToothSelectorElementSelectionMode
    {
        eTSESM_Ignore
    }

    public enum SiEToothSelectorMessageMode
    {
        eTSMM_Ignore
    }

    public enum SiEToothState { }
    public enum SiEViewOptionsItemType
    {
        eVOIT_Unknown
    }

    public enum SiEViewOptionsMode
    {
        eVOM_Unknown
    }

    public enum SiEViewOptionsType
    {
        eVOT_Unknown
    }
}
