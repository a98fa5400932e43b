/*
 * Declares serializable data carriers that describe user-interface items and replies: thumbnails
 * and acquisition areas, blocks and materials, machines and configuration pages, devices,
 * restoration elements, tool aids and similar entries. Nearly all derive from SiSListItemInfoBase
 * and hold only public fields, so [Serializable] makes those fields, under their declared names,
 * the serialized shape; renaming one changes that shape. Many flags are bool?, so null stays
 * distinct from false, and several fields carry SiCIgnoreValue naming an enum member or zero. A
 * few constructors seed defaults such as Unknown or Ignore enum members and the string
 * "##ignore##", and SiCSelectionListKey builds its keys through its SiCGuiElementKey base.
 */
using System;
using System.Collections.Generic;

namespace VelleVan.Consts
{
    /// <summary>
    /// Thumbnail list entry whose number, date and time are held as strings, not numeric or date
    /// types, so any formatting or parsing happens outside this class.
    /// </summary>
    [Serializable]
    public class SiSThumbnailInfo : SiSListItemInfoBase
    {
        public string m_sGUID;

        public string m_sThumbnailNumber;

        public string m_sThumbnailDate;

        public string m_sThumbnailTime;

        public ECAIAreaType m_eAcqArea;

        public ECAIThumbnailArea m_eThumbnailArea;

        public ECAIThumbnailStatus m_eThumbnailStatus;

        public ECAIThumbnailType m_eThumbnailType;

        /// <summary>
        /// Nullable, so null, false and true are three distinct states; m_bNewThumbnailAvailable
        /// below is a plain bool and reads false until set.
        /// </summary>
        public bool? m_isReference;

        public bool? m_isDragDropEnabled;

        public bool m_bNewThumbnailAvailable;
    }

    /// <summary>
    /// Unlike the entries around it, this is not a SiSListItemInfoBase; it pairs a string m_sGUID,
    /// a field SiSThumbnailInfo also has, with a selection type and a destination area.
    /// </summary>
    [Serializable]
    public class SiSThumbnailResponseInfo
    {
        public string m_sGUID;

        public SiEThumbnailSelectionType m_eSelectionType;

        public ECAIAreaType m_eDestinationArea;
    }

    [Serializable]
    public class SiSAcqAreaInfo : SiSListItemInfoBase
    {
        public ECAIAreaType m_eAreaType;

        /// <summary>
        /// Embedded thumbnail object; nothing in this class creates it, so it is null until
        /// assigned.
        /// </summary>
        public SiSThumbnailInfo m_thumbnail;

        public bool? m_isObligatory;

        /// <summary>
        /// The selection type and destination area are separate fields, so the destination can
        /// differ from m_eAreaType.
        /// </summary>
        public SiEAreaSelectionType m_eSelectionType;

        public ECAIAreaType m_eDestinationAreaType;

        public bool? m_isThumbnailBarActive;

        public bool? m_isLocked;

        public bool? m_hasUnmergedClusters;

        public bool? m_isDragableCopyMove;

        public bool? m_isDragableDelete;
    }

    [Serializable]
    public class SiSAcqLiveViewOptionInfo : SiSListItemInfoBase
    {
        public SiEAcqLiveViewOption m_eOption;

        public SiSRangeInfo m_SliderInfo;

        public bool? m_SliderActive;
    }

    [Serializable]
    public class SiSBlockColorInfo : SiSListItemInfoBase
    {
        public uint m_uiBlockColorID;

        public uint m_uiBlockColorGroupID;

        public string m_sBlockColorName;
    }

    [Serializable]
    public class SiSBlockCompanyInfo : SiSListItemInfoBase
    {
        public string m_Name;

        public uint m_uiID;

        public string m_ImageID;

        public bool? m_tsShowCheckbox;

        public bool? m_tsIsChecked;
    }

    /// <summary>
    /// Uses unprefixed field names such as nID, sName and tsIsChecked, unlike its neighbours;
    /// because fields are serialized by name, these exact spellings are part of the data shape.
    /// </summary>
    [Serializable]
    public class SiSBlockInfo : SiSListItemInfoBase
    {
        public int nID;

        public string sName;

        public string sBlockCompanyName;

        public string sBlockMaterialName;

        public int nAttrs;

        public bool? tsShowCheckbox;

        public bool? tsIsChecked;

        public string sImageID;

        public bool? m_isRonde;

        public SiEBlockStatusIcon eStatusIcon;
    }

    [Serializable]
    public class SiSBridgeElementInfo : SiSListItemInfoBase
    {
        public EInterfaceRestorationType m_eRestorationType;

        public EInterfaceRestorationDesignMode m_eDesignMode;

        public string m_sRestorationElementID;

        public int m_nToothNumber;
    }

    [Serializable]
    public class SiSMachineInfo : SiSListItemInfoBase
    {
        public int m_MachineID;

        public string m_sHeader;

        public string m_sDescription;

        public bool? m_bIsEditable;

        public bool? m_bIsUnderRenaming;
    }

    [Serializable]
    public class SiSMachinePropertyListItemInfo : SiSListItemInfoBase
    {
        public int m_MachinePropertyListItemID;

        public string m_sHeader;

        public string m_sDescription;
    }

    [Serializable]
    public class SiSMachinePropertyInfo : SiSListItemInfoBase
    {
        public int m_MachinePropertyID;

        public string m_sHeader;

        public string m_sDescription;

        /// <summary>
        /// Holds a single range plus a list of SiSMachinePropertyListItemInfo and a chosen
        /// m_ListItemID; nothing here ties the ID to an entry in m_ListItems, which is null until
        /// assigned.
        /// </summary>
        public SiSRangeInfo m_rangeInfo;

        public string m_sInputText;

        public string m_sDialogFilter;

        public SiEMachineControlType m_eControlType;

        public SiEMachinePropertyDialogType m_eDialogType;

        public List<SiSMachinePropertyListItemInfo> m_ListItems;

        public int m_ListItemID;
    }

    [Serializable]
    public class SiSConfigGenericMachinesInfo : SiSListItemInfoBase
    {
        public string m_sDescription;

        public List<SiSMachineInfo> m_Machines;

        public List<SiSMachinePropertyInfo> m_MachineProperties;

        /// <summary>
        /// Both command fields share the SiEGenericMachinesCommand type, so one message can carry
        /// two independent command values next to m_CommandID.
        /// </summary>
        public SiEGenericMachinesCommand m_eMachineCommand;

        public SiEGenericMachinesCommand m_eMachinePropertyCommand;

        public int m_CommandID;
    }

    [Serializable]
    public class SiSConfigBlueCamInfo : SiSListItemInfoBase
    {
        public string m_sDescription;

        public SiSRangeInfo m_AcquisitionMode;

        public bool? m_deleteAutomatically;

        public bool? m_registerWithAll;
    }

    [Serializable]
    public class SiSConfigCCTCamInfo : SiSListItemInfoBase
    {
        public string m_sDescription;

        public bool m_bPlaySound;

        public SiSRangeInfo m_VolumeLevel;

        public bool? m_tsAcquisitionHints;

        /// <summary>
        /// Two separate sound IDs sit beside m_SoundList; nothing in the class checks that either
        /// ID appears in that list.
        /// </summary>
        public int m_iPlaySoundId;

        public int m_iSelectedSoundId;

        public List<SiSKeyValuePair> m_SoundList;
    }

    [Serializable]
    public class SiSConfigInEosBlueInfo : SiSListItemInfoBase
    {
        public string m_sDescription;

        public SiSRangeInfo m_AcquisitionMode;

        /// <summary>
        /// The chosen port and baud rate sit beside the two lists, but the class does not require
        /// the chosen values to appear in them; both lists are null until assigned.
        /// </summary>
        public string m_sCOMPort;

        public uint m_uBaudrate;

        public List<string> m_aCOMPortList;

        public List<uint> m_aBaudrateList;
    }

    [Serializable]
    public class SiSConfigInEos2Info : SiSListItemInfoBase
    {
        public SiSRangeInfo m_AcquisitionMode;

        public bool? m_completeReconstruction;
    }

    [Serializable]
    public class SiSConfigInEos2MInfo : SiSListItemInfoBase
    {
        public SiSRangeInfo m_AcquisitionMode;
    }

    [Serializable]
    public class SiSConfigInfo : SiSListItemInfoBase
    {
        public SiEConfig m_eConfig;
    }

    [Serializable]
    public class SiSConfigOptionInfo : SiSListItemInfoBase
    {
        public SiEConfigOptions m_eOption;

        public bool m_bIsDetailView;

        public bool? m_boolValue;

        public bool? m_additionalBoolValue;

        public bool? m_thirdBoolValue;

        public string m_sCustomData;

        public string m_sCustomData2;

        public string m_sCustomData3;

        public string m_sDefaultPath;

        public bool m_bIsAttachedToSelection;

        public uint m_uiCustomInt;

        public uint m_uiCustomInt2;

        /// <summary>
        /// Sets only the option; every other field keeps its default of null, false, zero or the
        /// enum's zero value.
        /// </summary>
        public SiSConfigOptionInfo(SiEConfigOptions type)
        {
            this.m_eOption = type;
        }

        /// <summary>
        /// Starts the option at eCO_OdontogramUSA instead of leaving it at the enum's zero value.
        /// </summary>
        public SiSConfigOptionInfo()
        {
            this.m_eOption = SiEConfigOptions.eCO_OdontogramUSA;
        }

        /// <summary>
        /// Declared after the constructors and set by neither, so it holds the enum's zero value
        /// until assigned.
        /// </summary>
        public SiEExtendedConfigInfo m_eExtendedInfo;
    }

    [Serializable]
    public class SiSParameterGroupItemInfo : SiSListItemInfoBase
    {
        public SiEParameterGroup m_eParameterGroupType;

        public SiSParameterGroupItemInfo(SiEParameterGroup type)
        {
            this.m_eParameterGroupType = type;
        }

        /// <summary>
        /// The default group is ePG_Unknown, not whichever member has the value zero.
        /// </summary>
        public SiSParameterGroupItemInfo()
        {
            this.m_eParameterGroupType = SiEParameterGroup.ePG_Unknown;
        }
    }

    [Serializable]
    public class SiSConfigParametersInfo : SiSListItemInfoBase
    {
        public string m_UUID;

        public int m_ParamID;

        public int m_currIndex;

        public SiEConfigParameters m_eParameters;

        public SiEParameterControlType m_eControlType;

        public SiEParameterGroup m_eParamterGroup;

        public SiEParameterVisualValue m_eParameterVisualValue;

        /// <summary>
        /// Holds both a single m_rangeInfo and m_RangeInfoList, with m_currIndex as a plain int;
        /// nothing in the class bounds the index to the list, which is null until assigned.
        /// </summary>
        public SiSRangeInfo m_rangeInfo;

        /// <summary>
        /// Declared with type SiSItemInfoBase, not a specific subclass, so any object of that type
        /// or a subtype fits.
        /// </summary>
        public SiSItemInfoBase m_checkedInfo;

        public string m_sHelpText;

        public string m_sDescription;

        public bool m_bNewParameterMode;

        /// <summary>
        /// The three unlock flags are independent nullable values, so any of them can stay null
        /// while the others are set.
        /// </summary>
        public bool? m_bIsUnlocked;

        public bool? m_bIsUnlockEnabled;

        public bool? m_bIsUnlockable;

        public List<SiSRangeInfo> m_RangeInfoList;

        public string m_sHeader;
    }

    [Serializable]
    public class SiSConfigLanguageInfo : SiSListItemInfoBase
    {
        public string m_sLanguage;

        public string m_sLanguageNativeName;
    }

    /// <summary>
    /// The three enum fields carry SiCIgnoreValue naming each enum's own Ignore member; the class
    /// never sets them, so a new instance holds each enum's zero value.
    /// </summary>
    [Serializable]
    public class SiSDeviceInfo : SiSListItemInfoBase
    {
        public uint uiSerialNumber;

        public string sName;

        public string sInterface;

        [SiCIgnoreValue(SiEDeviceType.eDT_Ignore)]
        public SiEDeviceType eDeviceType;

        [SiCIgnoreValue(SiEDeviceStatusIcon.eDSI_Ignore)]
        public SiEDeviceStatusIcon eStatusIcon;

        [SiCIgnoreValue(SiEDeviceStatus.eDS_Ignore)]
        public SiEDeviceStatus eStatus;

        public string sInfoText;

        public uint uiAxes;

        public uint uiAdditionalAngles;
    }

    [Serializable]
    public class SiSMaterial : SiSListItemInfoBase
    {
        public uint m_uiMaterialID;

        public string m_MaterialName;

        public string m_ImageID;

        public bool? m_tsIsFavorite;

        public bool? m_tsShowCheckbox;

        public bool? m_tsShowRadioButton;

        public bool? m_tsIsChecked;

        /// <summary>
        /// Static, so no instance is needed; each accessor returns the same fixed string literal on
        /// every call, one for the defined key and one for the undefined key.
        /// </summary>
        public static string GetMaterialFavoritDefinedKey()
        {
            return "IDI_MaterialFavorite80";
        }

        public static string GetMaterialFavoritUndefinedKey()
        {
            return "IDI_MaterialFavoriteUndefined80";
        }
    }

    /// <summary>
    /// Selection-list key over SiCGuiElementKey, with SiESelectionTarget and SiESelectionTargetKind
    /// as its type arguments.
    /// </summary>
    [Serializable]
    public class SiCSelectionListKey : SiCGuiElementKey<SiESelectionTarget, SiESelectionTargetKind>
    {
        /// <summary>
        /// The numeric-ID overload hands all three arguments to the base constructor, while the
        /// string-based overloads below go through Init instead.
        /// </summary>
        public SiCSelectionListKey(SiESelectionTarget eTarget, SiESelectionTargetKind eTargetKind, uint uiTargetID)
            : base(eTarget, eTargetKind, uiTargetID)
        {
        }

        /// <summary>
        /// Leaves all initialization to the base parameterless constructor.
        /// </summary>
        public SiCSelectionListKey()
        {
        }

        /// <summary>
        /// These three overloads cast the enums to int and call Init; an omitted kind is passed as
        /// 0 and an omitted target ID as an empty string.
        /// </summary>
        public SiCSelectionListKey(SiESelectionTarget eTarget)
        {
            this.Init((int)eTarget, 0, "");
        }

        public SiCSelectionListKey(SiESelectionTarget eTarget, SiESelectionTargetKind eTargetKind)
        {
            this.Init((int)eTarget, (int)eTargetKind, "");
        }

        public SiCSelectionListKey(SiESelectionTarget eTarget, SiESelectionTargetKind eTargetKind, string sTargetID)
        {
            this.Init((int)eTarget, (int)eTargetKind, sTargetID);
        }
    }

    [Serializable]
    public class SiSMillModeInfo : SiSListItemInfoBase
    {
        public EMillMode eMillMode;

        public EMillModeFeedback eMillModeFeedback;
    }

    [Serializable]
    public class SiSMillOptionsInfo : SiSListItemInfoBase
    {
        public EMillOptions eMillOptions;

        public string sTopBur;

        public string sBottomBur;
    }

    [Serializable]
    public class SiSMillStackExportInfo : SiSListItemInfoBase
    {
        public SiEStackExport m_eStackExport;
    }

    [Serializable]
    public class SiSLayerInfo : SiSListItemInfoBase
    {
        /// <summary>
        /// Each layer repeats the type, design-mode and material fields of
        /// SiSRestorationElementSelectorInfo with the same SiCIgnoreValue markers, so one element
        /// can hold per-layer values in its m_layers list.
        /// </summary>
        [SiCIgnoreValue(EInterfaceRestorationType.eIRT_RestorationUnknown)]
        public EInterfaceRestorationType m_eType;

        [SiCIgnoreValue(EInterfaceRestorationDesignMode.eIRDM_Unknown)]
        public EInterfaceRestorationDesignMode m_eDesignMode;

        public string m_sMaterialCompany;

        public string m_sMaterialName;

        public string m_sMaterialType;

        public int m_iCurrentLayer;
    }

    [Serializable]
    public class SiSMultiblockAdapterItemInfo : SiSListItemInfoBase
    {
        public SiEMultiBlockAdapterPosition m_eItemPos;

        public SiEMultiBlockAdapterItemState m_eItemState;
    }

    [Serializable]
    public class SiSRestorationElementSelectorInfo : SiSListItemInfoBase
    {
        public string m_sRestorationElementID;

        public string m_sBridgeID;

        /// <summary>
        /// For the int and uint fields here, the SiCIgnoreValue argument is 0, which is also those
        /// types' default, so an unset tooth number or serial number already equals the marked
        /// value.
        /// </summary>
        [SiCIgnoreValue(0)]
        public int m_nToothNumber;

        [SiCIgnoreValue(0)]
        public int m_nLastBridgeToothNumber;

        [SiCIgnoreValue(SiEExtendedDockBarTransformation.eEDBT_Ignore)]
        public SiEExtendedDockBarTransformation m_eExtendedDockBarTransformation;

        [SiCIgnoreValue(SiEDockBarElementStatus.eDBES_Ignore)]
        public SiEDockBarElementStatus m_eElementStatus;

        [SiCIgnoreValue(SiERestorationElementLayer.eREL_Ignore)]
        public SiERestorationElementLayer m_eElementLayer;

        [SiCIgnoreValue(EInterfaceRestorationType.eIRT_RestorationUnknown)]
        public EInterfaceRestorationType m_eType;

        [SiCIgnoreValue(EInterfaceRestorationDesignMode.eIRDM_Unknown)]
        public EInterfaceRestorationDesignMode m_eDesignMode;

        [SiCIgnoreValue(0)]
        public uint m_uiMillingDeviceSerialNumber;

        public bool? m_isBridgeSelected;

        public bool? m_isLocked;

        public bool? m_isDenied;

        public string m_sMaterialCompany;

        public string m_sMaterialName;

        public string m_sMaterialType;

        [SiCIgnoreValue(SiERestorationMode.eRM_Ignore)]
        public SiERestorationMode m_eRestorationMode;

        public bool? m_isMultilayer;

        public string m_sBlankID;

        public int m_iCurrentLayer;

        /// <summary>
        /// A list of SiSLayerInfo that is null until assigned; m_iCurrentLayer is a plain int, and
        /// nothing here bounds it to the list length.
        /// </summary>
        public List<SiSLayerInfo> m_layers;

        public string m_sMillingDeviceName;

        /// <summary>
        /// Uses the same adapter-position enum as SiSMultiblockAdapterItemInfo.m_eItemPos.
        /// </summary>
        public SiEMultiBlockAdapterPosition m_eItemPos;
    }

    [Serializable]
    public class SiSSidePanelLabelValueInfo : SiSListItemInfoBase
    {
        public string m_label;

        public string m_value;

        public string m_labelColor;

        public string m_valueColor;

        public SiSSidePanelItemInfo m_labelItem;

        public SiSSidePanelItemInfo m_valueItem;

        public int m_iID;
    }

    [Serializable]
    public class SiSViewOptionsItemInfo : SiSListItemInfoBase
    {
        public SiEViewOptionsItemType m_eViewOptionsItemType;

        public bool? m_hasSlider;

        public SiSRangeInfo m_rangeInfo;

        public SiEViewOptionsType m_eViewOptionsType;

        public SiEViewOptionsMode m_eViewOptionsMode;

        public bool? m_tsShowBubble;

        /// <summary>
        /// The typed constructor sets only the item type, so m_tsShowBubble stays null and the two
        /// other enums keep their zero value. Example: new SiSViewOptionsItemInfo(t) yields
        /// m_tsShowBubble == null, while new SiSViewOptionsItemInfo() yields false.
        /// </summary>
        public SiSViewOptionsItemInfo(SiEViewOptionsItemType type)
        {
            this.m_eViewOptionsItemType = type;
        }

        /// <summary>
        /// Sets all three enums to their Unknown members and the bubble flag to an explicit false,
        /// not null.
        /// </summary>
        public SiSViewOptionsItemInfo()
        {
            this.m_eViewOptionsItemType = SiEViewOptionsItemType.eVOIT_Unknown;
            this.m_eViewOptionsType = SiEViewOptionsType.eVOT_Unknown;
            this.m_eViewOptionsMode = SiEViewOptionsMode.eVOM_Unknown;
            this.m_tsShowBubble = false;
        }
    }

    [Serializable]
    public class SiSToothInfo : SiSListItemInfoBase
    {
        public uint m_uiToothNo;

        public SiEToothState m_eToothState;

        public bool? m_canBiogenRef;

        public bool? m_canContralateralCopy;
    }

    [Serializable]
    public class SiSInterfaceDescItem : SiSListItemInfoBase
    {
        public SiEInterfaces m_eInterface;
    }

    /// <summary>
    /// SiSDeviceConfigurationMCL holds lists of this item and of the baud-rate item below, with one
    /// wrapped value per entry.
    /// </summary>
    [Serializable]
    public class SiSComPortDescItem : SiSListItemInfoBase
    {
        public string m_sComPort;
    }

    [Serializable]
    public class SiSBaudRateDescItem : SiSListItemInfoBase
    {
        public uint m_uiBaudRate;
    }

    [Serializable]
    public class SiSAddDeviceInfoResponse
    {
        public SiEInterfaces m_eInterface;

        public string m_sSerialPort;

        public uint m_uiSerialBaudrate;

        public string m_sNetworkHost;

        public uint m_uiNetworkPort;

        /// <summary>
        /// This is not a list item; its constructor fills every field with a placeholder:
        /// eI_Ignore, the "##ignore##" string for both text fields through one local, and 0 for the
        /// baud rate and the port.
        /// </summary>
        public SiSAddDeviceInfoResponse()
        {
            this.m_eInterface = SiEInterfaces.eI_Ignore;
            string _ignore = "##ignore##";
            this.m_sSerialPort = _ignore;
            this.m_uiSerialBaudrate = 0;
            this.m_sNetworkHost = _ignore;
            this.m_uiNetworkPort = 0;
        }
    }

    [Serializable]
    public class SiSDeviceConfigurationMCL : SiSListItemInfoBase
    {
        public string m_sDescription;

        public List<SiSComPortDescItem> m_ComPortsList;

        public List<SiSBaudRateDescItem> m_BaudRatesList;

        public bool? m_isGearhead;

        public bool? m_isLargeWatertank;

        public bool? m_isScanner;

        [SiCIgnoreValue(SiEDeviceType.eDT_Ignore)]
        public SiEDeviceType m_eMCLType;

        public string m_sSerialNumber;

        [SiCIgnoreValue(SiEDeviceStatusIcon.eDSI_Ignore)]
        public SiEDeviceStatusIcon m_eStatusIcon;

        [SiCIgnoreValue(SiEDeviceStatus.eDS_Ignore)]
        public SiEDeviceStatus m_eDeviceStatus;

        public string m_sInfoText;

        /// <summary>
        /// The bool? assignments restate the default null; m_eMCLType is set to eDT_Ignore, which
        /// matches its attribute, while m_eStatusIcon and m_eDeviceStatus are not set here and keep
        /// their enum's zero value.
        /// </summary>
        public SiSDeviceConfigurationMCL()
        {
            this.m_isGearhead = null;
            this.m_isLargeWatertank = null;
            this.m_isScanner = null;
            this.m_eMCLType = SiEDeviceType.eDT_Ignore;
        }
    }

    [Serializable]
    public class SiSToolAidItemInfo : SiSListItemInfoBase
    {
        public SiEToolAidItemType m_eToolAidItemType;

        public SiEToolAidFunction m_eToolAidFunction;

        public SiEToolAidAlignment m_eToolAidAlignment;

        public SiSRangeInfo m_rangeInfo;

        public string m_sText;

        public bool? m_tsIsThreeState;

        public SiEThreeStateCheckState m_eCheckState;

        public bool? m_canCollapse;

        /// <summary>
        /// Every constructor sets m_sText to "##ignore##" and m_eCheckState to eTSCS_Ignore, so
        /// instances differ only in the members passed in; m_tsIsThreeState and m_canCollapse stay
        /// null in all three.
        /// </summary>
        public SiSToolAidItemInfo(SiEToolAidItemType type, SiEToolAidFunction function, SiEToolAidAlignment alignment)
        {
            this.m_eToolAidItemType = type;
            this.m_eToolAidFunction = function;
            this.m_eToolAidAlignment = alignment;
            this.m_sText = "##ignore##";
            this.m_eCheckState = SiEThreeStateCheckState.eTSCS_Ignore;
        }

        /// <summary>
        /// Works like the three-argument form, with alignment fixed at eTAA_Vertical.
        /// </summary>
        public SiSToolAidItemInfo(SiEToolAidItemType type, SiEToolAidFunction function)
        {
            this.m_eToolAidItemType = type;
            this.m_eToolAidFunction = function;
            this.m_eToolAidAlignment = SiEToolAidAlignment.eTAA_Vertical;
            this.m_sText = "##ignore##";
            this.m_eCheckState = SiEThreeStateCheckState.eTSCS_Ignore;
        }

        /// <summary>
        /// Type and function start at their Unknown members, and alignment again defaults to
        /// eTAA_Vertical.
        /// </summary>
        public SiSToolAidItemInfo()
        {
            this.m_eToolAidItemType = SiEToolAidItemType.eTAIT_Unknown;
            this.m_eToolAidFunction = SiEToolAidFunction.eTAF_Unknown;
            this.m_eToolAidAlignment = SiEToolAidAlignment.eTAA_Vertical;
            this.m_sText = "##ignore##";
            this.m_eCheckState = SiEThreeStateCheckState.eTSCS_Ignore;
        }
    }

    [Serializable]
    public class SiSToolAidAdminItemInfo : SiSToolAidItemInfo
    {
        public EInterfaceRestorationDesignMode m_eDesignMode;

        public EInterfaceRestorationType m_eRestorationType;

        /// <summary>
        /// The base parameterless constructor runs first, so an admin item already has Unknown type
        /// and function, vertical alignment, "##ignore##" text and the Ignore check state before
        /// these two fields are set to their Unknown members.
        /// </summary>
        public SiSToolAidAdminItemInfo()
        {
            this.m_eDesignMode = EInterfaceRestorationDesignMode.eIRDM_Unknown;
            this.m_eRestorationType = EInterfaceRestorationType.eIRT_RestorationUnknown;
        }
    }

    /// <summary>
    /// This class and the next three each pair a uint ID with a name string.
    /// </summary>
    [Serializable]
    public class SiSTiBaseInfo : SiSListItemInfoBase
    {
        public uint m_uiTiBaseID;

        public string m_sTiBaseName;
    }

    [Serializable]
    public class SiSTiBaseCompanyInfo : SiSListItemInfoBase
    {
        public string m_Name;

        public uint m_uiID;
    }

    [Serializable]
    public class SiSTiBaseConnectionInfo : SiSListItemInfoBase
    {
        public uint m_uiTiBaseConnectionID;

        public string m_sTiBaseConnectionName;
    }

    [Serializable]
    public class SiSTiScanInfo : SiSListItemInfoBase
    {
        public uint m_uiTiScanID;

        public string m_sTiScanName;
    }

    /// <summary>
    /// This class and the next three each wrap a single ECAIThumbnail enum value as a list item.
    /// </summary>
    [Serializable]
    public class SiSThumbnailFilterInfo : SiSListItemInfoBase
    {
        public ECAIThumbnailFilter m_eThumbnailFilter;
    }

    [Serializable]
    public class SiSThumbnailModifyInfo : SiSListItemInfoBase
    {
        public ECAIThumbnailModify m_eThumbnailModify;
    }

    [Serializable]
    public class SiSThumbnailOptionsInfo : SiSListItemInfoBase
    {
        public ECAIThumbnailOptions m_eThumbnailOptions;
    }

    [Serializable]
    public class SiSThumbnailSelectInfo : SiSListItemInfoBase
    {
        public ECAIThumbnailSelect m_eThumbnailSelect;
    }

    [Serializable]
    public class SiSAcqAddAreaInfo : SiSListItemInfoBase
    {
        public ECAIAreaType m_eAreaType;

        /// <summary>
        /// Nullable, so an area entry can leave content presence unstated (null) instead of false.
        /// </summary>
        public bool? m_hasContent;
    }

    [Serializable]
    public class SiSRecentFileInfo : SiSListItemInfoBase
    {
        public string m_sIdentifikation;

        public string m_sDescription;
    }
}
