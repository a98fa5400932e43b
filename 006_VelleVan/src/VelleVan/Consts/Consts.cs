using System;
using System.Windows;


namespace VelleVan.Consts
{

    /// <summary>
    /// Acquisition area
    /// </summary>
    public enum EArea
    {
        /// <summary>
        /// eA_None and eA_Undefined share 0, so ToString() or a switch on 0 yields only one of the
        /// two names.
        /// </summary>
        eA_None = 0,
        eA_Undefined = 0,
        eA_LowerJaw,
        eA_UpperJaw,
        eA_BuccalRegistration,
        eA_GingivaMaskLower,
        eA_GingivaMaskUpper,
        eA_PreOpLower,
        eA_PreOpUpper,
        eA_BiogenericRefLower,
        eA_BiogenericRefUpper,
        eA_ArticulationReg,
        eA_ImportArea,
        eA_JawRelationReg,
        eA_TissueColor,
        eA_TeethColor,
        eA_OcclusionRegistration,
        /// <summary>
        /// Being implicit and last, this equals the number of areas after the zero entry (16) and
        /// can size arrays indexed by EArea; insert new areas above it.
        /// </summary>
        eA_Count            // must be the last entry
    }

    /// <summary>
    /// Restoration tool activation status
    /// </summary>
    public enum EToolActivation
    {
        eTA_Ignore = 0,
        eTA_Activate,
        eTA_Deactivate
    }

    /// <summary>
    /// Restoration tool acceptance status
    /// </summary>
    public enum EToolAcceptance
    {
        eTA_Accept = 0,
        eTA_Windup,
        eTA_WriteProtected,
        eTA_Failed
    }

    /// <summary>
    /// Restoration tool registration status
    /// </summary>
    public enum EToolRegistration
    {
        eTR_Ignore = 0,
        eTR_Register,
        eTR_Deregister
    }

    /// <summary>
    /// Restoration element selection status
    /// </summary>
    public enum EElementSelection
    {
        eES_Ignore = 0,
        eES_Select,
        eES_Deselect
    }

    /// <summary>
    /// Restoration element blocked status
    /// </summary>
    public enum EElementBlock
    {
        eES_Ignore = 0,
        eES_Block,
        eES_Unblock
    }

    /// <summary>
    /// Busy mode values used in EV_Misc_BusyMode_BW event
    /// </summary>
    public enum EBusyMode
    {
        eBM_Ready = 0,
        eBM_Busy,
        eBM_Working,
        eBM_CaptureStarted,
        eBM_CaptureStopped,
        eBM_RotationProgress,
        eBM_Calibrating,
    }

    /// <summary>
    /// PC subject to values used in EV_Misc_PCSubject_SB
    /// </summary>
    public enum EPCSubject
    {
        ePCS_CopyFromUSB = 0,
        ePCS_CopyFromDiscDrive,
        ePCS_RetrievingDataSource,
        ePCS_CopyToNetwork,
        ePCS_CopyFromNetwork,
        ePCS_CheckingContent,
        ePCS_EnterData,
        ePCS_RegistrationData,
        ePCS_RoughTrimming,
        ePCS_FineTrimming,
        ePCS_MillPreview,
        ePCS_ProposalCalculation,
        ePCS_CheckContacts,
        ePCS_BackgroundData,
        ePCS_ComputerBusy,
        ePCS_ReadyForQualityDoc,
        ePCS_Saving,
        ePCS_GingivaShape,
        ePCS_ProposalMiro,
        ePCS_Downloading,
        ePCS_LCD_Check,
        ePCS_ToolChange,
        ePCS_CopyToDiscDrive,
        ePCS_LowerJawCaptured,
        ePCS_UpperJawCaptured,
        ePCS_BuccalRegistrationCaptured,
        ePCS_ReadyForOK,
        ePCS_Unused1,
        ePCS_Unused2,
        ePCS_CalculatingImages,
        ePCS_EraseCalibration,
        ePCS_CalibratingCam,
    }

    /// <summary>
    /// Motor number enumeration values used in EV_Acq_AcqMotorNumber_BW event
    /// </summary>
    public enum EMotorNumber
    {
        eMN_Unknown = 0,
        eMN_ZAxis = 1,
        eMN_F1Axis = 2,
        eMN_H1Axis = 4,
        eMN_L1Axis = 32,
        eMN_U1Axis = 64,
        eMN_I1Axis = 128,
        eMN_H22Axis = 256,
        eMN_Hold = 512,
        /// <summary>
        /// These values reuse the bits of eMN_F1Axis..eMN_Hold (X=F1=2, Y=H1=4, ZW=L1=32, A=U1=64,
        /// B=I1=128, C=H22=256, OpenChuck=Hold=512), so a number alone cannot tell which axis set
        /// is meant; the receiver must know the machine type.
        /// </summary>
        eMN_XAxis = 2,
        eMN_YAxis = 4,
        eMN_ZAAxis = 8,
        eMN_ZBAxis = 16,
        eMN_ZWAxis = 32,
        eMN_AAxis = 64,
        eMN_BAxis = 128,
        eMN_CAxis = 256,
        eMN_OpenChuck = 512,
        eMN_GYM1Axis = 1024,
        eMN_GYM2Axis = 2048,
        eMN_BAxisZ = 4096,
        eMN_ZSAxis = 8192,
        /// <summary>
        /// Implicitly follows eMN_ZSAxis, so it equals 8193; it is not a count of motors and
        /// combining it with flag values sets the eMN_ZAxis bit.
        /// </summary>
        eMN_Count
    }

    /// <summary>
    /// Motor drive direction enumeration values used in EV_Acq_AcqMotorDriveDirection_BW event
    /// </summary>
    public enum EMotorDriveDirection
    {
        eMDD_Neutral = 0,
        /// <summary>
        /// Neutral and Stop are both 0; Up and Down are separate bits (32, 64), so a value can be
        /// tested with a bitwise AND.
        /// </summary>
        eMDD_Stop = 0,
        eMDD_Up = 32,
        eMDD_Down = 64
    }

    /// <summary>
    /// Movement status for zoom and acquisition motors as sent via EV_Acq_ZoomMaintenanceMovement_SSB and 
    /// EV_Acq_AcqMaintenanceMovement_SSB
    /// </summary>
    public enum EMaintenanceMovement
    {
        eMM_NoShift = 0,
        eMM_Continue = 4096,
        eMM_NewRestart = 8192,
        /// <summary>
        /// Values are single bits (256, 4096, 8192), so they can be OR-combined with each other;
        /// NoShift as 0 is the empty combination.
        /// </summary>
        eMM_OpenChuck = 256
    }

    /// <summary>
    /// Flexible values for power LED
    /// </summary>
    public enum EPowerKeyLEDState
    {
        ePKL_Off = 0,
        ePKL_On,
        ePKL_BlinkFast,
        ePKL_BlinkSlow
    }

    /// <summary>
    /// Rotating growing values for turntable movement
    /// </summary>
    public enum ERotCounter
    {
        eRC_Unknown = 0,
        /// <summary>
        /// Upper bound of a signed 16-bit counter; a rotation counter that grows past this value
        /// must wrap rather than overflow the field it is sent in.
        /// </summary>
        eRC_Max = 32767
    }

    /// <summary>
    /// Direction of turntable rotation
    /// </summary>
    public enum ERotDir
    {
        /// <summary>
        /// Sign gives the direction, so Stop is 0 and Clockwise is 1; the value can multiply a step
        /// count directly.
        /// </summary>
        eRD_CounterClockwise = -1,
        eRD_Stop,
        eRD_Clockwise
    }

    /// <summary>
    /// Rotation status
    /// </summary>
    public enum ERotError
    {
        eRE_Ok = 0,
        eRE_Error,
        eRE_StepLoss
    }

    /// <summary>
    /// Large Zoom motor move status 
    /// </summary>
    public enum ERotInLargeZoom
    {
        eRILZ_Unknown = 0,
        eRILZ_FailedFound,
        eRILZ_ToLeft,              // toward 0 degrees
        eRILZ_FoundZero,
        eRILZ_ToRight              // toward 359 degrees
    }

    /// <summary>
    /// Small Zoom motor move status 
    /// </summary>
    public enum ERotInSmallZoom
    {
        /// <summary>
        /// Starts at 1, unlike ERotInLargeZoom which starts at 0, so equal names in the two enums
        /// carry numbers that differ by one.
        /// </summary>
        eRISZ_Unknown = 1,
        eRISZ_FailedFound,
        eRISZ_ToLeft,              // toward 0 degrees
        eRISZ_FoundZero,
        eRISZ_ToRight              // toward 359 degrees
    }

    /// <summary>
    /// Small Zoom motor move status 
    /// </summary>	
    public enum ERotInTiltHead
    {
        /// <summary>
        /// Starts at 1 as ERotInSmallZoom does; the names after FoundZero diverge from the zoom
        /// enums, so values are not interchangeable.
        /// </summary>
        eRITH_Unknown = 1,
        eRITH_FailedFound,
        eRITH_ToULeft,			// toward 0 degrees
        eRITH_FoundZero,
        eRITH_ToLeft,			// toward 359 degrees
        eRITH_ToRight,			// toward 180 degrees
    }

    /// <summary>
    /// Online help popup locations
    /// </summary>
    public enum EOnlineHelpLocation
    {
        eOHL_TopRight = 0,
        eOHL_BottomRight,
        eOHL_BottomLeft,
        eOHL_TopLeft,
        eOHL_MiddleLeft,
        eOHL_MiddleRight,
        eOHL_MiddleTop,
        eOHL_MiddleBottom
    }

    /// <summary>
    /// Bag down movement type
    /// </summary>
    public enum EBagDownMovement
    {
        eBDM_NoMovement = 0,
        eBDM_Movement
    }

    /// <summary>
    /// Bag movement type
    /// </summary>
    public enum EBagMovement
    {
        eBM_Null = 0,
        eBM_Down,
        eBM_Up,
        eBM_Both
    }

    /// <summary>
    /// Bag watchdog reset type
    /// </summary>
    public enum EBagWatchdogReset
    {
        eBWR_Null = 0,
        eBWR_Reset
    }

    /// <summary>
    /// DLL actions
    /// </summary>
    public enum EDLLAction
    {
        eDA_Dummy,
        eDA_Count
    }

    /// <summary>
    /// Limit run status
    /// </summary>
    public enum ERunLimitStatus
    {
        eRLS_SaveRunLimits = 0,
        eRLS_ReadRunLimits,
        eRLS_Error
    }

    /// <summary>
    /// Plunger movement type
    /// </summary>
    public enum EPlungerDir
    {
        eMME_Null = 0,
        eMME_Down,
        eMME_Up,
        eMME_Both,
        eMME_0,
        eMME_1,
        eMME_2,
        eMME_3,
        eMME_4,
        eMME_5,
        eMME_6,
        eMME_7,
        eMME_8
    }

    /// <summary>
    /// Processing modes
    /// </summary>
    public enum EProcessingMode
    {
        ePM_Unknown = 0,
        ePM_Grinding,
        ePM_Shaping
    }

    /// <summary>
    /// Mill Service
    /// </summary>
    public enum EMillService
    {
        eMS_Off = 0,
        eMS_On,
        eMS_OnlyC,
        eMS_OnlyPGrinder,
        eMS_OnlyPShaper
    }

    /// <summary>
    /// Workflow message map level 1
    /// </summary>
    public enum EWorkflowMessageMapLevel1
    {
        /// <summary>
        /// Values are grouped in blocks of ten per subsystem; Save..QuitResponse run 0..3 after the
        /// -1 start, so new entries in that group must stay below 10.
        /// </summary>
        eWMML1_Unknown = -1,
        eWMML1_Save,
        eWMML1_SaveAs,
        eWMML1_QuitRequest,
        eWMML1_QuitResponse,
        eWMML1_AdministrationActivate = 10,
        eWMML1_AcquisitionActivate = 20,
        eWMML1_MarginActivate = 30,
        eWMML1_RestorationActivate = 40,
        eWMML1_MillActivate = 50,
        eWMML1_PortalActivate = 60,
        eWMML1_StackCollectActivate = 70,
        eWMML1_StackDesignActivate = 80,
        eWMML1_StackMillActivate = 90,
        eWMML1_StackImport = 100,
        eWMML1_StackExport = 105,
        eWMML1_ConfigurationActivate = 200,
        eWMML1_AboutCaseActivate = 210,
        eWMML1_CloseCaseActivate = 220,
        eWMML1_RecentFileListActivate = 230,
        eWMML1_StartApplication = 240,
        eWMML1_LicensemanagmentActivate = 250,
        eWMML1_HelpActivate = 260,
        eWMML1_ProductHomepageActivate = 270,
        eWMML1_AdministrationPlugins = 280,
        eWMML1_ShowAboutDialog = 290,
        eWMML1_AboutDialogClosed = 300,
        eWMML1_UnhandledExceptionFailure = 310,
        eWMML1_CloseActiveJobActivate = 320,
        eWMML1_AddJobActivate = 330,
        eWMML1_SaveActive = 340,
        eWMML1_QuickHelpActivate = 350
    }

    /// <summary>
    /// Workflow message map level 1 - Acquisition
    /// </summary>
    public enum EWorkflowMessageMapLevel2Acquisition
    {
        eWMML2A_AreaLowerJaw = 0,
        eWMML2A_AreaUpperJaw,
        eWMML2A_AreaBuccalReg,
        eWMML2A_AreaBiogenRefLower,
        eWMML2A_AreaBiogenRefUpper,
        eWMML2A_AreaGingivaMaskLower,
        eWMML2A_AreaGingivaMaskUpper,
        eWMML2A_AreaPreOpLower,
        eWMML2A_AreaPreOpUpper,
        eWMML2A_AreaArticulationReg,
        /// <summary>
        /// Explicit 20 leaves room after the area entries (0..9) for new areas; StopAcquisition
        /// through SelectDevice follow as 21..26.
        /// </summary>
        eWMML2A_StartAcquisition = 20,
        eWMML2A_StopAcquisition,
        eWMML2A_Capture,
        eWMML2A_DeleteLastCaptured,
        eWMML2A_ControlDevice,
        eWMML2A_DeviceConnection,
        eWMML2A_SelectDevice,
        /// <summary>
        /// Fixed at 30 so it stays stable even if entries are added to the 20..26 block.
        /// </summary>
        eWMML2A_ActivateArea = 30
    }

    /// <summary>
    /// Workflow message map level 1 - Administration
    /// </summary>
    public enum EWorkflowMessageMapLevel2Administration
    {
        eWMML2A_CaseCreate = 0,
        eWMML2A_CaseDelete,
        eWMML2A_CaseOpen,
        eWMML2A_CaseClose,
        eWMML2A_CaseImport,
        eWMML2A_CaseExport,
        eWMML2A_RestorationCreate,
        eWMML2A_RestorationDelete,
        eWMML2A_ElementModify,
        eWMML2A_ElementsModifyAccept,
        eWMML2A_ElementsModifyCancel,
        eWMML2A_ElementsModifyStart,
        eWMML2A_PatientDelete,
        eWMML2A_PatientModifyAccept,
        eWMML2A_PatientModifyCancel,
        eWMML2A_PatientModifyStart,
        eWMML2A_PatientSelect,
        eWMML2A_PatientUnselect,
        eWMML2A_ToothSelect,
        eWMML2A_ToothUnselect,
        eWMML2A_DefineRestoration,
        eWMML2A_ActiveJobClose,
        eWMML2A_VirtualSeatingExportLayer
    }

    /// <summary>
    /// Workflow message map level 1 - Mill
    /// </summary>
    public enum EWorkflowMessageMapLevel2Mill
    {
        eWMML2M_BreakMilling = 1,
        eWMML2M_OnStopMilling,
        eWMML2M_OnBreakMilling
    }

    /// <summary>
    /// Workflow message map level 1 - StackCollect
    /// </summary>
    public enum EWorkflowMessageMapLevel2StackCollect
    {
        eWMML2SC_StackElementImport = 1,
        eWMML2SC_StackElementExport
    }

    /// <summary>
    /// Workflow message map level 1 - StackDesign
    /// </summary>
    public enum EWorkflowMessageMapLevel2StackDesign
    {
        eWMML2M_DUMMYStackDesign = 1
    }

    /// <summary>
    /// Workflow message map level 3 - Margin
    /// </summary>
    public enum EWorkflowMessageMapLevel3Margin
    {
        /// <summary>
        /// FirstMessage and Back share 0; FirstMessage marks the start of the range for iteration.
        /// </summary>
        eWMML3M_FirstMessage = 0,

        eWMML3M_Back = 0,
        eWMML3M_Forward,
        eWMML3M_ReferenceToothCorrelation,
        eWMML3M_ReferenceToothCenter,
        eWMML3M_ReferenceToothCenterAfterLoad,
        eWMML3M_ReferenceToothCenterReset,
        eWMML3M_ReferenceToothRecomputeCopyLine,
        eWMML3M_Undo,
        eWMML3M_OK,
        eWMML3M_Cancel,
        eWMML3M_InsertionAxis,
        eWMML3M_InsertionAxisDone,
        eWMML3M_RestorationAxis,
        eWMML3M_RestorationAxisDone,
        eWMML3M_InsertionAxisVisualization,
        eWMML3M_InsertionAxisLookAt,
        eWMML3M_InsertionAxisReset,
        eWMML3M_TrimReset,
        eWMML3M_AutoTrim,
        eWMML3M_AutoBuccReg,
        eWMML3M_ModelGenCavity,
        eWMML3M_ToolSelectionStart,
        eWMML3M_ToolStop,
        eWMML3M_NoTool,
        eWMML3M_FirstTool,
        /// <summary>
        /// Explicit 24 equals what the implicit sequence already yields after FirstTool (23); it
        /// pins the value so later insertions above would collide rather than shift ToolCut
        /// silently.
        /// </summary>
        eWMML3M_ToolCut = 24,
        eWMML3M_ToolReplace,
        eWMML3M_ToolSmooth,
        eWMML3M_ToolFormAdd,
        eWMML3M_ToolFormSubtract,
        eWMML3M_ToolSmileDesignGuideline,
        eWMML3M_ActivatePreparationAnalysis,
        eWMML3M_AfterTool,
        /// <summary>
        /// NumMessages equals AfterTool (31), not one past it, so a loop bounded by it excludes
        /// AfterTool itself.
        /// </summary>
        eWMML3M_NumMessages = eWMML3M_AfterTool
    }

    /// <summary>
    /// Workflow message map level 3 - Restoration
    /// </summary>
    public enum EWorkflowMessageMapLevel3Restoration
    {
        eWMML3R_FirstMessage = 0,

        /// <summary>
        /// Undefined and FirstMessage share 0; NumMessages below ends up as 14, one past Cancel, so
        /// it counts all entries.
        /// </summary>
        eWMML3R_Undefined = 0,
        eWMML3R_Back,
        eWMML3R_Forward,
        eWMML3R_ResetElement,
        eWMML3R_ResetBaseLine,
        eWMML3R_UpdateRestoration,
        eWMML3R_SelectionChanged,
        eWMML3R_ToolSelectionStart,
        eWMML3R_ComputeDrillKeySupport,
        eWMML3R_ComputeDrillTemplate,
        eWMML3R_Undo,
        eWMML3R_Reset,
        eWMML3R_OK,
        eWMML3R_Cancel,
        eWMML3R_NumMessages
    }

    /// <summary>
    /// Workflow message map level 2R - CAD2Restoration
    /// </summary>
    public enum EWorkflowMessageMapCAD
    {
        eWMML2R_ActivateElement = 0,
        eWMML2R_SetCamera,
        eWMML2R_Zoom
    }

    /// <summary>
    /// Button sizes enumeration values
    /// </summary>
    /// 
    public enum EButtonSize
    {
        eBS_Small = 0,
        eBS_SmallAcq,
        eBS_Normal,
        eBS_Big
    }

    /// <summary>
    /// Left arrow icon for record button
    /// </summary>
    public enum EButtonLeftArrow
    {
        eBLA_None = 0,
        eBLA_NoWhite,
        eBLA_NoGray,
        eBLA_GreenWhite,
        eBLA_GreenGray,
        eBLA_RedWhite
    }

    public enum EButtonFormat
    {
        eBF_Standard = 0,
        eBF_Larger
    }

    /// <summary>
    /// Scan process mode
    /// </summary>
    public enum EScanProcessingMode
    {
        eHDSPM_Unknown = 0,
        eHDSPM_SBSolo,
        eHDSPM_BSBSolo,
        eHDSPM_SBTeam = 10,
        eHDSPM_BSBTeam
    }

    /// <summary>
    /// Different modes for the Scan process view
    /// </summary>
    public enum EScanProcessingViewMode
    {
        eSPVM_Simple = 0,
        eSPVM_Advanced,
        eSPVM_DuoRescan
    }

    /// <summary>
    /// Different status symbols for the Scans in 'Capture to CAD' process view
    /// </summary>
    public enum EScanStatus
    {
        eSS_Undefined = 0,
        eSS_Captured,
        eSS_CapturedWorking,
        eSS_Registered,
        eSS_RegisteredWorking,
        eSS_Calculating
    }

    /// <summary>
    /// New Mill Button Types
    /// Are introduced to fix poor design of MillInformationDialog and
    /// MillInformationWindow because SiMT_Button data type can only use
    /// some of the different buttons anymore (MantisId 28756)
    /// Instead of using MessageBoxButtons from MillInformationWindow
    /// Enumerations are used from now on as input parameters
    /// Values and naming is largely taken from MillInformationDialog, but is unified with
    /// MillInformationWindow as far as possible
    /// The button types can be combined by using the + operator
    /// on the enum variables
    /// Example: ENewMillButtonType.eNMBT_OkButton + ENewMillButtonType.eNMBT_DownButton0
    /// </summary>
    public enum ENewMillButtonType
    {
        /// <summary>
        /// These are bit values combined with +, which equals bitwise OR only while each bit is
        /// used once; DownButton and DownButton0 are both 0x0004, so adding both gives 0x0008 and
        /// sets no button bit.
        /// </summary>
        eNMBT_StartButton = 0x0001,
        eNMBT_StopButton = 0x0002,
        eNMBT_DownButton = 0x0004,
        eNMBT_DownButton0 = 0x0004,
        eNMBT_DownButton1 = 0x0010,
        eNMBT_FuncButton = 0x0020,
        eNMBT_ConfirmButton = 0x0040,
        eNMBT_OkButton = 0x0080,
        eNMBT_DetailsButton = 0x0100,
        eNMBT_ContinueButton = 0x0200,
        eNMBT_RetryButton = 0x0400,
        eNMBT_OpenChuck = 0x1000,
        eNMBT_YesButton = 0x4000,
        eNMBT_NoButton = 0x8000,
        /// <summary>
        /// Ignore sits at 0x100000, well above the button bits, so it can be added to any
        /// combination without clashing.
        /// </summary>
        eNMBT_Ignore = 0x100000
    }

    /// <summary>
    /// New values for mill info type
    /// Are introduced to fix poor design of MillInformationDialog and
    /// MillInformationWindow because SiMT_Button data type can only use
    /// some of the different buttons anymore (MantisId 28756)
    /// Instead of using the predefined values from MillInformationDialog 
    /// (which are not unique for example: 0x1000 was used as open chuck
    /// and as dummy) an enumeration is introduced used throughout MillInformationDialog
    /// ,MillInformationWindow and Operative
    /// </summary>
    public enum ENewMillInfoType
    {
        eNMIT_Unknown = -1,
        eNMIT_DoorOpen = 0,
        eNMIT_ProcessAborted,
        eNMIT_PositionBurs,
        eNMIT_EInsertBlock,
        eNMIT_InsertScanModel,
        eNMIT_InsertCalibSTools,
        eNMIT_RemoveCalibSTools,
        eNMIT_CalibrationSucceeded,
        eNMIT_RestartMilling,
        eNMIT_BlockTooSmall,
        eNMIT_MillingSucceeded,
        eNMIT_InsufficientWaterPressure,
        eNMIT_ChangeWater,
        eNMIT_ScanningBarCode,
        eNMIT_WaitCalculatingImages,
        eNMIT_ScanImplantWithAngle0,
        /// <summary>
        /// Explicit 17 and 18 leave 16 unused after ScanImplantWithAngle0 (15).
        /// </summary>
        eNMIT_DisplayException = 17,
        eNMIT_DisplayExceptionWithDetail = 18,
        eNMIT_DoNotLubrication,
        eNMIT_EditBarCode,
        eNMIT_ServiceIntervallWarning,
        eNMIT_ReadingBarCodeWithPen,
        eNMIT_FewQualityLabelCreditsForMill,
        eNMIT_NoQualityLabelFound,
        eNMIT_BarCodeInputUpdate,
        eNMIT_ChangeScrew,
        eNMIT_NoQualityLabelFoundQuestion,
        eNMIT_SpindleRunIn,
        eNMIT_ServiceSpindleMaintenance,
        /// <summary>
        /// The single-spindle calibration group starts at 100 to stay clear of the general info
        /// values below.
        /// </summary>
        eNMIT_CalibSetSingleSpindleInsert = 100,
        eNMIT_CalibSetSingleSpindleRemove,
        eNMIT_CalibSetSingleSpindleDialogUpdate,
        eNMIT_CalibSetSingleSpindleDiameterBlankUpdate,
        eNMIT_CalibSetSingleSpindleDiameterPinUpdate,
        /// <summary>
        /// CloseInfo and HideInfo are control codes, not dialogs, placed just below the progress
        /// range.
        /// </summary>
        eNMIT_CloseInfo = 0x0998,
        eNMIT_HideInfo = 0x0999,
        /// <summary>
        /// FirstProgress equals ProgressMill (0x1000); every value from it upward is a progress
        /// type, so a range test against it tells progress from plain info.
        /// </summary>
        eNMIT_FirstProgress = 0x1000,
        eNMIT_ProgressMill = 0x1000,
        eNMIT_ProgressScan = 0x1001,
        eNMIT_ProgressCalibMill = 0x1002,
        eNMIT_ProgressCalibScan = 0x1003,
        eNMIT_ProgressDownload = 0x1004
    }

    public enum ERestorationElementSelectionMessageType
    {
        eTSMT_Full = 0,
        eTSMT_Update
    }

    /// <summary>
    /// Product flavour
    /// </summary>
    public enum EProduct
    {
        ePROD_Unknown = 0,
        ePROD_Cerec,
        ePROD_InLab,
        ePROD_InLabForAbutments,
        ePROD_CerecConnect,
        ePROD_InLabStack,
        ePROD_ConnectSLA,
        ePROD_ApolloDI,
        ePROD_EvvovikConnectPortal,
        ePROD_BrainCAM,
        ePROD_CERECOrtho,
        ePROD_EvvovikConnect,
        ePROD_CERECPremium,
        ePROD_CERECPremiumStack
    }

    /// <summary>
    /// Region
    /// </summary>
    public enum ERegion
    {
        eREG_WW = 0,
        /// <summary>
        /// Values are ISO 3166-1 numeric country codes; eREG_WW as 0 stands for no specific
        /// country.
        /// </summary>
        eREG_SAU = 682,                     // Saudi Arabia
        eREG_CHN = 156,                     // China
        eREG_TWN = 158,                     // Taiwan
        eREG_CZE = 203,                     // Czech Republic
        eREG_DNK = 208,                     // Denmark
        eREG_NLD = 528,                     // Netherlands
        eREG_GBR = 826,                     // Great Britain
        eREG_FIN = 246,                     // Finland
        eREG_FRA = 250,                     // France
        eREG_DEU = 276,                     // Germany
        eREG_GRC = 300,                     // Greece
        eREG_ISR = 376,                     // Israel
        eREG_HUN = 348,                     // Hungary
        eREG_ITA = 380,                     // Italy
        eREG_JPN = 392,                     // Japan
        eREG_KOR = 410,                     // Korea
        eREG_NOR = 578,                     // Norway
        eREG_POL = 616,                     // Poland
        eREG_PRT = 620,                     // Portugal
        /// <summary>
        /// A leading zero in C# is not octal, so 076 is decimal 76.
        /// </summary>
        eREG_BRA = 076,                     // Brazil
        eREG_RUS = 643,                     // Russia
        eREG_SVK = 703,                     // Slowakia Republic
        eREG_SVN = 705,                     // Slovenia
        eREG_ESP = 724,                     // Spain
        eREG_SWE = 752,                     // Sweden
        eREG_TUR = 792,                     // Turkey
        eREG_USA = 840                      // United States of America
    }

    /// <summary>
    /// Scanbody Types
    /// </summary>
    public enum EScanbodyType
    {
        eSBT_Unknown = -1,
        eSBT_Evvovik = 0,
        eSBT_EvvovikChairside,
        eSBT_EvvovikOnePiece
    }

    /// <summary>
    /// Pen Button Actions
    /// </summary>
    public enum EPenButtonActions
    {
        ePBA_Unknown = 0,
        ePBA_PBU_VersionOld,
        ePBA_PBU_VersionNew,
        ePBA_ALT_F4,
        ePBA_DeactivateBagCrosshair,
        ePBA_AlignmentCrosshair,
        ePBA_StartCaptureSequence,
        ePBA_StopCapture,
        ePBA_ResetPartialModel,
        ePBA_ZoomAndTurntable,
        ePBA_None,
    }

    public enum EMillOptions
    {
        eMO_EndoMode = 0,
        eMO_SinterSupport,
        eMO_BurSet1,
        eMO_BurSet2,
        eMO_PinThinning
    }

    public enum EMillMode
    {
        eMM_FastMilling = 0,
        eMM_NormalMilling,
        eMM_PreciseMilling
    }

    public enum EMillModeFeedback
    {
        eMMF_OK = 0,
        eMMF_NASmallMarginThickness,
        eMMF_NASmallMarginRampWidth,
        eMMF_NASmallMarginThicknessMarginRampWidth,
        eMMF_NAMillDevice,
        eMMF_NARestorationType,
        eMMF_NAMaterial,
        eMMF_NAGeometry,
        eMMF_NAInstruments

    }

    /// <summary>
    /// Value Data Type Flags
    /// </summary>
    [Flags]
    public enum EValueDataTypeFlags
    {
        eVDT_Int = 0x0001,
        eVDT_String = 0x0002,
        eVDT_Boolean = 0x0004
    }

    /// <summary>
    /// Value Data Object Types
    /// </summary>
    public enum EValueDataObject
    {
        eVDO_Undefined = 0,
        eVDO_DisplayUpperJaw,
        eVDO_DisplayLowerJaw,
        eVDO_DisplayRestorations,
        eVDO_DisplayPreOp,
        eVDO_DisplayGingivaMask,
        eVDO_DisplayBiogenericReference,
        eVDO_DisplayOcclusalContact,
        eVDO_DisplayAproximalContact,
        eVDO_ChangeOdontogram,
        eVDO_ShowInsertionAxisDistal,
        eVDO_ShowInsertionAxisMesial,
        eVDO_ResetRememberAnswer,
        eVDO_AutoCollapseToolMenu,
        eVDO_ShowSideMirrorMesial,
        eVDO_ShowSideMirrorBuccal
    }

    /// <summary>
    /// UserNotification logging flags
    /// </summary>
    public enum EUserNotificationSubsystem
    {
        eUNS_Unknown = 0,
        eUNS_Administration,
        eUNS_Configuration,
        eUNS_Acquisition,
        eUNS_Margin,
        eUNS_Restoration,
        eUNS_Mill,
        eUNS_Portal,
        eUNS_StackCollect,
        eUNS_StackDesign,
        eUNS_StackMill,
        eUNS_Plugin
    }

    /// <summary>
    /// UserNotification type flags
    /// </summary>
    public enum EUserNotificationType
    {
        eUNT_ResetNotification = 0,
        /// <summary>
        /// Exclamation and Warning share one MessageBoxImage value, as do Information and Asterisk,
        /// and Stop and Error, so these pairs cannot be told apart once stored.
        /// </summary>
        eUNT_IconExclamation = (int)System.Windows.MessageBoxImage.Warning,
        eUNT_IconWarning = (int)System.Windows.MessageBoxImage.Warning,
        eUNT_IconInformation = (int)System.Windows.MessageBoxImage.Asterisk,
        eUNT_IconAsterisk = (int)System.Windows.MessageBoxImage.Asterisk,
        eUNT_IconQuestion = (int)System.Windows.MessageBoxImage.Question,
        eUNT_IconStop = (int)System.Windows.MessageBoxImage.Stop,
        eUNT_IconError = (int)System.Windows.MessageBoxImage.Error,
        /// <summary>
        /// 80 sits outside the MessageBoxImage values (0, 16, 32, 48, 64) so it does not collide
        /// with them.
        /// </summary>
        eUNT_IconOk = 80
    }

    /// <summary>
    /// MessageBox type flags
    /// </summary>
    public enum EMessageBoxType
    {
        /// <summary>
        /// Button kinds use the low values 0..10, icons use multiples of 16 up to 64 plus 128, and
        /// default buttons use 256, 512 and 768, so one of each can be added without overlap.
        /// </summary>
        eMBT_Ok = (int)System.Windows.MessageBoxButton.OK,
        eMBT_OkCancel = (int)System.Windows.MessageBoxButton.OKCancel,
        /// <summary>
        /// 2, 5 and 6 are chosen to fill values that the WPF MessageBoxButton enum does not define
        /// (it uses 0, 1, 3, 4).
        /// </summary>
        eMBT_RetryCancel = 5,
        eMBT_YesNo = (int)System.Windows.MessageBoxButton.YesNo,
        eMBT_YesNoCancel = (int)System.Windows.MessageBoxButton.YesNoCancel,
        eMBT_AbortRetryIgnore = 2,
        eMBT_CancelRetryContinue = 6,
        eMBT_OneCustomButton = 7,
        eMBT_TwoCustomButtons = 8,
        eMBT_ThreeCustomButtons = 9,
        eMBT_FourCustomButtons = 10,
        eMBT_IconExclamation = (int)System.Windows.MessageBoxImage.Exclamation,
        eMBT_IconWarning = (int)System.Windows.MessageBoxImage.Warning,
        eMBT_IconInformation = (int)System.Windows.MessageBoxImage.Information,
        eMBT_IconAsterisk = (int)System.Windows.MessageBoxImage.Asterisk,
        eMBT_IconQuestion = (int)System.Windows.MessageBoxImage.Question,
        eMBT_IconStop = (int)System.Windows.MessageBoxImage.Stop,
        eMBT_IconError = (int)System.Windows.MessageBoxImage.Error,
        eMBT_IconHand = (int)System.Windows.MessageBoxImage.Hand,
        eMBT_IconOK = 128,
        /// <summary>
        /// MessageBoxResult.None is 0, so the first default button is the absence of the
        /// 256/512/768 bits.
        /// </summary>
        eMBT_DefaultButton1 = (int)System.Windows.MessageBoxResult.None,
        eMBT_DefaultButton2 = 256,
        eMBT_DefaultButton3 = 512,
        eMBT_DefaultButton4 = 768,

        /// <summary>
        /// Combined values built by addition; e.g. IconError (16) + Ok (0) = 16, IconQuestion (32)
        /// + YesNo (4) = 36.
        /// </summary>
        eMBT_IconErrorOk = eMBT_IconError + eMBT_Ok,
        eMBT_IconInformationOk = eMBT_IconInformation + eMBT_Ok,
        eMBT_IconQuestionYesNo = eMBT_IconQuestion + eMBT_YesNo,
        eMBT_IconWarningOk = eMBT_IconWarning + eMBT_Ok,
        /// <summary>
        /// IconOK (128) + Ok (0) = 128.
        /// </summary>
        eMBT_IconOKOk = eMBT_IconOK + eMBT_Ok

    }

    /// <summary>
    /// MessageBoxResult type flags
    /// </summary>
    public enum EMessageBoxResult
    {
        eMBR_Unkown = -1,
        eMBR_Ok = (int)System.Windows.MessageBoxResult.OK,
        eMBR_Cancel = (int)System.Windows.MessageBoxResult.Cancel,
        /// <summary>
        /// Abort is set to 3 so that Retry and Ignore follow as 4 and 5.
        /// </summary>
        eMBR_Abort = 3,
        eMBR_Retry,
        eMBR_Ignore,
        eMBR_Yes = (int)System.Windows.MessageBoxResult.Yes,
        eMBR_No = (int)System.Windows.MessageBoxResult.No,
        /// <summary>
        /// Follows eMBR_No (7), so Close..Continue become 8..11, and CustBtnOne restarts at 12
        /// below; Timeout sits far away at 32000 so it matches
        /// EUserNotificationResult.eUNR_Timeout.
        /// </summary>
        eMBR_Close,
        eMBR_Help,
        eMBR_TryAgain,
        eMBR_Continue,
        eMBR_Timeout = 32000,
        eMBR_CustBtnOne = 12,
        eMBR_CustBtnTwo,
        eMBR_CustBtnThree,
        eMBR_CustBtnFour
    }

    /// <summary>
    /// MessageBox priority
    /// </summary>
    public enum EMessageBoxPriority
    {
        eMBP_Normal = 0,
        eMBP_High,
        eMBP_Max
    }

    /// <summary>
    /// User notification action type
    /// </summary>
    public enum EUserNotificationAction
    {
        eUNA_Synchron = 0,
        eUNA_Asynchron,
        eUNA_AsynchronContinue
    }

    /// <summary>
    /// User notification result
    /// </summary>
    public enum EUserNotificationResult
    {
        eUNR_Failed = 0,
        eUNR_Confirmed,
        /// <summary>
        /// Aborted 3 and Timeout 32000 line up with EMessageBoxResult.eMBR_Abort and eMBR_Timeout,
        /// and WaitContinue 11 with eMBR_Continue, so results can be cast across.
        /// </summary>
        eUNR_Aborted = 3,
        eUNR_Timeout = 32000,
        eUNR_WaitContinue = 11,
    }

    /// <summary>
    /// User notification flags
    /// </summary>
    [Flags]
    public enum EUserNotificationFlags
    {
        eUNF_NoSubSystemSwitchAfterConfirm = 0x0001,
        eUNF_AutoConfirmTimeout = 0x0002,
        eUNF_KeepFlushing = 0x0004,
        eUNF_NoProcessingBeforeSubSystemSwitch = 0x0008,
        eUNF_NoProcessingAfterSubSystemSwitch = 0x0010,
        eUNF_NoSound = 0x0020
    }

    /// <summary>
    /// User notification target area
    /// </summary>
    public enum EUserNotificationTargetArea
    {
        eUNTA_Unknown = 0,
        eUNTA_AcquisitionDeviceController,
        eUNTA_RestorationController,
    }

    /// <summary>
    /// Baudrates
    /// </summary>
    public enum SiEBaudRates
    {
        eBR_50 = 50,
        eBR_300 = 300,
        eBR_1200 = 1200,
        eBR_2400 = 2400,
        eBR_4800 = 4800,
        eBR_9600 = 9600,
        eBR_19200 = 19200,
        eBR_38400 = 38400,
        eBR_57600 = 57600,
        eBR_115200 = 115200,
        eBR_230400 = 230400,
        eBR_460800 = 460800,
        eBR_500000 = 500000            // USB1.1 limit
    }

    public enum ESoundType
    {
        /// <summary>
        /// Negative values fall outside both the MessageBoxImage range and the custom 0x100 steps.
        /// </summary>
        eSNDT_None = -2,
        eSNDT_Simple = -1,
        /// <summary>
        /// The first entries map to MessageBoxImage values (0, 48, 64, 32, 16); the custom sounds
        /// step by 0x100 from 0x100 so they stay above those values.
        /// </summary>
        eSNDT_Ok = (int)MessageBoxImage.None,
        eSNDT_IconExclamation = (int)MessageBoxImage.Warning,
        eSNDT_IconAsterisk = (int)MessageBoxImage.Information,
        eSNDT_IconQuestion = (int)MessageBoxImage.Question,
        eSNDT_IconHand = (int)MessageBoxImage.Error,
        eSNDT_GlassIn = 0x100,
        eSNDT_GlassOut = 0x200,
        eSNDT_SpeechOn = 0x300,
        eSNDT_SpeechOff = 0x400,
        eSNDT_SpeechMisrecognition = 0x500,
        eSNDT_SpeechDisambiguation = 0x600,
        eSNDT_CameraOn = 0x700,
        eSNDT_CameraOff = 0x800,
        eSNDT_CameraNotFound = 0x900,
        eSNDT_CameraMeasureCompleted = 0xA00,
        eSNDT_UserNotification = 0xB00,
        eSNDT_AcqFocusError = 0xC00,
        eSNDT_AcqRegistrationError = 0xD00,
        eSNDT_ClusterRegistrationSuccessful = 0xE00,
        eSNDT_ClusterRegistrationUnsuccessful = 0xF00,
        eSNDT_SequentialRegistrationSuccessful = 0x1000,
        eSNDT_CameraVolumeLevelCCT1 = 0x1100,
        eSNDT_CameraVolumeLevelCCT2 = 0x1200,
        eSNDT_CameraVolumeLevelCCT3 = 0x1300,
        eSNDT_InEos2MeasureStarted = 0x1400,
        eSNDT_InEos2MeasureCompleted = 0x1500,
        eSNDT_InEos2PlanningError = 0x1600,
        eSNDT_StartupSoundDummy = 0x1700
    };

    public enum ESoundFlags
    {
        eSNDF_Flush = 0x0001
    };

    public enum EUserNotificationFunctionCall
    {
        eUNFC_SimplifiedNotification = 0,
        eUNFC_ComplexNotification,
        eUNFC_NotificationInterfaceDesc,
        eUNFC_SimplifiedConfirm,
        eUNFC_SimplifiedCancel
    }

    public enum SiEActivationMode
    {
        eM_Ignore = 0,
        eM_Activate,
        eM_Deactivate
    }

    public enum SiEAreaSelectionType
    {
        eACT_Select = 0,
        eACT_Copy,
        eACT_Move,
        eACT_Delete
    }

    public enum EPaletteType
    {
        ePT_None = 0,
        ePT_Grey,
        ePT_Area,
        ePT_AreaFocus
    }

    public enum SiEBlockStatusIcon
    {
        eBSI_Ignore = -1,
        /// <summary>
        /// Both values are bit patterns; Default 0x06 contains the Warning bit 0x02.
        /// </summary>
        eBSI_Warning = 0x02,
        eBSI_Default = 0x06,
    }

    public enum SiEBagelItemType
    {
        eBIT_Unknown = 0,
        eBIT_Dummy,
        eBIT_ToolCutAcquisition,
        eBIT_ToolJawLineROIAcquisition,
        eBIT_ToolJawLinePositioningAcquisition,
        eBIT_ToolJawLineCheckAcquisition,
        eBIT_ToolCut,
        eBIT_ToolCutOutside,
        eBIT_ToolCutInside,
        eBIT_ToolCutLaterally,
        eBIT_ToolReplace,
        eBIT_ToolSmooth,
        eBIT_ToolCOIForm,
        eBIT_ToolForm,
        eBIT_ToolFormAdd,
        eBIT_ToolFormSubtract,
        eBIT_ToolFormStrength,
        eBIT_ToolFormDiameter,
        eBIT_ToolMove,
        eBIT_ToolMoveTransRot,
        eBIT_ToolMoveTranslation,
        eBIT_ToolMoveRotation,
        eBIT_ToolMoveScaling,
        eBIT_ToolMoveBoxSphere,
        eBIT_ToolPositionBox,
        eBIT_ToolRotateSphere,
        eBIT_ToolMoveComplete,
        eBIT_ToolContour,
        eBIT_ToolSprue,
        eBIT_ToolSpruePosition,
        eBIT_ToolsMillMove,
        eBIT_ToolBlockRotate,
        eBIT_ToolBlockPosition,
        eBIT_ToolBlockMove,
        eBIT_ToolEnterMargin,
        eBIT_ToolEditMargin,
        eBIT_ToolDeleteMargin,
        eBIT_ToolEnterTrimline,
        eBIT_ToolResetModel,
        eBIT_ToolShape,
        eBIT_ToolShapeCircular,
        eBIT_ToolShapeAnatomic,
        eBIT_ToolReduce,
        eBIT_ToolBioSlider,
        eBIT_ToolRecalculateRestoration,
        eBIT_ToolRecalculateRestorationStartMenu,
        eBIT_ToolContactsStartMenu,
        eBIT_ToolManualRegistration,
        eBIT_ToolBuccalCorrelation,
        eBIT_ToolModelAxis,
        eBIT_ToolModelToothCenters,
        eBIT_ToolModelToothMissing,
        eBIT_ToolSettling,
        eBIT_ToolBucRegMoveJaw,
        eBIT_ToolRestorationAxis,
        eBIT_ToolInsertionAxis,
        eBIT_ToolConnectorLines,
        eBIT_ToolConnectorEditLine,
        eBIT_ToolConnectorDragLine,
        eBIT_ToolConnectorMove,
        eBIT_ToolConnectorPosition,
        eBIT_ToolConnectorScale,
        eBIT_ToolContact,
        eBIT_ToolContactMesial,
        eBIT_ToolContactDistal,
        eBIT_ToolContactOcclusal,
        eBIT_ToolContactFGP,
        eBIT_ToolManualContact,
        eBIT_ToolGroupSplit,
        eBIT_ToolSplit,
        eBIT_ToolUnSplit,
        eBIT_ToolGingivaAdjustment,
        eBIT_ToolIncisalVariation,
        eBIT_ToolEditPonticBase,
        eBIT_ToolPonticBaseEditLine,
        eBIT_ToolPonticBaseDragLine,
        eBIT_ToolLockTools,
        eBIT_ModelGenOrientation,
        eBIT_ModelGenSegmentation,
        eBIT_ModelGenDitching,
        eBIT_ModelGenPinning,
        eBIT_ModelGenExport,
        eBIT_ToolAttachmentIntersect,
        eBIT_ToolBioJawInteractivePositioning,
        eBIT_ToolBioJawMorphology,
        eBIT_ToolSmileDesignLoadPicture,
        eBIT_ToolSmileDesignFeaturePoints,
        eBIT_ToolSmileDesignLatheralCanthiDistance,
        eBIT_ToolSmileDesignGuideline,
        eBIT_ToolModelAnalysisFeatures,
        eBIT_ToolModelAnalysisStopLines,

        eBIT_ToolStackDesignConnector,
        eBIT_ToolStackDesignConnectorAdd,
        eBIT_ToolStackDesignConnectorRemove,
        eBIT_ToolStackDesignConnectorMove,
        eBIT_ToolStackDesignPositionMove,
        eBIT_ToolStackDesignPositionTilt,
        eBIT_ToolStackSinterSupport,
        eBIT_ToolStackMillQuality,
        eBIT_ToolDrillTemplateTrim,
        eBIT_ToolStackZPosition,
        eBIT_EditBaseLine,
        eBIT_PickScanbody,
        eBIT_ToolCopyLine,
        eBIT_ToolPickPoint,
        eBIT_ToolDrillTemplateSnapIn,
        eBIT_ToolDrillKeySupport,
        eBIT_ToolDrillTemplateBlock,
        eBIT_ToolSeatingArea,
        eBIT_ToolPreparationAnalysis,
        eBIT_ToolGingivaShape,
        eBIT_ToolInspectionWindow,

        eBIT_ToolNothing,
        eBIT_ToolReset,
        eBIT_ToolUndo,
        eBIT_ToolClose,
        eBIT_ToolSlider,

        eBIT_VirtualSeatingSeatLayer,
        eBIT_VirtualSeatingSwitchLayer,
        eBIT_VirtualSeatingDeleteLayer,
    }

    public enum ESubsystemMap
    {
        /// <summary>
        /// The order from Administration (0) onward matches EUserNotificationSubsystem shifted by
        /// one, which keeps 0 for Unknown there.
        /// </summary>
        eSSM_Undefined = -1,
        eSSM_Administration = 0,
        eSSM_Acquisition,
        eSSM_Margin,
        eSSM_Restoration,
        eSSM_Mill,
        eSSM_Portal,
        eSSM_StackCollect,
        eSSM_StackDesign,
        eSSM_StackMill,
        eSSM_Configuration,
        eSSM_AboutCase,
        eSSM_CloseCase,
        eSSM_RecentFileList,
    }

    public enum EUIValueDataTypeFlags
    {
        eUIT_Int = 0x0001,
        eUIT_String = 0x0002,
        eUIT_Boolean = 0x0004
    }

    public enum EWorkflowMessageMapLevel3Cock
    {
        eWMML3C_FirstMessage = 0,

        eWMML3C_Undefined = 0,
        /// <summary>
        /// Equals 1, one past Undefined, so the message range is empty apart from the zero entry.
        /// </summary>
        eWMML3C_NumMessages
    }

    /// <summary>
    /// Work Indicator Begin/Update/End event
    /// </summary>
    public enum EWorkIndicatorEvent
    {
        eWIE_Begin = 0,
        eWIE_Update,
        eWIE_End
    }

    public enum EWorkIndicatorTask
    {
        eWIT_Undefined = -1,
        eWIT_CalcModelCreate,
        eWIT_CalcInitialProposal,
        eWIT_CalcMillPreview,
        eWIT_StartTool,
        eWIT_ApplyTool,
        eWIT_StopTool,
        eWIT_UpdateDeviceStatusMill,
        eWIT_UpdateDeviceStatusConfig,
        eWIT_DownloadDeviceHexFile,
        eWIT_InitConnectPortal,
        eWIT_RegisteringBuccal,
        eWIT_ModelAxis,
        eWIT_ResetRestorations,
        eWIT_InsertionAxis,
        eWIT_ResetSingleRestoration,
        eWIT_CalcMillModelGenPreview,
        eWIT_ModelGenInitializeSegments,
        eWIT_StartToolCOI,
        eWIT_StopToolCOI,
        eWIT_ApplyToolCOI,
        eWIT_AcquireField,
        eWIT_AcquisitionProcessing,
        eWIT_ModelGenSegmentation,
        eWIT_FindingScanbody,
        eWIT_ConfigCameraCalibration,
        eWIT_ConfigFirmwareUpload,
        eWIT_SmileDesign,
        eWIT_AcquisitionCapturing,
        eWIT_ComputingSettling,
        eWIT_ResetBuccalRegistration,
        eWIT_InitBuccalRegistration,
        eWIT_NestingConnection,
        eWIT_ManualRegistration,
        eWIT_ProcessingConstruction,
        eWIT_BioJaw,
        eWIT_AnalyzingCavity,
    }

    public enum SiEAdvancedCursorShapes
    {
        eCS_Undefined = 0,
        eCS_Default,
        eCS_HourGlass,
        eCS_AppStarting,
        eCS_Hand,
        eCS_UpArrow,
        eCS_Cross,
        eCS_No,
        eCS_Help,
        eCS_Text,
        eCS_Size,
        eCS_SizeDiagDown,
        eCS_SizeDiagUp,
        eCS_SizeHorizontal,
        eCS_SizeVertical,
        /// <summary>
        /// Count marks the end of the standard cursors (14); the tool cursors after it continue
        /// from 15 and are not included in that count.
        /// </summary>
        eCS_Count,
        eCS_ToolFormAdd,
        eCS_ToolFormSubtract,
        eCS_ToolFormSmooth,
        eCS_ToolForm3D,
        eCS_ToolFormAutoform3D,
        eCS_CCT
    }

    /// <summary>
    /// Live View Acquisition Options for inEos and inEos2
    /// </summary>
    public enum SiEAcqLiveViewOption
    {
        eALVO_IntensityView = 0,
        eALVO_HighView,
        eALVO_VoiceCommands,
        eALVO_inEosCaptureGrid,
        eALVO_inEosCaptureFree,
        eALVO_inEosCaptureRotation,
        eALVO_inEos2CaptureJaw,
        eALVO_inEos2CaptureTripleTray,
        eALVO_inEos2CaptureFree,
        eALVO_inEos2CaptureRotation,
        eALVO_inEos2CaptureGyration,
        eALVO_inEos2CaptureScanbody,
        eALVO_inEos2CaptureJawROI,
        eALVO_inEos2CaptureJawComplete,
        eALVO_inEos2CaptureJawReduced,
        eALVO_inEos2CaptureTTROI,
        eALVO_inEos2CaptureTTComplete,
        eALVO_inEos2CaptureTTReduced,
        eALVO_inEos2CaptureFreeManual,
        eALVO_inEos2CaptureFreeAuto,
        eALVO_inEos2CaptureRotation60,
        eALVO_inEos2CaptureRotation75,
        eALVO_inEos2CaptureRotationMulti,
        eALVO_inEos2CaptureRotationSingle,
        eALVO_inEos2CaptureRotMouse,
        eALVO_inEos2CaptureScanbodySingle,
        eALVO_inEos2CaptureScanbodyMultiple,
        eALVO_FileCaptureImport
    }

    /// <summary>
    /// Tablet PC Cursor shape as defined in Microsoft TabletPC Mouse Setting Tool
    /// windows[0] = handwriting,
    /// pointer[2] = pointing (eye gaze cursor)
    /// empty[3] = mouse only
    /// } cursorTypes;
    /// </summary>
    public enum ETCUCursorShapes
    {
        eTCS_Unknown = 0,
        eTCS_Window,
        eTCS_Pointer,
        eTCS_Empty
    }

    /// <summary>
    /// Tablet PC Mouse/Hand setting including the posibility to ignore the last setting 
    /// eTCT_Hand[0] = right handed
    /// eTCT_MouseHandedness[1] = left handed
    /// eTCT_None[2] = keep last seeting
    /// } cursorHandedness;
    /// </summary>
    public enum ETCUMouseHandedness
    {
        eTCU_RightHanded = 0,
        eTCU_LeftHanded,
        eTCU_None
    }

    /// <summary>
    /// Tablet PC Mouse setting sensitivity keep last setting (used in Tablet PC Control API) 
    /// <!-- Sensitivity - 1: slowest, 2: slow, 3: medium, 4: fast, 5:fastest --->
    /// </summary>
    public enum ETCUMouseSensitivity
    {
        eTSU_MouseSensitivitySlowest = 1,
        eTSU_MouseSensitivitySlow = 2,
        eTSU_MouseSensitivityMedium = 3,
        eTSU_MouseSensitivityFast = 4,
        eTSU_MouseSensitivityFastest = 5
    }

    /// <summary>
    /// Tablet PC Mouse setting enhance move, keep last setting (used in Tablet PC Control API) 
    /// } mouseEnhanceMove;
    /// </summary>
    public enum ETCUMouseEnhanceMove
    {
        eTCU_True = 0,
        eTCU_False,
        eTCU_Ignore
    }

    /// <summary>
    /// Tablet PC Mouse setting enhance move, keep last setting (used in Tablet PC Control API) 
    /// {[on/off], taptimeout 0-1000ms, recoveryArea 0-100};
    /// </summary>
    public enum ETCUMouseEnhanceOverlay
    {
        eTCU_OnOff = 0,
        eTCU_OverlayTapTimeOut_msec,
        eTCU_OverlayRecoveryArea
    }

    /// <summary>
    /// Tablet PC Show Click setting keep last setting (used in Tablet PC Control API) 
    /// { off, bottomleft, topleft, topright, bottomright} mouseShowClick;
    /// </summary>
    public enum ETCUClick
    {
        eTSU_MouseShowClick_Off,
        eTSU_MouseShowClick_BottomLeft,
        eTSU_MouseShowClick_TopLeft,
        eTSU_MouseShowClick_TopRight,
        eTSU_MouseShowClick_BottomRight
    }

    /// <summary>
    /// Tablet PC Tablet over Touchscreen assignment keep last setting (used in Tablet PC Control API) 
    /// <!-- Tablets Over Touch Assignment - true: assign tablet None; false: dont assign Tablets Over Touch -->
    /// </summary>
    public enum ETSCUBoolType
    {
        eTSCUBT_True = 0,
        eTSCUBT_False,
        eTSCUBT_Ignore
    }

    /// <summary>
    /// Tracking direction definition
    /// </summary>
    public enum EDirection
    {
        eDirection_North = 0,
        eDirection_NorthEast,
        eDirection_East,
        eDirection_SouthEast,
        eDirection_South,
        eDirection_SouthWest,
        eDirection_West,
        eDirection_NorthWest,
        eDirection_None
    }

    public enum SiEUIDockState
    {
        eDS_UnDock = 0,
        eDS_Left,
        eDS_Top,
        eDS_Right,
        eDS_Bottom,
        eDS_Overlay
    }

    /// <summary>
    /// Battery capacity mode
    /// </summary>
    public enum EBatteryMode
    {
        eBM_Original = 0,
        eBM_Bad,
        eBM_Good
    }

    public enum SiEProgressBarColor
    {
        eComplete = 0,
        eInfinite,
        eDefaultPart,
        eACBlockStatus,
        eMovableStatus,
        eErrorStatus,
        eWarnStatus
    }


    /// <summary>
    /// Endo Faling Mode Adjustment
    /// </summary>
    public enum EEndoMode
    {
        eEM_AdjustmentPosition = 0,
        eEM_AdjustmentTurned,
        eEM_AdjustmentFinished,
        eEM_StartDesign
    }

    public enum EButtonBacklightState
    {
        eBBS_Invalid = -1,
        eBBS_Off,
        eBBS_Blink1Hz,
        eBBS_Blink2Hz,
        eBBS_Blink3Hz,
        eBBS_Blink4Hz,
        eBBS_Blink5Hz,
        eBBS_On,
        /// <summary>
        /// Values from 8 upward describe sinter oven states and must stay above eBBS_On (6); 7 is
        /// unused.
        /// </summary>
        eBBS_SinterOvenStatus_Default = 8,        // default state for all not further decribed SIC_SinterOven_Status_SB message parameter values
        eBBS_SinterOvenStatus_StartupStandby = 9,     // LED on (green)
        eBBS_SinterOvenStatus_StartupCooling = 10,    // LED flashing on (green)
        eBBS_SinterOvenStatus_Cooldown = 11,          // LED flashing on (green)
        eBBS_SinterOvenStatus_Run = 12,               // LED on (red)
        eBBS_SinterOvenStatus_Cooling = 13,           // LED flashing on (red)
        eBBS_SinterOvenStatus_CoolDown = 14          // LED rapidly 1Hz flashing on (red)
    }

    /// <summary>
    /// World Coordinate System (WCS) type enumeration values
    /// - eW_None               - neither MMF nor ERF present - abort save
    /// - eW_UnknownMMFVersion  - no or old MMF-version - abort save
    /// - eW_OldERFVersion      - no ERF or it's version is lower than current one - abort save
    /// - eW_Present_MMF_ERF    - MMF and ERF both available, but MMF pre-aligned on upper right corner of block, ERF contains very small transformation matrix
    /// - eW_Present_MMF        - MMF is present, ERF not present - save data to ERF 
    /// - eW_Present_ERF        - ERF is present, MMF not present  
    /// </summary>
    public enum EWCS
    {
        eW_None = 0,
        eW_UnknownMMFVersion,  
        eW_OldERFVersion,       
        eW_Present_MMF_ERF,
        eW_Present_MMF,        
        eW_Present_ERF         
    }

    /// <summary>
    /// Sounding control interface SSB
    /// </summary>
    public enum SiESSBActions
    {
        eSSBA_Set = 0,
        eSSBA_Remove,
        eSSBA_GetByID,
        eSSBA_GetAll
    }

    /// <summary>
    /// Source of the command to start/end a HTH-Click selection process
    /// </summary>
    public enum ESelectionOnOffSource
    {
        eSOOS_Undefined = -1,
        eSSOS_RightHand_foot = 0,
        eSSOS_LeftHand_foot,
        eSOOS_Mouse,
        eSSOS_Voice,
        eSOOS_AdditionalInputDevice,
    }

    /// <summary>
    /// Source of the command to start/end a closeup TC process
    /// </summary>
    public enum ECloseupOnOffSourceBeta
    {
        ecoosb_CloseupControlledBySystem = -1,
        ecoosb_RightHand_foot = 0,
        ecoosb_LeftHand_foot,
        ecoosb_Mouse,
        ecoosb_Voice,
        ecoosb_AdditionalInputDevice,
    }
}
