/*
 * Constructor of the setup window for a WiX bootstrapper application. It sets every shared field
 * to a default, runs system and prerequisite checks, and then detects an installed copy of this
 * product or of a previous product through the EvvovikProductManager (SPM). From that it derives a
 * version policy and the language, region and folder settings that SetupApplicationFolders and
 * later methods read. After that it builds the UI: event hooks, InitializeComponent, a style
 * dictionary, the title, logos and the progress defaults. It then selects the first tab and enters
 * MainMenuLoop. Each fatal check ends the process in the same way: in silent mode it exits with a
 * negative code, otherwise it closes the splash, shows a message box and exits with 0.
 */
using System.Windows;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Windows.Interop;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.IO;
using System.ComponentModel;
using System.Windows.Controls;
using System.Diagnostics;
using System.Management;
using System.ServiceProcess;
using System.ServiceModel;
using SyreFen;
using Ionic.Zip;
using System.Configuration.Install;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        #region Constructor

        /// <summary>
        /// Main InstallationView constructor and startup initialization method
        /// </summary>
        public InstallationView(RootViewModel viewModel)
        {
            // do some essential variable definitions
            m_CodeMeterInstallerVersion = string.Empty;
            // Most of these flags start true and are cleared further down according to what
            // detection finds. m_bNoPreviousInstall is set to true again just before detection, so
            // this first value does not decide anything.
            m_bNoPreviousInstall = true;
            m_bRebootCheck = true;
            m_bRunLicenseCheck = true;
            m_bStartAppCheck = true;
            m_bDataFoldersDependent = true;
            m_bDataDirShow = true;
            m_bReplaceOldversion = true;
            m_bUpdatePreviousAllowed = true;
            m_bTakeOverConfigFiles = true;
            m_bUninstallConnectInternetPortalTemp = true;
            m_bNoOtherEvvovikApps = true;
            // These are fixed file and folder names for other methods to use. The temp folder is
            // an absolute path and does not depend on the install location chosen later.
            m_AppinitFileName = "appinit.path";
            m_CMRuntimeLogfile = "CodeMeterRuntime64_Install";
            m_ConnectInternetPortalTemp = @"C:\EvvovikInternetPortalTemp";
            m_TempConfigFilesFolder = string.Empty;
            m_RegionCodeList = new ArrayList();
            m_AppLanguageCode = string.Empty;
            m_AppRegion = string.Empty;
            m_AppRegionCode = string.Empty;
            m_InstallerLanguageCode = string.Empty;
            m_ErrorCode = string.Empty;
            m_InstallDir = string.Empty;
            m_PreviousInstallDir = string.Empty;
            m_LicenseManagerDir = string.Empty;
            m_ServiceDir = string.Empty;
            m_InstallRoot = string.Empty;
            m_InstallRootCADCAM = string.Empty;
            m_DataDir = string.Empty;
            m_CommonDataDir = string.Empty;
            m_LogsDir = string.Empty;
            m_TLibDir = string.Empty;
            m_TLibBioDir = string.Empty;
            m_CAMdataDir = string.Empty;
            m_StackDataDir = string.Empty;
            // This option is held as the text "false", not as a bool, so any code that compares it
            // must use the same string.
            m_SidexisOption = "false";
            m_ACReaderResult = string.Empty;
            m_BackupCADCAMDir = string.Empty;

            m_DetectedAppProductName = string.Empty;
            m_DetectedProductCode = string.Empty;
            m_DetectedAppName = string.Empty;
            m_DetectedAppBaseName = string.Empty;
            m_DetectedAppDirName = string.Empty;
            m_DetectedAppFullName = string.Empty;
            m_DetectedBaseVersion = string.Empty;
            m_DetectedBaseFullVersion = string.Empty;
            m_DetectedBuildVersion = string.Empty;
            m_DetectedUpgradeCode = string.Empty;
            m_DetectedCreationDate = string.Empty;
            m_DetectedInstallRoot = string.Empty;
            m_DetectedApplicationPath = string.Empty;
            m_DetectedDataDir = string.Empty;
            m_DetectedCommonDataDir = string.Empty;
            m_DetectedLogsDir = string.Empty;
            m_DetectedCAMdataDir = string.Empty;
            m_DetectedTLibDir = string.Empty;
            m_DetectedTLibBioDir = string.Empty;
            m_DetectedStackdataDir = string.Empty;
            m_StoredDataDir = string.Empty;
            m_StoredCommonDataDir = string.Empty;
            m_StoredLogsDir = string.Empty;
            m_StoredCAMdataDir = string.Empty;
            m_StoredTLibDir = string.Empty;
            m_StoredTLibBioDir = string.Empty;
            m_StoredStackdataDir = string.Empty;
            m_DetectedAppLanguageCode = string.Empty;
            m_DetectedAppRegionCode = string.Empty;
            m_DetectedVersionPolicy = string.Empty;
            m_DetectedPreviousProductsList = new ArrayList();
            m_SameDriveTempPathList = new ArrayList();
            m_LicenseCheckResult = new List<string>();
            m_CodeMeterRuntimeResult = string.Empty;
            // IntPtr.Zero stands for no dialog handle yet; it is replaced only once a handle is
            // actually obtained.
            m_CodeMeterCCPasswordDialogHandle = IntPtr.Zero;

            // TrailingBackslash is applied so that later code can append a file or folder name
            // directly. The x86 folders come from the process environment, while the 64-bit folder
            // comes from the engine's ProgramFiles64Folder variable.
            ProgramFiles86 = TrailingBackslash(Environment.GetEnvironmentVariable("ProgramFiles(x86)"));
			CommonProgramFiles86 = TrailingBackslash(Environment.GetEnvironmentVariable("CommonProgramFiles(x86)"));

			// The engine variables are read here, so BootstrapperApp.Model and its Engine must
			// already exist when this window is constructed.
			ProgramFiles64 = TrailingBackslash(BootstrapperApp.Model.Engine.StringVariables["ProgramFiles64Folder"]);
			RebootPending = string.Empty;

            PatchMode = string.Empty;
            UpdateMode = string.Empty;

            AppBaseName = string.Empty;
            AppCabName = string.Empty;
            AppProductName = string.Empty;
            DisplayName = string.Empty;
            AppName = string.Empty;
            AppDirName = string.Empty;
            AppFullName = string.Empty;
            BaseVersion = string.Empty;
            BaseFullVersion = string.Empty;
            BuildVersion = string.Empty;
            OverflowBV = string.Empty;
            CompanyName = string.Empty;
            ShortCompanyName = string.Empty;
            BAInstallerVersion = string.Empty;
            CompressedSelfextract = string.Empty;

            ProductCode = string.Empty;
            UpgradeCode = string.Empty;
            BundleUniqueID = string.Empty;
            BundleUpgradeCode = string.Empty;

            LicenseCheckParameters = string.Empty;
            LicenseCheckParametersList = new List<String>();
            LicenseCheckParameters_Beta = string.Empty;

            ACReaderCheck = string.Empty;

            TLibRequired = string.Empty;
            TLibBioRequired = string.Empty;

            DataRequired = string.Empty;
            CommonDataRequired = string.Empty;
            CAMdataRequired = string.Empty;
            ServiceRequired = string.Empty;
            ProtectionSetting = string.Empty;
            SiConfigVersion = string.Empty;
            RunNGEN = string.Empty;
            ShowNewsletter = string.Empty;
            ProductAppLanguages = string.Empty;
            WebInstallProduct = string.Empty;
            WebInstallProductVersion = string.Empty;
            WixBundleLastUsedSource = string.Empty;
            WixBundleOriginalSource = string.Empty;
            WixBundleOriginalSourceFolder = string.Empty;

            // These two product codes are fixed at build time, unlike ProductCode and UpgradeCode,
            // which start empty.
            SiConfigProductCode = "{00E07BCC-BFB3-49AA-B53E-BC88487819EA}";
            EvvovikCertProductCode = "{66D7C5C5-3BA7-4C8E-9CBC-756F4A0BC4B7}";
            ProviderKey = string.Empty;
            BAUninstallCode = string.Empty;
            RegistryDefaultInstallRoot = string.Empty;
            RegistryDefaultDataDir = string.Empty;
            RegistryDefaultCAMDataDir = string.Empty;
            RegistryDefaultCommonDataDir = string.Empty;         

            // CheckScreenSize uses these minimums near the end of the constructor.
            m_iMinimumScreenWidth = 1280;
            m_iMinimumScreenHeight = 1024;

            // The administrator-role result is only logged and does not change the rest of the
            // flow.
            bool bIsElevated = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);            
            if (bIsElevated == false)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process is executing without admin privileges");
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process is running with admin privileges");
            }

            // This first uninstall flag looks only at the command-line action; it is recomputed
            // once the view model's ForceUninstall flag is available.
            m_bUninstallmode = BootstrapperApp.Model.Command.Action == LaunchAction.Uninstall;            
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process is running in uninstall mode: " + m_bUninstallmode.ToString());

            // Clearing IsSilentMode means every fatal path below shows a message box during
            // uninstall instead of exiting at once with a negative code.
            if ( (m_bUninstallmode == true) && (BootstrapperApp.IsSilentMode == true))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Silent mode not supported for uninstall");
                BootstrapperApp.IsSilentMode = false;
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing in silent mode: " + BootstrapperApp.IsSilentMode.ToString());

            // The installer UI language starts from the OS mapping; it is replaced later if the
            // installed application's Culture setting is a valid installer language.
            m_InstallerLanguageCode = LanguageManager.GetOSLangMapping();

            // These checks run before DataContext, IVM and SPM are assigned, so they cannot rely
            // on the view models or the product manager.
            CheckOSVersion();

            ReadImageVersionFile();

            CheckMSIActive();

            CheckRunningApplications();

            // Initialize WPF databindings and resources
            DataContext = viewModel;
            // IVM and PGVM are shortcuts to the sub view models; the rest of the constructor and
            // the event handlers work through them.
            this.IVM = viewModel.InstallationViewModel;
            this.PGVM = viewModel.ProgressViewModel;
            // initialize the product manager
            SPM = new EvvovikProductManager();
            // These three product-manager options are switched off before any detection call uses
            // SPM.
            SPM.DeleteAppDataFolders = false;
            SPM.AddLicenseManager = false;
            SPM.SaveItemListLog = false;

            BAUninstallCode = BootstrapperApp.UninstallGUID;
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Current BAUninstallCode=" + BAUninstallCode);

            // This runs ahead of the code below that reads AppProductName, DisplayName and
            // ProductCode; those values were only empty strings when the fields were set up.
            InitBundleStrings();
            IVM.BundleUniqueID = BundleUniqueID;

            WPFControlModifications.ComboBoxFix.Initialize();
            // The match ignores case and looks for a substring in either name. For example "inLab
            // CAM" becomes "INLAB CAM" and selects the grey, bordered, resizable window; any other
            // name gets the blue, transparent, borderless, fixed-size window. WPF requires
            // WindowStyle.None when AllowsTransparency is true, and transparency cannot be changed
            // once the window is shown, so it is set here in the constructor.
            if (AppProductName.ToUpper().Contains("INLAB") || DisplayName.ToUpper().Contains("INLAB"))
            {
                WPFControlModifications.ComboBoxFix.DropDownBackground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 90, 90, 90));
                this.AllowsTransparency = false;
                WindowStyle = System.Windows.WindowStyle.ThreeDBorderWindow;
                ResizeMode = ResizeMode.CanResize;
            }
            else
            {
                WPFControlModifications.ComboBoxFix.DropDownBackground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 59, 106, 175));
                this.AllowsTransparency = true;
                WindowStyle = System.Windows.WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
            }

            // This fills m_AppLanguageCodeList, which IsValidAppLang checks when the installed
            // application's Culture is evaluated below.
            FillApplanguageCodeList();

            // check if Windows Reboot is pending, pop-up window and exit if required
            CheckSystemRebootPending();
                       

            // Fatal path: in silent mode the process exits with -1000 - 4 = -1004, which mirrors
            // the number in error code SPM1004. Otherwise the splash is closed first so the
            // message box is not hidden behind it, and the process exits with 0 after OK is
            // pressed.
            if (SPM.CheckProductDefinitions(ProductCode) == false)
            {
                m_ErrorCode = "SPM1004";
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Fatal error, CheckProductDefinitions failed, ErrorCode: " + m_ErrorCode);

                if (BootstrapperApp.IsSilentMode == true)
                {
                    System.Environment.Exit(-1000 - 4);
                }

                CloseEvvovikSplash();
                MessageBox.Show("Fatal error, no definition found for this product is unknown. ErrorCode: " + m_ErrorCode, "Evvovik Dental Systems Setup",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                System.Environment.Exit(0);
            }

            // The launch action is passed to ProductConfigurationInfo before any detection result
            // is known.
            ProductConfigurationInfo.Action = BootstrapperApp.Model.Command.Action;

            // From here on a ForceUninstall request from the view model also counts as uninstall
            // mode.
            m_bUninstallmode = (BootstrapperApp.Model.Command.Action == LaunchAction.Uninstall) || (IVM.ForceUninstall == true);

            // Prerequisite checks run only for a plain install, not during uninstall, patch or
            // update.
            if (!m_bUninstallmode && !m_bPatchMode && !m_bUpdateMode)
            {
                ExecuteACReaderCheck();
                // The same version string is passed to both checks and appended to the error text.
                string RequiredCodeMeterVersion = "5.20";

                // If this check fails the process ends: in silent mode with -1000 - 300 = -1300,
                // matching error code SPM1300, otherwise after a message box with exit code 0.
                if (CheckCodeMeterRuntimeSetup(RequiredCodeMeterVersion) == false)
                {
                    m_ErrorCode = "SPM1300";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Fatal error, CodeMeter not installed and CodeMeterRuntime64.exe not found, ErrorCode: " + m_ErrorCode);

                    if (BootstrapperApp.IsSilentMode == true)
                    {
                        System.Environment.Exit(-1000 - 300); // CodeMeter not installed and setup not found
                    }

                    CloseEvvovikSplash();
                    MessageBox.Show(LanguageManager.ResolveText("CodeMeterMissing") + " " + RequiredCodeMeterVersion, "Evvovik Dental Systems Setup",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    System.Environment.Exit(0);
                }
                

                // If the required version is not present, two background jobs are queued by name,
                // "KillCodeMeter" and then "CodeMeterRuntime64". If it is present, nothing is
                // queued and only m_DelayStartCodeMeterService is set.
                if (IsCodeMeterInstalled(RequiredCodeMeterVersion) == false)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter is not installed in required version: " + RequiredCodeMeterVersion);
                    BackgroundStart("KillCodeMeter");
                    BackgroundStart("CodeMeterRuntime64");
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter is already installed in required version: " + RequiredCodeMeterVersion);
                    m_DelayStartCodeMeterService = true;
                }
                
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WixBundleProviderKey=" + ProviderKey);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: BundleUniqueID=" + BundleUniqueID);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WixBundleLastUsedSource=" + WixBundleLastUsedSource);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CurrentDirectory=" + Directory.GetCurrentDirectory());

            // The registry default folders are read before detection, so DetermineFolderLocation
            // and SetupApplicationFolders can fall back to them.
            GetRegistryDefaultInstallFolders();

            // Detection starts from a clean state: the ref arguments receive the installed copy's
            // names, root, path and versions only when the same ProductCode is found.
            m_bNoPreviousInstall = true;
            m_bThisProductExists = false;
            if (SPM.IsProductInstalled(ProductCode, ref m_DetectedAppProductName, ref m_DetectedAppBaseName, ref m_DetectedInstallRoot,  ref m_DetectedApplicationPath, ref m_DetectedAppDirName, ref m_DetectedAppFullName, ref m_DetectedBaseFullVersion, ref m_DetectedBuildVersion))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Same Product is already installed");
                m_bThisProductExists = true;
                m_bNoPreviousInstall = false;
                m_DetectedProductCode = ProductCode;
                // UpdateReplace is only a default for the same product; any policy returned by the
                // previous-product search overrides it.
                if (string.IsNullOrEmpty(m_DetectedVersionPolicy) == true)
                {
                    m_DetectedVersionPolicy = "UpdateReplace";
                }
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Searching for previous products");
            // The search returns a policy string and fills the list by ref. An empty string keeps
            // whatever policy was set before.
            string FoundVersionPolicy = SPM.FindInstalledPreviousProducts(ProductCode, ref m_DetectedPreviousProductsList);
            if (string.IsNullOrEmpty(FoundVersionPolicy) == false)
            {
                m_DetectedVersionPolicy = FoundVersionPolicy;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: SPM.FindInstalledPreviousProducts returned found previous products: " + m_DetectedPreviousProductsList.Count + " with policy=" + m_DetectedVersionPolicy);
            }
            
            // The first list entry becomes the detected code only when the same product was not
            // already found. An empty list sets m_bNoPreviousInstall to true here, but a non-empty
            // m_DetectedProductCode sets it back to false just below.
            if (m_DetectedPreviousProductsList.Count > 0)
            {
                m_bNoPreviousInstall = false;
                if (string.IsNullOrEmpty(m_DetectedProductCode) == true)
                {
                    m_DetectedProductCode = m_DetectedPreviousProductsList[0].ToString();
                }
            }
            else
            {
                m_bNoPreviousInstall = true;
            }
            // An uninstall overrides every detected policy with "Uninstall", which later disables
            // replace, update and the build comparison.
            if (m_bUninstallmode == true)
            {
                m_DetectedVersionPolicy = "Uninstall";
            }

            // After this block m_bNoPreviousInstall is false exactly when a detected product code
            // exists.
            if (string.IsNullOrEmpty(m_DetectedProductCode) == false)
            {
                m_bNoPreviousInstall = false;

                // This reloads all detected values from the product definitions for the chosen
                // code. If the definition is missing the process ends with -2000 in silent mode,
                // or with 0 after a message box.
                if (SPM.GetProductDefinitionValues(m_DetectedProductCode,
                    ref m_DetectedAppProductName,
                    ref m_DetectedAppName,
                    ref m_DetectedAppBaseName,
                    ref m_DetectedAppDirName,
                    ref m_DetectedAppFullName,
                    ref m_DetectedBaseVersion,
                    ref m_DetectedBaseFullVersion,
                    ref m_DetectedBuildVersion,
                    ref m_DetectedUpgradeCode,
                    ref m_DetectedCreationDate,
                    ref m_DetectedInstallRoot,
                    ref m_DetectedApplicationPath) == false)
                {
                    m_ErrorCode = "IV2000";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Fatal error, no product definition found for: " + m_DetectedProductCode + " with errorcode: " + m_ErrorCode);

                    if (BootstrapperApp.IsSilentMode == true)
                    {
                        System.Environment.Exit(-2000); // no product definition found
                    }

                    CloseEvvovikSplash();
                    MessageBox.Show("IV: Fatal error, no product definition found for: " + m_DetectedProductCode + " with errorcode: " + m_ErrorCode, "Evvovik Dental Systems Setup",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    System.Environment.Exit(0);
                }

                // The match is on the upper-cased name with a leading space. For example "X 4.5
                // Beta" becomes "X 4.5 BETA", which contains " BETA" and marks the detected
                // product as beta.
                if ((m_DetectedAppFullName.ToUpper().Contains(" BETA")) ||
                    (m_DetectedAppFullName.ToUpper().Contains(" RC")) ||
                    (m_DetectedAppFullName.ToUpper().Contains(" IDS")))
                {
                    m_bDetectedBetaProduct = true;
                }

                // new Version needs at least major.minor numbers, and nothing in this block
                // catches an exception from parsing.
                if (string.IsNullOrEmpty(m_DetectedBaseFullVersion) == false)
                {
                    Version MyDetectedBaseFullVersion = new Version(m_DetectedBaseFullVersion);
                    Version MyInLab15NET40MinimumVersion = new Version("15.0.0");
                    Version MyCONNECT44MinimumVersion = new Version("4.4.0");
                    Version MyCEREC43MinimumVersion = new Version("4.3.0");
                    Version MyOrtho10MinimumVersion = new Version("1.0.0");

                    // The first branch that matches wins. Only the exact name "CEREC" uses 4.3.0.
                    // Names containing INLAB need 15.0.0, ORTHO needs 1.0.0, and other CEREC or
                    // CONNECT names need 4.4.0. Example: "CEREC Ortho" at 1.2 is not exactly
                    // "CEREC" and has no INLAB, but it contains ORTHO and 1.2 >= 1.0.0, so its
                    // config files count as compatible.
                    if ((m_DetectedAppProductName == "CEREC") &&
                        (MyDetectedBaseFullVersion.CompareTo(MyCEREC43MinimumVersion) >= 0))
                    {
                        m_bCompatibleConfigFiles = true;
                    }
                     else if ((m_DetectedAppProductName.ToUpper().Contains("INLAB")) &&
                        (MyDetectedBaseFullVersion.CompareTo(MyInLab15NET40MinimumVersion) >= 0))
                    {
                        m_bCompatibleConfigFiles = true;
                    }
                     else if ((m_DetectedAppProductName.ToUpper().Contains("ORTHO")) &&
                        (MyDetectedBaseFullVersion.CompareTo(MyOrtho10MinimumVersion) >= 0))
                    {
                        m_bCompatibleConfigFiles = true;
                    }
                    else if ((m_DetectedAppProductName.ToUpper().Contains("CEREC")) &&
                        (MyDetectedBaseFullVersion.CompareTo(MyCONNECT44MinimumVersion) >= 0))
                    {
                        m_bCompatibleConfigFiles = true;
                    }
                    else if ((m_DetectedAppProductName.ToUpper().Contains("CONNECT")) &&
                        (MyDetectedBaseFullVersion.CompareTo(MyCONNECT44MinimumVersion) >= 0))
                    {
                        m_bCompatibleConfigFiles = true;
                    }
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CompatibleConfigFiles=" + m_bCompatibleConfigFiles.ToString());
            }

            // For a beta or RC bundle, the detected root is reused and replaced only when the
            // detected code equals this ProductCode (ignoring case) or the detected product is
            // itself beta. Any other detected product is left in place and the policy becomes
            // "Parallel".
            if ((m_bBetaProduct == true) || (m_bRCProduct == true) )
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Product is a Beta or RC, parallel install allowed");
                if ((string.IsNullOrEmpty(m_DetectedProductCode) == false) &&
                    ((m_DetectedProductCode.ToUpper() == ProductCode.ToUpper()) || (m_bDetectedBetaProduct == true))
                    )
                {
                    m_InstallRoot = m_DetectedInstallRoot;
                    m_bReplaceOldversion = true;
                }
                else
                {
                    m_bReplaceOldversion = false;
                    m_DetectedVersionPolicy = "Parallel";
                }
            }

            // Uninstall must neither replace nor update, whatever the flags above decided.
            if (m_DetectedVersionPolicy == "Uninstall")
            {
                m_bReplaceOldversion = false;
                m_bUpdatePreviousAllowed = false;
            }


            if (string.IsNullOrEmpty(m_DetectedProductCode) == false)
            { 
                if (string.IsNullOrEmpty(m_DetectedInstallRoot) == true)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No DetectedInstallRoot found for product: " + m_DetectedProductCode);
                }
                else
                {
                    // The detected root is normalized before it is logged and before the CADCAM
                    // subfolder is appended to it further down.
                    m_DetectedInstallRoot = TrailingBackslash(m_DetectedInstallRoot);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedInstallRoot found for product: " + m_DetectedProductCode + " at: " + m_DetectedInstallRoot + " ApplicationPath: " +  m_DetectedApplicationPath);
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedVersionPolicy=" + m_DetectedVersionPolicy);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Number of DetectedPreviousProducts=" + m_DetectedPreviousProductsList.Count.ToString());
                
                // The Culture value is read only when the installed application folder still
                // exists.
                if ((string.IsNullOrEmpty(m_DetectedApplicationPath) == false) && SCUtils.MyDirExists(m_DetectedApplicationPath))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ReadValueFromConfig Culture");
                    m_DetectedAppLanguageCode = LanguageManager.ReadValueFromConfig(m_DetectedApplicationPath, m_DetectedAppProductName, m_DetectedAppBaseName, "Culture");
                    if (string.IsNullOrEmpty(m_DetectedAppLanguageCode) == false)
                    {
                        // The installer language adopts the detected Culture only if it is a valid
                        // installer language. The app language tries the detected code, then the
                        // installer code, then "en-US". Example: detected "xx-YY" is invalid for
                        // both, and installer "fr-FR" is a valid app language, so the app language
                        // becomes "fr-FR" and the installer language stays "fr-FR".
                        if (LanguageManager.IsValidInstallerLang(m_DetectedAppLanguageCode) == true)
                        {
                            m_InstallerLanguageCode = m_DetectedAppLanguageCode;
                        }
                        if (LanguageManager.IsValidAppLang(m_DetectedAppLanguageCode, m_AppLanguageCodeList) == true)
                        {
                            m_AppLanguageCode = m_DetectedAppLanguageCode;
                        }
                        else if (LanguageManager.IsValidAppLang(m_InstallerLanguageCode, m_AppLanguageCodeList) == true)
                        {
                            m_AppLanguageCode = m_InstallerLanguageCode;
                        }
                        else
                        {
                            m_AppLanguageCode = "en-US";
                        }
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ReadValueFromConfig Region");
                    m_DetectedAppRegionCode = LanguageManager.ReadValueFromConfig(m_DetectedApplicationPath , m_DetectedAppProductName , m_DetectedAppBaseName , "Region");
                    // A region value that is not three characters long is passed through
                    // MapRegionCodes; whatever is left non-empty then becomes the app region code.
                    if (m_DetectedAppRegionCode.Length != 3)
                    {
                        MapRegionCodes();
                    }
                    if (string.IsNullOrEmpty(m_DetectedAppRegionCode) == false)
                    {
                        m_AppRegionCode = m_DetectedAppRegionCode;
                    }
                }
                // When no Culture was read, because the folder is missing or the value is empty,
                // the app language falls back to the OS mapping.
                if (string.IsNullOrEmpty(m_AppLanguageCode) == true)
                {
                    m_AppLanguageCode = LanguageManager.GetOSLangMapping();
                }

                // A rebootpending.bin file in the installed application folder blocks setup unless
                // reboot-pending checks are ignored or a silent install is running. In silent mode
                // the process exits with -110. Interactively, any answer other than Ignore exits
                // with 0; the answer is compared through its upper-cased name.
                if ( (m_bIgnoreRebootPending == false) && (m_bSilentInstall == false) && (string.IsNullOrEmpty(m_DetectedApplicationPath) == false) && SCUtils.MyDirExists(m_DetectedApplicationPath) && SCUtils.MyFileExists(TrailingBackslash(m_DetectedApplicationPath) + "rebootpending.bin"))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Windows reboot is still pending due to WiX rebootpending.bin file");
                    if (BootstrapperApp.IsSilentMode == true)
                    {
                        System.Environment.Exit(-110); // windows reboot pending
                    }

                    CloseEvvovikSplash();
                    System.Windows.Forms.DialogResult buttonResult = FlexibleMessageBox.Show(LanguageManager.ResolveText("RebootPendingQuestion"), "Evvovik Dental Systems Setup", FlexibleMessageBoxButtons.AbortIgnore, System.Windows.Forms.MessageBoxIcon.Error);
                    if (buttonResult.ToString().ToUpper() != "IGNORE")
                    {
                        System.Environment.Exit(0);
                    }
                }

                // Paths found in the installed configuration take priority. Data, CommonData and
                // CAMdata fall back to DetermineFolderLocation only when empty, while TLib,
                // TLibBio, Logs and Stackdata always come from DetermineFolderLocation.
                GetConfigPathValues(m_DetectedApplicationPath);

                if (string.IsNullOrEmpty(m_DetectedDataDir) == true)
                {
                    m_DetectedDataDir = DetermineFolderLocation("Data");
                }
                if (string.IsNullOrEmpty(m_DetectedCommonDataDir) == true)
                {
                    m_DetectedCommonDataDir = DetermineFolderLocation("CommonData");
                }
                if (string.IsNullOrEmpty(m_DetectedCAMdataDir) == true)
                {
                    m_DetectedCAMdataDir = DetermineFolderLocation("CAMdata");
                }
                m_DetectedTLibDir = DetermineFolderLocation("TLib");
                m_DetectedTLibBioDir = DetermineFolderLocation("TLibBio");
                m_DetectedLogsDir = DetermineFolderLocation("Logs");
                m_DetectedStackdataDir = DetermineFolderLocation("Stackdata");

                // The root is normalized again because this point is also reached when it was
                // empty and skipped the earlier normalization.
                m_DetectedInstallRoot = TrailingBackslash(m_DetectedInstallRoot);

                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedProductCode=" + m_DetectedProductCode);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetecteAppProductName=" + m_DetectedAppProductName);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedAppName=" + m_DetectedAppName);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedAppBaseName=" + m_DetectedAppBaseName);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedAppDirName=" + m_DetectedAppDirName);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedAppFullName=" + m_DetectedAppFullName);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedBaseFullVersion=" + m_DetectedBaseFullVersion);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedBuildVersion=" + m_DetectedBuildVersion);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedInstallRoot=" + m_DetectedInstallRoot);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedApplicationPath=" + m_DetectedApplicationPath);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedDatadir=" + m_DetectedDataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedCommonDatadir=" + m_DetectedCommonDataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedLogsDir=" + m_DetectedLogsDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedTLibdir=" + m_DetectedTLibDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedTLibBiodir=" + m_DetectedTLibBioDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedCAMdatadir=" + m_DetectedCAMdataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedStackdataDir=" + m_DetectedStackdataDir);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedAppLanguage=" + m_DetectedAppLanguageCode);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallerLanguageCode=" + m_InstallerLanguageCode);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ApplanguageCode=" + m_AppLanguageCode);

                // The result is inverted: finding other applications under the CADCAM folder of
                // the detected root makes m_bNoOtherEvvovikApps false, and the value is copied to
                // SPM. When the root or path is unknown, the flag keeps its initial value of true.
                if ((string.IsNullOrEmpty(m_DetectedInstallRoot) == false) && (string.IsNullOrEmpty(m_DetectedApplicationPath) == false))
                {
                    m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath);
                    SPM.NoOtherEvvovikApps = m_bNoOtherEvvovikApps;
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: NoOtherEvvovikApps: " + m_bNoOtherEvvovikApps.ToString());
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Could not check NoOtherEvvovikApps with DetectedInstallRoot=" + m_DetectedInstallRoot + " DetectedApplicationPath=" + m_DetectedApplicationPath);
                }
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No previous application installation detected");
             }
            

            // An "Obsolete" policy blocks updating. Uninstall mode is cleared unless the command
            // itself asked for uninstall.
            if (m_DetectedVersionPolicy.Contains("Obsolete") == true)
            {
                m_bUpdatePreviousAllowed = false;
                if (BootstrapperApp.Model.Command.Action != LaunchAction.Uninstall)
                {
                    m_bUninstallmode = false;
                }
                IVM.ForceUninstall = false; // don't force uninstall to avoid and endless loop
            }

            // An update reuses the detected root only when this bundle and the installed product
            // are both beta or both not beta. For example, a beta bundle over a release install
            // gets neither update nor replace.
            if ((m_DetectedVersionPolicy == "Update") || (m_DetectedVersionPolicy == "UpdateReplace"))
            {
                if (m_bBetaProduct == m_bDetectedBetaProduct)
                {
                    m_bUpdatePreviousAllowed = true;
                    m_InstallRoot = m_DetectedInstallRoot;
                }
                else
                {
                    m_bUpdatePreviousAllowed = false;
                    m_bReplaceOldversion = false;
                }
            }
            
            // In the end only an explicit Uninstall command keeps uninstall mode; a ForceUninstall
            // request still affects the policy through "Uninstall" but does not select the
            // uninstall tab.
            if (BootstrapperApp.Model.Command.Action != LaunchAction.Uninstall)
            {
                m_bUninstallmode = false;
            }

            // The build numbers are compared as integers. For example, own "1200" against detected
            // "1350" gives 1200 < 1350, so the installed version counts as newer. Equal, empty or
            // unparsable values leave the flag false, and parse or overflow exceptions are only
            // logged.
            if (m_DetectedVersionPolicy != "Uninstall")
            {
                try
                {
                    m_bDetectedVersionIsNewer = false;   // it is equal
                    if ((string.IsNullOrEmpty(BuildVersion) == false) && (string.IsNullOrEmpty(m_DetectedBuildVersion) == false))
                    {
                        m_bDetectedVersionIsNewer = (Convert.ToInt32(BuildVersion) < Convert.ToInt32(m_DetectedBuildVersion));
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Convert.ToInt32 Exception: " + ex.Message);
                } 
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedVersionIsNewer=" + m_bDetectedVersionIsNewer.ToString());
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No check for DetectedVersionIsNewer because DetectedVersionPolicy=" + m_DetectedVersionPolicy.ToString());
            }

            // This runs after every detected and default folder value above has been settled.
            SetupApplicationFolders();

            // The engine's splash closes only once the window has loaded. Closing the window shuts
            // down this thread's dispatcher.
            this.Loaded += (sender, e) => { BootstrapperApp.Model.Engine.CloseSplashScreen(); };

            Closed += (sender, e) =>
            {
                Dispatcher.InvokeShutdown();
            };
            // The property-change handler is attached before InitializeComponent, so it also sees
            // changes the view model raises while the bindings are set up.
            viewModel.InstallationViewModel.PropertyChanged += new PropertyChangedEventHandler(this.InstallPropertyChangedEventHandler);

            // InitializeComponent creates the named elements, so every line below that touches
            // ProductHeaderLogo, inLabFamilyLabel, AppWatermark, the progress bars or the tabs
            // must stay after it.
            InitializeComponent();

                      

            // This repeats the INLAB name test used for the window style, so the style dictionary
            // and the IVM color flags agree with the window frame chosen earlier.
            ResourceDictionary res;
            if (AppProductName.ToUpper().Contains("INLAB") || DisplayName.ToUpper().Contains("INLAB"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: using inLab color scheme");
                IVM.EvvovikConnectCenterInLabColor = true;
                IVM.EvvovikConnectCenterCERECColor = false;
                res = new inLabStyle() as ResourceDictionary; // Load inLabstyle
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: using default CEREC color scheme");
                IVM.EvvovikConnectCenterInLabColor = false;
                IVM.EvvovikConnectCenterCERECColor = true;
                res = new CERECStyle() as ResourceDictionary; // Load CERECstyle
            }
            this.Resources.MergedDictionaries.Add(res);

            // A web installer is titled with DisplayName, a normal bundle with AppFullName; the
            // text appended to either comes from the language resources.
            if (m_bWebInstaller)
            {
                Title = DisplayName + " " + LanguageManager.ResolveText("WebInstallProgram");
            }
            else
            {
                Title = AppFullName + " " + LanguageManager.ResolveText("SetupProgram");
            }
            
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RefreshInstallLanguage");
            // This uses the installer language, which may already have been replaced by the
            // installed application's Culture.
            RefreshInstallLanguage(m_InstallerLanguageCode);

            // These start from the bundle's own names and are replaced only in the web-installer
            // case below.
            string PictureSourceAppBaseName = AppBaseName;
            string PictureSourceAppProductName = AppProductName;
            string sMainProductName = AppProductName;

            if (IVM.EvvovikConnectCenterInLabColor)
            {

                ProductHeaderLogo.Visibility = Visibility.Hidden;

                if (m_bWebInstaller)
                {
                    // The Title test is not case-sensitive. For example a title containing "inLab
                    // CAM" selects "inLabCAM", which gives the watermark path
                    // "resources/inLabCAMWatermark.png".
                    if (Title.ToUpper().Contains("INLAB CAM"))
                    {
                        PictureSourceAppBaseName = "inLab CAM";
                        PictureSourceAppProductName = "inLabCAM";
                    }
                    else
                    {
                        PictureSourceAppBaseName = "inLab";
                        PictureSourceAppProductName = "inLab";
                    }
                    inLabFamilyLabel.Content = PictureSourceAppBaseName;
                    inLabFamilyLabel.ToolTip = Title;
                }
                else if (m_bWebInstaller)
                {
                    if (Title.ToUpper().Contains("CEREC PREMIUM CAM"))
                    {
                        PictureSourceAppBaseName = "CEREC Premium CAM";
                        sMainProductName = "CERECPremiumCAM";
                    }
                    else if (Title.ToUpper().Contains("CEREC PREMIUM"))
                    {
                        PictureSourceAppBaseName = "CEREC Premium";
                        sMainProductName = "CERECPremium";
                    }
                    else if (Title.ToUpper().Contains("CEREC ORTHO"))
                    {
                        PictureSourceAppBaseName = "CEREC Ortho";
                        sMainProductName = "CERECOrtho";
                    }
                    else if (Title.ToUpper().Contains("CEREC"))
                    {
                        PictureSourceAppBaseName = "CEREC";
                        sMainProductName = "CEREC";
                    }
                    else if (Title.ToUpper().Contains("EVVOVIK CONNECT"))
                    {
                        PictureSourceAppBaseName = "EVVOVIK CONNECT";
                        sMainProductName = "EvvovikConnect";
                    }
                    inLabFamilyLabel.Content = PictureSourceAppBaseName;
                    inLabFamilyLabel.ToolTip = Title;
                    PictureSourceAppProductName = sMainProductName;
                }
                else
                {
                    // A normal inLab bundle shows its own base name, with the full name as
                    // tooltip.
                    inLabFamilyLabel.Content = AppBaseName;
                    inLabFamilyLabel.ToolTip = AppFullName;
                }
                inLabFamilyLabel.Visibility = Visibility.Visible;

                // The watermark path is relative, so it resolves against the application's
                // resources; an AppProductName of "inLab" gives "resources/inLabWatermark.png".
                string[] parts = { "resources/", PictureSourceAppProductName, "Watermark.png" };
                string SourceFileName = String.Concat(parts);
                AppWatermark.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(SourceFileName, UriKind.Relative));
                AppWatermark.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Non-inLab bundles keep the header logo instead of a watermark; for example,
                // product name "X" loads "resources/XBarLogo.png".
                string[] partsBar = { "resources/", AppProductName, "BarLogo.png" };
                string SourceFileName = String.Concat(partsBar);
                ProductHeaderLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(SourceFileName, UriKind.Relative));
                ProductHeaderLogo.ToolTip = AppFullName;
            }


            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Load language resources");
            LoadInstallerLanguageTextBox();

            // The check compares the screen against the 1280x1024 minimum set at the top of the
            // constructor.
            CheckScreenSize();

            // Both progress bars are hidden here and the progress values are reset to their
            // defaults.
            progressBar.Visibility = Visibility.Hidden;
            progressBar2.Visibility = Visibility.Hidden;
            PGVM.ProgressPhases = 5;  // max 5 functions per action!
            PGVM.ProgressPhaseMaximum = 20;  // set default value to avoid hangup in cleanup routine!
            PGVM.Progress = 0;
            progressBar.Value = 0;

            // The first tab depends on the final uninstall flag, which at this point reflects only
            // the command-line action.
            if (m_bUninstallmode == true)
            {
                UninstallWelcomeTab.IsSelected = true;
            }
            else
            {
                InstallLanguageTab.IsSelected = true;
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Initialization complete");

            // The main loop is entered last, once all detection state, styling and language
            // resources are in place.
            MainMenuLoop();
        }

        #endregion
    }
}
