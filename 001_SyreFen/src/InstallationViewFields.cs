/*
 * Holds the state that the parts of the partial InstallationView class share: view models, the
 * product manager, folder paths, step flags, and bundle strings kept as private auto-properties.
 * ProductConfigurationInfo is the only member here with an initializer. Every other string,
 * ArrayList and List is null, every bool false, every int zero and the IntPtr zero until some
 * other part of the class assigns it. Code that reads these members has to run after the
 * assignment that fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;

namespace SyreFen
{
    /// <summary>
    /// The window's state: the settings and results its pages and background steps share, the
    /// bundle strings read by InitBundleStrings, and the view models and product manager.
    /// </summary>
    public partial class InstallationView
    {
        /// <summary>The longest wait, in ms, for the CodeMeter kill step before the runtime is touched.</summary>
        private const int MAXWAITFORCODEMETERKILL = 90000;

        /// <summary>
        /// IVM, PGVM and SPM are null until assigned. WindowClosing reads IVM.IsApplying, so IVM
        /// must be set before the window can be closed.
        /// </summary>
        private InstallationViewModel IVM;
        private ProgressViewModel PGVM;
        private EvvovikProductManager SPM;
        /// <summary>
        /// This is the only field with an initializer, so a ProductConfigurationInfo object exists
        /// from construction on and can be read before anything else assigns it.
        /// </summary>
        private ProductConfigurationInfo ProductConfigurationInfo { get; set; } = new ProductConfigurationInfo();
        /// <summary>
        /// An XmlDataProvider is WPF's source for data bindings that read XML. It is null until
        /// assigned.
        /// </summary>
        private XmlDataProvider xmlDataLanguage;
        /// <summary>
        /// Starts at 0.
        /// </summary>
        private int currentprogressitem;
        private bool _bIsShowingCancelDialog;
        /// <summary>
        /// This List&lt;string&gt; is a separate field from the LicenseCheckParameters string
        /// property further down; nothing here derives one from the other.
        /// </summary>
        private List<string> LicenseCheckParametersList;

        private string m_ACReaderResult;
        private string m_AppLanguageCode;
        /// <summary>
        /// ArrayList is untyped, so its elements come back as object and need a cast when read. The
        /// same holds for m_DetectedPreviousProductsList, m_RegionCodeList and
        /// m_SameDriveTempPathList.
        /// </summary>
        private ArrayList m_AppLanguageCodeList;
        private string m_AppRegion;
        private string m_AppRegionCode;
        private string m_AppinitFileName;
        /// <summary>
        /// Several folders are held in up to three independent fields each, a Detected, a Stored
        /// and an unprefixed one, for example m_DetectedDataDir, m_StoredDataDir and m_DataDir.
        /// Nothing in this part keeps them in step.
        /// </summary>
        private string m_BackupCADCAMDir;
        private string m_CAMdataDir;
        private string m_CMRuntimeLogfile;
        /// <summary>
        /// Holds a Win32 window handle; it is IntPtr.Zero until assigned.
        /// </summary>
        private IntPtr m_CodeMeterCCPasswordDialogHandle;
        private string m_CodeMeterInstallerVersion;
        private string m_CodeMeterRuntimeResult;
        private string m_CommonDataDir;
        private string m_ConnectInternetPortalTemp;
        private string m_DataDir;
        private bool m_DelayStartCodeMeterService;
        private string m_DetectedAppBaseName;
        private string m_DetectedAppDirName;
        private string m_DetectedAppFullName;
        private string m_DetectedAppLanguageCode;
        private string m_DetectedAppName;
        private string m_DetectedAppProductName;
        private string m_DetectedAppRegionCode;
        private string m_DetectedApplicationPath;
        private string m_DetectedBaseFullVersion;
        private string m_DetectedBaseVersion;
        private string m_DetectedBuildVersion;
        private string m_DetectedCAMdataDir;
        private string m_DetectedCommonDataDir;
        private string m_DetectedCreationDate;
        private string m_DetectedDataDir;
        private string m_DetectedInstallRoot;
        private string m_DetectedLogsDir;
        private ArrayList m_DetectedPreviousProductsList;
        private string m_DetectedProductCode;
        private string m_DetectedStackdataDir;
        private string m_DetectedTLibBioDir;
        private string m_DetectedTLibDir;
        private string m_DetectedUpgradeCode;
        private string m_DetectedVersionPolicy;
        private string m_ErrorCode;
        private string m_InstallDir;
        private string m_InstallRoot;
        private string m_InstallRootCADCAM;
        private string m_InstallerLanguageCode;
        /// <summary>
        /// Null until a list is created and assigned.
        /// </summary>
        private List<string> m_LicenseCheckResult;
        private string m_LicenseManagerDir;
        private string m_LogsDir;
        private string m_PreviousInstallDir;
        private ArrayList m_RegionCodeList;
        private ArrayList m_SameDriveTempPathList;
        private string m_ServiceDir;
        private string m_SidexisOption;
        private string m_StackDataDir;
        private string m_StoredCAMdataDir;
        private string m_StoredCommonDataDir;
        private string m_StoredDataDir;
        private string m_StoredLogsDir;
        private string m_StoredStackdataDir;
        private string m_StoredTLibBioDir;
        private string m_StoredTLibDir;
        private string m_TLibBioDir;
        private string m_TLibDir;
        private string m_TempConfigFilesFolder;
        /// <summary>
        /// Every flag from here on starts false.
        /// </summary>
        private bool m_bAddFirewallExceptionsDoneAlready;
        private bool m_bAppliedBefore;
        private bool m_bApplyComplete;
        private bool m_bBetaProduct;
        private bool m_bCAMdataDirShow;
        private bool m_bCheckCodeMeterNow;
        private bool m_bCloseScreenClicked;
        private bool m_bCodeMeterInstallCompleted;
        private bool m_bCommonDataDirShow;
        private bool m_bCompatibleConfigFiles;
        private bool m_bDataDirShow;
        private bool m_bDataFoldersDependent;
        private bool m_bDemolicense;
        private bool m_bDetectedBetaProduct;
        private bool m_bDetectedVersionIsNewer;
        private bool m_bDongleChecked;
        private bool m_bDonglePresent;
        private bool m_bExecuteLCNow;
        private bool m_bExecuteLMNow;
        private bool m_bExecutingCodeMeterRuntime;
        private bool m_bExecutingKillCodeMeter;
        private bool m_bFinalCleanupComplete;
        private bool m_bFinalized;
        private bool m_bIgnoreRebootPending;
        private bool m_bInstallCanceled;
        /// <summary>
        /// WindowClosing reads this flag. While it is false and IVM.IsApplying is true, closing the
        /// window is turned into a cancel request.
        /// </summary>
        private bool m_bInstallCompleted;
        private bool m_bInstallDemoOption;
        private bool m_bLicenseCheckOK;
        private bool m_bLicenseCheckRunning;
        private bool m_bLicenseManagerRunning;
        private bool m_bNoOtherEvvovikApps;
        private bool m_bNoPreviousInstall;
        private bool m_bOmnicamSystem;
        private bool m_bPatchMode;
        private bool m_bRCProduct;
        private bool m_bRebootCheck;
        private bool m_bRemovePreviousInstallComplete;
        private bool m_bRemoveThisBAEntriesDone;
        private bool m_bReplaceOldversion;
        private bool m_bRestoredTempBackup;
        private bool m_bRunLicenseCheck;
        private bool m_bRunNGEN;
        private bool m_bShowNewsletter;
        private bool m_bSiConfigRemoved;
        private bool m_bSilentInstall;
        private bool m_bStartAppCheck;
        private bool m_bStartCodeMeterServiceExecuting;
        private bool m_bTLibBioDirShow;
        private bool m_bTLibDirShow;
        private bool m_bTakeOverConfigFiles;
        private bool m_bThisProductExists;
        /// <summary>
        /// The m_bUninstallX flags and the m_bUninstallKeepX flags are separate bools. Nothing here
        /// ties one to the other.
        /// </summary>
        private bool m_bUninstallCAMdata;
        private bool m_bUninstallCommonData;
        private bool m_bUninstallConnectInternetPortalTemp;
        private bool m_bUninstallData;
        private bool m_bUninstallDevicesRegistry;
        private bool m_bUninstallKeepCAMdata;
        private bool m_bUninstallKeepCommonData;
        private bool m_bUninstallKeepData;
        private bool m_bUninstallKeepLogs;
        private bool m_bUninstallKeepStackdata;
        private bool m_bUninstallKeepTLib;
        private bool m_bUninstallKeepTLibBio;
        private bool m_bUninstallLogs;
        private bool m_bUninstallStackdata;
        private bool m_bUninstallTLib;
        private bool m_bUninstallTLibBio;
        private bool m_bUninstallmode;
        private bool m_bUpdateMode;
        private bool m_bUpdatePreviousAllowed;
        private bool m_bValidlicense;
        private bool m_bWebInstaller;
        /// <summary>
        /// The minimum screen sizes start at 0 until assigned.
        /// </summary>
        private int m_iMinimumScreenHeight;
        private int m_iMinimumScreenWidth;

        /// <summary>
        /// Both the getters and the setters are private, so only members of InstallationView, in
        /// any of its parts, can read or write these strings. Each one stays null until it is set.
        /// </summary>
        private string ACReaderCheck { get; set; }
        private string AppBaseName { get; set; }
        private string AppCabName { get; set; }
        private string AppDirName { get; set; }
        private string AppFullName { get; set; }
        private string AppName { get; set; }
        private string AppProductName { get; set; }
        private string BAInstallerVersion { get; set; }
        private string BAUninstallCode { get; set; }
        private string BaseFullVersion { get; set; }
        private string BaseVersion { get; set; }
        private string BuildVersion { get; set; }
        private string BundleUniqueID { get; set; }
        private string BundleUpgradeCode { get; set; }
        private string CAMdataRequired { get; set; }
        private string CommonDataRequired { get; set; }
        private string CommonProgramFiles86 { get; set; }
        private string CompanyName { get; set; }
        private string CompressedSelfextract { get; set; }
        private string DataRequired { get; set; }
        private string DisplayName { get; set; }
        private string EvvovikCertProductCode { get; set; }
        private string LicenseCheckParameters { get; set; }
        private string LicenseCheckParameters_Beta { get; set; }
        private string OverflowBV { get; set; }
        private string PatchMode { get; set; }
        private string ProductAppLanguages { get; set; }
        private string ProductCode { get; set; }
        private string ProgramFiles64 { get; set; }
        private string ProgramFiles86 { get; set; }
        private string ProtectionSetting { get; set; }
        private string ProviderKey { get; set; }
        private string RebootPending { get; set; }
        private string RegistryDefaultCAMDataDir { get; set; }
        private string RegistryDefaultCommonDataDir { get; set; }
        private string RegistryDefaultDataDir { get; set; }
        private string RegistryDefaultInstallRoot { get; set; }
        private string RunNGEN { get; set; }
        private string ServiceRequired { get; set; }
        private string ShortCompanyName { get; set; }
        private string ShowNewsletter { get; set; }
        private string SiConfigProductCode { get; set; }
        private string SiConfigVersion { get; set; }
        private string TLibBioRequired { get; set; }
        private string TLibRequired { get; set; }
        private string UpdateMode { get; set; }
        private string UpgradeCode { get; set; }
        private string WebInstallProduct { get; set; }
        private string WebInstallProductVersion { get; set; }
        private string WixBundleLastUsedSource { get; set; }
        private string WixBundleOriginalSource { get; set; }
        private string WixBundleOriginalSourceFolder { get; set; }
    }
}
