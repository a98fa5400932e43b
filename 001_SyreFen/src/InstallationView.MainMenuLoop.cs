/*
 * Steps the installer window through its pages. Each call checks which tab is selected and sets up
 * that page's buttons, descriptions, checkboxes and animations, or moves on by selecting another
 * tab. The page blocks are plain ifs in a fixed order, so a block that selects a tab lower down
 * lets that tab's block run in the same call. Selecting an earlier tab waits for a later call, and
 * a return ends the call at once. Silent mode skips pages that need a user and closes with a
 * negative result on failure. Many m_ fields, filled by detection and by earlier pages, carry
 * choices from page to page.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Management;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        #region Progress and Button and Timer Loop

        /// <summary>
        /// This function is looped by a WPF timer
        /// </summary>
        private void MainMenuLoop()
        {
            #region Language

            // Nothing in a page block clears its own tab selection, so a later call made while the
            // same tab is still selected runs the block again; each block therefore sets every
            // control it relies on rather than assuming earlier state.
            if (this.InstallLanguageTab.IsSelected)    // Languare Page selected
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: InstallLanguageTab");
                BringBAWindowToFront();

                // When the service start was deferred, it is handed to BackgroundStart under the
                // job name shown here as soon as the language page appears.
                if (m_DelayStartCodeMeterService)
                {
                    BackgroundStart("StartCodeMeter");
                }

                // In silent mode the language page selects InstallTab directly. That block lies
                // further down, so it runs in this same call, and every page in between, including
                // detection, configuration and all license pages, is passed over.
                if (BootstrapperApp.IsSilentMode)
                {
                    this.InstallTab.IsSelected = true; // Fake the complete sequence
                }
                else
                {
                    // Throughout this method Next is kept in step as a pair: enabled with opacity
                    // 1.0, or disabled with opacity 0.2. A disabled button therefore always looks
                    // dimmed.
                    this.Next.IsEnabled = true;
                    this.Next.Opacity = 1.0;
                    InstallLanguageDescription.IsSelected = true;
                    this.BeginStoryboard((Storyboard)this.Resources["InstallLanguageWelcome"]);
                    // The language choices are unlocked only on the interactive path; silent runs
                    // never reach them.
                    LanguageOptions.IsEnabled = true;
                }
            }
            #endregion

            #region Welcome

            if (this.WelcomeTab.IsSelected)    // Welcome Page selected
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: WelcomeTab");

                // The photo frame folder is chosen in three steps: the folder for the installer
                // language if it exists and has content, else the en-US folder under the same
                // rules, else the Images root. For example, with language de-DE, an empty
                // Images\de-DE\ and a filled Images\en-US\, the en-US folder is used.
                if (SCUtils.MyDirExists(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\")) //Check for Images folder
                {
                    if (SCUtils.MyDirExists(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\" + m_InstallerLanguageCode + "\\") && !IsDirectoryEmpty(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\" + m_InstallerLanguageCode + "\\")) //Check for Images\SelectedLanguage folder
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Language specific images folder detected: " + TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\" + m_InstallerLanguageCode + "\\");
                        ProgressPhotoFrame.ImageFolder = TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\" + m_InstallerLanguageCode + "\\";
                    }
                    else if (SCUtils.MyDirExists(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\en-US\\") && !IsDirectoryEmpty(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\en-US\\")) //Check for Images\en-US folder
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Default en-US images folder detected: " + TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\en-US\\");
                        ProgressPhotoFrame.ImageFolder = TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\en-US\\";
                    }
                    else if (!IsDirectoryEmpty(TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\"))
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Default images folder detected: " + TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\");
                        ProgressPhotoFrame.ImageFolder = TrailingBackslash(System.Windows.Forms.Application.StartupPath) + "Images\\";
                    }
                }
                // Next is enabled whether or not an image folder was found; the choice only
                // affects the photo frame that the install page activates later.
                this.Next.IsEnabled = true;
                this.Next.Opacity = 1.0;
                this.BeginStoryboard((Storyboard)this.Resources["Welcome"]);
            }
            #endregion

            #region UninstallWelcome

            if (this.UninstallWelcomeTab.IsSelected)    // UninstallWelcome Page selected
            {

                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallWelcomeTab");
                BringBAWindowToFront();

                // The shared-application check only runs when both the install root and the
                // application path are known. Otherwise m_bNoOtherEvvovikApps keeps its previous
                // value, and it gates the TLib, StackData and registry checkboxes below.
                if (!string.IsNullOrEmpty(m_DetectedInstallRoot) && !string.IsNullOrEmpty(m_DetectedApplicationPath))
                {
                    // The scan looks in the CADCAM folder under the detected install root and is
                    // passed the application path. The flag stores its negation, so true means the
                    // scan found no other application. The value is also copied to SPM so that
                    // object works with the same answer.
                    m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath);
                    SPM.NoOtherEvvovikApps = m_bNoOtherEvvovikApps;
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: NoOtherEvvovikApps: " + m_bNoOtherEvvovikApps.ToString());
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Could not check NoOtherEvvovikApps with DetectedInstallRoot=" + m_DetectedInstallRoot + " DetectedApplicationPath=" + m_DetectedApplicationPath);
                }

                // hide all checkboxes
                DeleteApplicationCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteCAMdatadirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteCommonDatadirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteLogsDirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteRegistryCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteTLibBioDirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteTLibDirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteDatadirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteStackdataDirCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                DeleteAllCheckBox.Visibility = System.Windows.Visibility.Collapsed;

                // Uninstall is treated as not needed only when no local feature is reported and
                // the product-exists flag is false. In that case Next and its panel are hidden and
                // only the close button is enabled, so the user can leave but not go on.
                if (IVM.LocalFeatures == 0 && !m_bThisProductExists)
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: No installed features detected - no uninstall needed");
                    UninstallInstruction.Visibility = System.Windows.Visibility.Hidden;
                    UninstallNotneeded.Visibility = System.Windows.Visibility.Visible;
                    this.Next.Visibility = System.Windows.Visibility.Hidden;
                    this.NextPanel.Visibility = System.Windows.Visibility.Hidden;
                    UninstallResultDescription.IsSelected = true;
                    this.CloseScreen.IsEnabled = true;
                    this.CloseScreen.Opacity = 1.0;
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: " + IVM.LocalFeatures.ToString() + " installed features detected");

                    // From here on there is something to uninstall. The instruction replaces the
                    // not-needed text, and Next leads on to the uninstall progress page.
                    UninstallInstruction.Visibility = System.Windows.Visibility.Visible;
                    UninstallNotneeded.Visibility = System.Windows.Visibility.Hidden;
                    this.Next.IsEnabled = true;
                    this.Next.Opacity = 1.0;
                    UninstallWelcomeDescription.IsSelected = true;

                    // The application checkbox stays collapsed from the reset above; only its
                    // tooltip is filled with the detected application path here.
                    DeleteApplicationCheckBox.ToolTip = m_DetectedApplicationPath;

                    // Each optional folder checkbox is shown only when three things hold: a
                    // detected path, no keep flag for that folder, and the folder existing on
                    // disk. Its ticked state starts from the matching uninstall flag. The counter
                    // tallies the shown boxes for the select-all decision at the end.
                    int iNumCheckboxesVisible = 0;
                    if (!string.IsNullOrEmpty(m_DetectedTLibBioDir) && !m_bUninstallKeepTLibBio && SCUtils.MyDirExists(m_DetectedTLibBioDir))
                    {
                        DeleteTLibBioDirCheckBox.Visibility = System.Windows.Visibility.Visible;
                        DeleteTLibBioDirCheckBox.IsChecked = m_bUninstallTLibBio;
                        DeleteTLibBioDirCheckBox.ToolTip = m_DetectedTLibBioDir;
                        iNumCheckboxesVisible++;
                    }
                    if (!string.IsNullOrEmpty(m_DetectedDataDir) && !m_bUninstallKeepData && SCUtils.MyDirExists(m_DetectedDataDir))
                    {
                        DeleteDatadirCheckBox.Visibility = System.Windows.Visibility.Visible;
                        DeleteDatadirCheckBox.IsChecked = m_bUninstallData;
                        DeleteDatadirCheckBox.ToolTip = m_DetectedDataDir;
                        iNumCheckboxesVisible++;
                    }
                    if (!string.IsNullOrEmpty(m_DetectedCAMdataDir) && !m_bUninstallKeepCAMdata && SCUtils.MyDirExists(m_DetectedCAMdataDir))
                    {
                        DeleteCAMdatadirCheckBox.Visibility = System.Windows.Visibility.Visible;
                        DeleteCAMdatadirCheckBox.IsChecked = m_bUninstallCAMdata;
                        DeleteCAMdatadirCheckBox.ToolTip = m_DetectedCAMdataDir;
                        iNumCheckboxesVisible++;
                    }
                    if (!string.IsNullOrEmpty(m_DetectedCommonDataDir) && !m_bUninstallKeepCommonData && SCUtils.MyDirExists(m_DetectedCommonDataDir))
                    {
                        DeleteCommonDatadirCheckBox.Visibility = System.Windows.Visibility.Visible;
                        DeleteCommonDatadirCheckBox.IsChecked = m_bUninstallCommonData;
                        DeleteCommonDatadirCheckBox.ToolTip = m_DetectedCommonDataDir;
                        iNumCheckboxesVisible++;
                    }
                    if (!string.IsNullOrEmpty(m_DetectedLogsDir) && !m_bUninstallKeepLogs && SCUtils.MyDirExists(m_DetectedLogsDir))
                    {
                        DeleteLogsDirCheckBox.Visibility = System.Windows.Visibility.Visible;
                        DeleteLogsDirCheckBox.IsChecked = m_bUninstallLogs;
                        DeleteLogsDirCheckBox.ToolTip = m_DetectedLogsDir;
                        iNumCheckboxesVisible++;
                    }
                    // TLib and StackData add a fourth condition, the no-other-applications flag
                    // from the scan above. If that scan was skipped, these two boxes follow the
                    // flag's earlier value.
                    if (!string.IsNullOrEmpty(m_DetectedTLibDir) && !m_bUninstallKeepTLib && SCUtils.MyDirExists(m_DetectedTLibDir))
                    {
                        if (m_bNoOtherEvvovikApps)
                        {
                            DeleteTLibDirCheckBox.Visibility = System.Windows.Visibility.Visible;
                            DeleteTLibDirCheckBox.IsChecked = m_bUninstallTLib;
                            DeleteTLibDirCheckBox.ToolTip = m_DetectedTLibDir;
                            iNumCheckboxesVisible++;
                        }
                    }
                    if (!string.IsNullOrEmpty(m_DetectedStackdataDir) && !m_bUninstallKeepStackdata && SCUtils.MyDirExists(m_DetectedStackdataDir))
                    {
                        if (m_bNoOtherEvvovikApps)
                        {
                            DeleteStackdataDirCheckBox.Visibility = System.Windows.Visibility.Visible;
                            DeleteStackdataDirCheckBox.IsChecked = m_bUninstallStackdata;
                            DeleteStackdataDirCheckBox.ToolTip = m_DetectedStackdataDir;
                            iNumCheckboxesVisible++;
                        }
                    }
                    // The registry option needs three things. The device key must exist under HKCU
                    // or HKLM, the no-other-applications flag must be set, and fewer than two
                    // installed products may match the App filter. One matching product lets the
                    // box show; two hide it.
                    string myRootHKLM = "HKLM";
                    string myRootHKCU = "HKCU";
                    string mykey = @"Software\Evvovik Dental Systems\CADCAM\Device";
                    // HKCU or HKLM
                    if (EvvovikProductManager.RegkeyExists(myRootHKCU, mykey) || EvvovikProductManager.RegkeyExists(myRootHKLM, mykey))
                    {
                        if (m_bNoOtherEvvovikApps && (SPM.FindInstalledProducts(string.Empty, "App") < 2))
                        {
                            DeleteRegistryCheckBox.Visibility = System.Windows.Visibility.Visible;
                            DeleteRegistryCheckBox.IsChecked = m_bUninstallDevicesRegistry;
                            iNumCheckboxesVisible++;
                        }
                    }
                    // Select-all appears once at least two individual boxes are visible. For
                    // example, data and logs shown gives a count of 2, which passes the test; a
                    // single box gives 1, and select-all stays collapsed.
                    if (iNumCheckboxesVisible  > 1) // only show delete all is there are more than 2 items to select
                        DeleteAllCheckBox.Visibility = System.Windows.Visibility.Visible;
                }

                // The Welcome storyboard from the install welcome page is reused for the uninstall
                // welcome.
                this.BeginStoryboard((Storyboard)this.Resources["Welcome"]);
            }
            #endregion

            #region Detection

            if (this.DetectionTab.IsSelected) //Detection Page selected
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: DetectionTab");

                // The web installer skips this whole page and goes to the license agreement.
                // Everything up to the matching else applies only to the regular installer.
                if (!m_bWebInstaller)
                {
                    // LoadSelectionBoxes runs first, ahead of SetAppLanguageControls and
                    // SetAppRegion further down in this block.
                    LoadSelectionBoxes();

                    RegionDescription.IsSelected = true;
                    // Next starts disabled and dimmed. It is enabled right away only for products
                    // whose name contains CONNECT or ORTHO; for other products this block leaves
                    // it disabled unless the patch or update path below enables it.
                    this.Next.IsEnabled = false;
                    this.Next.Opacity = 0.2;

                    LanguageSettingsPanel.Visibility = System.Windows.Visibility.Visible;

                    // The name test is case-insensitive through ToUpper: a name like OrthoTool
                    // becomes ORTHOTOOL, matches, hides the region grid and its instruction, and
                    // also makes the block skip SetAppRegion further down.
                    if (AppProductName.ToUpper().Contains("CONNECT") || AppProductName.ToUpper().Contains("ORTHO"))
                    {
                        RegionTabInstruction2.Visibility = System.Windows.Visibility.Hidden;
                        AppRegionGrid.Visibility = System.Windows.Visibility.Hidden;
                        this.Next.IsEnabled = true;
                        this.Next.Opacity = 1.0;
                    }
                    else
                    {
                        RegionTabInstruction2.Visibility = System.Windows.Visibility.Visible;
                    }

                    // With no previous install, the detection label and panel are hidden and the
                    // application settings label is shown instead; with a previous install, the
                    // reverse.
                    DetectionLabel.Visibility = m_bNoPreviousInstall ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    DetectionPanel.Visibility = m_bNoPreviousInstall ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    AppSettingsLabel.Visibility = m_bNoPreviousInstall ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

                    // The detected path field is enabled only when a previous install exists, but
                    // it is hidden in both cases.
                    DetectedPathVar.IsEnabled = !m_bNoPreviousInstall;
                    DetectedPathVar.Visibility = System.Windows.Visibility.Hidden;

                    // If the config files are compatible, treat it as if they were always there
                    m_bTakeOverConfigFiles = m_bCompatibleConfigFiles && !m_bNoPreviousInstall && SCUtils.MyDirExists(m_DetectedApplicationPath);
                    // Taking over config files needs compatible files, a previous install and an
                    // existing application folder. The checkbox's enabled state and visibility
                    // repeat that same test, and it starts ticked exactly when the takeover flag
                    // is set.
                    ConfigFiles.IsEnabled = m_bCompatibleConfigFiles && !m_bNoPreviousInstall && SCUtils.MyDirExists(m_DetectedApplicationPath);
                    ConfigFiles.IsChecked = m_bCompatibleConfigFiles && m_bTakeOverConfigFiles;
                    ConfigFiles.Visibility = m_bCompatibleConfigFiles && !m_bNoPreviousInstall && SCUtils.MyDirExists(m_DetectedApplicationPath) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

                    if (m_bWebInstaller)
                    {
                        LanguageSettingsPanel.Visibility = System.Windows.Visibility.Hidden;
                        ConfigFiles.Visibility = System.Windows.Visibility.Hidden;
                    }

                    // The replace checkbox is offered only when a previous install exists; the
                    // version policy rules below may then lock it or change its label.
                    ReplaceOldversionCheckBox.IsEnabled = !m_bNoPreviousInstall;
                    ReplaceOldversionCheckBox.Visibility = !m_bNoPreviousInstall ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

                    SetAppLanguageControls();

                    // Language controls are set for every product, but the region only for
                    // products without CONNECT or ORTHO in their name, matching the grid hidden
                    // above.
                    if (!AppProductName.ToUpper().Contains("CONNECT") && !AppProductName.ToUpper().Contains("ORTHO"))
                    {
                        SetAppRegion();
                    }

                    // Policy strings are compared exactly, case included. Obsolete and
                    // InformObsolete both lock the checkbox with the forced label and copy
                    // m_bUpdatePreviousAllowed into the replace flag. InformObsolete is aborted
                    // further down, so only Obsolete goes on with these settings.
                    if (m_DetectedVersionPolicy == "Obsolete" || m_DetectedVersionPolicy == "InformObsolete") // V3
                    { 
                        // no option to uninstall till user agrees to uninstall any older version
                        ReplaceOldversionCheckBox.IsEnabled = false;
                        ReplaceOldversionCheckBox.Opacity = 0.6;
                        ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("ReplaceOldversionCheckBoxForced");
                        m_bReplaceOldversion = m_bUpdatePreviousAllowed;
                    }
                    else if (m_DetectedVersionPolicy == "Update" || m_DetectedVersionPolicy == "Parallel") // V3.5
                    {
                        // Update and Parallel lock the checkbox only when the detected product
                        // code equals this product code, compared case-insensitively. Otherwise
                        // the replace flag keeps its earlier value and the checkbox stays usable.
                        if (!string.IsNullOrEmpty(this.m_DetectedProductCode) && this.m_DetectedProductCode.ToUpper() == this.ProductCode.ToUpper())
                        {
                            ReplaceOldversionCheckBox.IsEnabled = false;
                            ReplaceOldversionCheckBox.Opacity = 0.6;
                            ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("ReplaceOldversionCheckBoxForced");
                            m_bReplaceOldversion = true;
                        }
                    }
                    else if (m_DetectedVersionPolicy == "UpdateReplace") // V4
                    {
                        // UpdateReplace forces replacement unconditionally and locks the checkbox
                        // with the forced label.
                        m_bReplaceOldversion = true;
                        ReplaceOldversionCheckBox.IsEnabled = false;
                        ReplaceOldversionCheckBox.Opacity = 0.6;
                        ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("ReplaceOldversionCheckBoxForced");
                    }
                    else if (m_DetectedVersionPolicy == "Uninstall") // V4
                    {
                        // The Uninstall policy leaves the checkbox usable but starts it unticked
                        // and relabels it as removal, using the beta wording when the detected
                        // product is a beta.
                        m_bReplaceOldversion = false;
                        if (m_bDetectedBetaProduct)
                            ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("RemoveBetaversion");
                        else
                            ReplaceOldversionCheckBox.Content = LanguageManager.ResolveText("RemoveOldversion");
                    }
                    else if (m_DetectedVersionPolicy == "Obsolete")
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: m_DetectedVersionPolicy Obsolete");
                        m_bReplaceOldversion = false;
                        ReplaceOldversionCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        m_bUpdatePreviousAllowed = false;
                        if (BootstrapperApp.IsSilentMode) // Abort on silent install - no version found that can be updated
                        {
                            BootstrapperApp.Model.Result = -4001; // Possible return code for TSC to identify this failure
                            this.CloseScreenClick(null, null);
                            return;
                        }
                        GenericMessageBox pmy_GenericMessageBox = new GenericMessageBox(LanguageManager.ResolveText("ObsoleteVersion"), MessageTypes.WarningMessage, ButtonTypes.YesNo, AppProductName);
                        pmy_GenericMessageBox.Owner = this;
                        pmy_GenericMessageBox.ShowDialog();
                        bool bOK = pmy_GenericMessageBox.bButton1_Clicked;
                        if (!bOK) // abort, no version found that can be updated
                        {
                            ((RootViewModel)this.DataContext).Canceled = true;
                            IVM.CloseCommand.Execute(null);
                            return;
                        }
                    }
                    
                    // Abort for patches and updates if not a valid previous version has been detected
                    if (m_bPatchMode || m_bUpdateMode)
                    {
                        // Patch and update runs switch to the welcome description and require at
                        // least one detected previous product.
                        WelcomeDescription.IsSelected = true;
                        // An empty previous-product list ends the run. Silent mode sets result
                        // -4002 and closes. Interactively, a Quit message box for patch or update
                        // is shown, the root view model is marked canceled and the close command
                        // executes.
                        if (m_DetectedPreviousProductsList.Count == 0) // Abort patch/update on missing previous version to patch/update
                        {
                            BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Required previous version for Patch or Update not detected");
                            m_bReplaceOldversion = false;
                            ReplaceOldversionCheckBox.Visibility = System.Windows.Visibility.Hidden;
                            m_bUpdatePreviousAllowed = false;
                            if (BootstrapperApp.IsSilentMode)
                            {
                                BootstrapperApp.Model.Result = -4002; // Possible return code for TSC to identify this failure
                                this.CloseScreenClick(null, null);
                                return;
                            }
                            GenericMessageBox pmy_GenericMessageBox = null;
                            if (m_bPatchMode)
                                pmy_GenericMessageBox = new GenericMessageBox(LanguageManager.ResolveText("PatchRequiredVersionNotInstalled"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                            else
                                pmy_GenericMessageBox = new GenericMessageBox(LanguageManager.ResolveText("UpdateRequiredVersionNotInstalled"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                            pmy_GenericMessageBox.Owner = this;
                            pmy_GenericMessageBox.ShowDialog();
                            bool bYes = pmy_GenericMessageBox.bButton1_Clicked;
                            ((RootViewModel)this.DataContext).Canceled = true;
                            IVM.CloseCommand.Execute(null);
                            return;
                        }
                        // With a previous product present, the page is trimmed to the patch
                        // instruction. The grid moves down with a top margin of 220; the replace,
                        // config-file and language controls collapse; and Next is enabled.
                        this.DetectionGrid.Margin = new System.Windows.Thickness(20, 220, 20, 20);
                        DetectionLabel.Content = LanguageManager.ResolveText("PatchDetectionInstruction");
                        DetectionLabel.Visibility = System.Windows.Visibility.Visible;
                        ReplaceOldversionCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                        ConfigFiles.Visibility = System.Windows.Visibility.Collapsed;
                        LanguageSettingsPanel.Visibility = System.Windows.Visibility.Collapsed;
                        this.Next.IsEnabled = true;
                        this.Next.Opacity = 1.0;
                    }

                    // A newer detected version ends the run before any folder setup. Silent mode
                    // sets -4003 and closes; interactively, a Quit box is shown and the run is
                    // canceled.
                    if (m_bDetectedVersionIsNewer)  // Abort if a newer version has been detected
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Error DetectedVersionIsNewer");
                        if (BootstrapperApp.IsSilentMode)
                        {
                            BootstrapperApp.Model.Result = -4003; // Possible return code for TSC to identify this failure
                            this.CloseScreenClick(null, null);
                            return;
                        }
                        m_bReplaceOldversion = false;
                        ReplaceOldversionCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        m_bUpdatePreviousAllowed = false;
                        GenericMessageBox pmy_GenericMessageBox = new GenericMessageBox(LanguageManager.ResolveText("ObsoleteVersionNoDowngrade"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                        pmy_GenericMessageBox.Owner = this;
                        pmy_GenericMessageBox.ShowDialog();
                        bool bYes = pmy_GenericMessageBox.bButton1_Clicked;
                        ((RootViewModel)this.DataContext).Canceled = true;
                        IVM.CloseCommand.Execute(null);
                        return;
                    }

                    // InformObsolete ends the run the same way, with -4004 in silent mode. The
                    // settings chosen for it at the top of the policy chain therefore never reach
                    // folder setup.
                    if (m_DetectedVersionPolicy == "InformObsolete") // V3
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Error InformObsolete");
                        if (BootstrapperApp.IsSilentMode) // Abort for new installers trying to find and update V2 installs
                        {
                            BootstrapperApp.Model.Result = -4004; // Possible return code for TSC to identify this failure
                            this.CloseScreenClick(null, null);
                            return;
                        }
                        m_bReplaceOldversion = false;
                        ReplaceOldversionCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        m_bUpdatePreviousAllowed = false;
                        GenericMessageBox pmy_GenericMessageBox = new GenericMessageBox(LanguageManager.ResolveText("NoUpdateForPreviousVersion"), MessageTypes.WarningMessage, ButtonTypes.Quit, AppProductName);
                        pmy_GenericMessageBox.Owner = this;
                        pmy_GenericMessageBox.ShowDialog();
                        bool bYes = pmy_GenericMessageBox.bButton1_Clicked;
                        ((RootViewModel)this.DataContext).Canceled = true;
                        IVM.CloseCommand.Execute(null);
                        return;
                    }
                    // The checkbox now mirrors the replace flag as left by the policy rules. When
                    // replacing under any policy except Uninstall, the detected install root is
                    // inherited only if this product and the detected one agree on beta status.
                    // For example, a beta updating a retail install gets an empty root.
                    // m_InstallRoot is always assigned before SetupApplicationFolders runs.
                    ReplaceOldversionCheckBox.IsChecked = m_bReplaceOldversion;
                    if (m_bReplaceOldversion && m_DetectedVersionPolicy != "Uninstall") // update V3.5/V4
                    {
                        if (this.m_bBetaProduct == this.m_bDetectedBetaProduct)
                            m_InstallRoot = m_DetectedInstallRoot;
                        else
                            m_InstallRoot = String.Empty;       // prevent installation into retail folder structure when updating beta
                        SetupApplicationFolders();
                    }
                    else                    // new install or no update - prevent inheritance of install folders from detected Install
                    {
                        // Fresh installs, declined replacements and Uninstall-policy runs clear
                        // the root, so nothing is inherited from the detected install.
                        m_InstallRoot = String.Empty;
                        SetupApplicationFolders();
                    }

                    this.BeginStoryboard((Storyboard)this.Resources["CustomEnter"]);

                    // In silent mode this selects InstallTab. The block's last statement then
                    // selects ConfigurationTab, whose block further down in this same call sends
                    // silent runs on to InstallTab.
                    if (BootstrapperApp.IsSilentMode) // Fake the app directory configuration page
                    {
                        this.InstallTab.IsSelected = true;                           // Skip the app directory configuration page in silent mode
                    }
                }
                else // skip detection for web installer
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: DetectionTab skipped");
                    this.LicenseAgreementTab.IsSelected = true;                         // Skip Detection page in web install mode
                }

                if (BootstrapperApp.IsSilentMode) // Fake the app directory configuration page
                {
                    this.ConfigurationTab.IsSelected = true;                            // Skip Detection page in silent install mode
                }
            }
            #endregion

            #region Configuration

            if (this.ConfigurationTab.IsSelected)      // Configuration Page selected
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ConfigurationTab");
                // This check only logs. It appends the file name directly, so it expects
                // m_DetectedApplicationPath to end with a backslash.
                if (m_bTakeOverConfigFiles && !string.IsNullOrEmpty(m_DetectedApplicationPath) && SCUtils.MyFileExists(m_DetectedApplicationPath + "ConfigAndGroupParameters.cfg"))
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ConfigAndGroupParameters.cfg exists in: " + m_DetectedApplicationPath);
                }
                // Taking over config files forces the data folders to be dependent and recomputes
                // the folders with that setting. This happens before the silent and custom-path
                // branches, so both see the result.
                if (m_bTakeOverConfigFiles) // Taking over config files from a previous installation
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Take over Config Files selected");
                    m_bDataFoldersDependent = true;
                    SetupApplicationFolders();
                }

                if (BootstrapperApp.IsSilentMode) // Skip configuration page
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ConfigurationTab skipped");
                    this.InstallTab.IsSelected = true;
                }
                else if (m_bNoPreviousInstall || !m_bReplaceOldversion || m_DetectedVersionPolicy == "Uninstall")  //Custom install path
                {
                    // The custom path page is shown for a fresh install, when not replacing, or
                    // under the Uninstall policy; a replacing update skips to the license
                    // agreement. Each data group box follows its show flag, while the TLibBio box
                    // is collapsed in every case.
                    DatadirGroupbox.Visibility = m_bDataDirShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    CAMdatadirGroupbox.Visibility = m_bCAMdataDirShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    CommonDatadirGroupbox.Visibility = m_bCommonDataDirShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    TLibBioDirGroupbox.Visibility = System.Windows.Visibility.Collapsed; // GB3 - Bio will not be supported anymore
                    // The dependency checkbox appears only when at least one data group box is
                    // visible.
                    if (m_bDataDirShow || m_bCAMdataDirShow || m_bCommonDataDirShow)
                        DataFoldersDependentCheckBox.Visibility = System.Windows.Visibility.Visible;
                    else
                        DataFoldersDependentCheckBox.Visibility = System.Windows.Visibility.Collapsed;

                    CustomDescription.IsSelected = true;

                    // The dependency handlers are called directly with null arguments so the
                    // folder fields match the flag on entry. When the folders are dependent,
                    // SetupApplicationFolders runs before the checked handler.
                    DataFoldersDependentCheckBox.IsChecked = m_bDataFoldersDependent;
                    if (m_bDataFoldersDependent)
                    {
                        SetupApplicationFolders();
                        DataFoldersDependentChecked_Click(null, null);
                    }
                    else
                    {
                        DataFoldersDependentUnchecked_Click(null, null);
                    }
                    this.Next.IsEnabled = true;
                    this.Next.Opacity = 1.0;

                    this.BeginStoryboard((Storyboard)this.Resources["CustomEnter"]);
                }
                else // Skip custom path page on re-install
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ConfigurationTab skipped");
                    this.LicenseAgreementTab.IsSelected = true;
                }
            }
            #endregion

            #region Licensing

            if (this.LicenseAgreementTab.IsSelected)    //Accept License Page selected
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: LicenseAgreementTab");
                // Next starts disabled. LicenseAgreement_Checked is then called with null
                // arguments so the checkbox handler's logic runs once on entry.
                this.Next.IsEnabled = false;
                this.Next.Opacity = 0.2;
                LicenseAgreement.IsReadOnly = true;
                LicenseAgreement_Checked(null, null);

                LicenseDescription.IsSelected = true;

                this.BeginStoryboard((Storyboard)this.Resources["LicenseEnter"]);
            }

            if (this.DisclaimerAgreementTab.IsSelected) //DisclaimerAgreement Page selected 
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: DisclaimerAgreementTab");

                // Only a file named Disclaimer_en-US.rtf in the current working directory is
                // looked for. That is not the startup path used for images, and the name does not
                // follow the chosen language. Without the file, the page is skipped to
                // LicenseCheckTab, whose block lies further down and runs in this same call.
                if (SCUtils.MyFileExists(TrailingBackslash(System.IO.Directory.GetCurrentDirectory()) + "Disclaimer_en-US.rtf"))
                {
                    this.Next.IsEnabled = false;
                    this.Next.Opacity = 0.2;
                    DisclaimerAgreement.IsReadOnly = true;
                    DisclaimerAgreement_Checked(null, null);

                    DisclaimerDescription.IsSelected = true;
                    this.BeginStoryboard((Storyboard)this.Resources["LicenseEnter"]);
                }
                else // goto next Tab, no disclaimer to show
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: No disclaimer file found in: " + System.IO.Directory.GetCurrentDirectory());
                    this.LicenseCheckTab.IsSelected = true;
                }
            }

            if (this.LicenseManagerTab.IsSelected) //LicenseManager Page selected 
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: LicenseManagerTab");

                this.Next.IsEnabled = true;
                this.Next.Opacity = 1.0;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                // Routing works in order. With no dongle, the flow goes to the license check page.
                // An OK license check, or a planned demo install, skips straight to installing.
                // Only the remaining case runs EvalLicenseManager. Both target tabs lie below, so
                // their blocks run in this call.
                if (!m_bDonglePresent)
                {
                    LicenseCheckTab.IsSelected = true;
                }
                else if (m_bLicenseCheckOK)  // no need to run LM for forbidden execution if an authorisation exists
                {
                    InstallTab.IsSelected = true;
                }
                else if (!m_bValidlicense && m_bDonglePresent && m_bDemolicense && m_bInstallDemoOption) // if install of product with demolicense is planned - no forbidden code check
                {
                    InstallTab.IsSelected = true;
                }
                else
                {
                    EvalLicenseManager();
                }
            }

            if (this.LicenseCheckResultTab.IsSelected) //LicenseCheckResultTab Page selected 
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: LicenseCheckResultTab");

                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                // EvalLicenseCheck runs before the flags below are read. The four tests are
                // independent ifs, so when several hold, the last matching one picks the
                // description. The demo-not-chosen and no-demo cases also set m_bExecuteLMNow.
                EvalLicenseCheck();

                if (!m_bValidlicense && m_bDonglePresent && m_bDemolicense && !m_bInstallDemoOption)
                {
                    DemoDescription.IsSelected = true;
                    m_bExecuteLMNow = true;
                }
                if (!m_bValidlicense && m_bDonglePresent && m_bDemolicense && m_bInstallDemoOption)
                {
                    LicenseCheckResultDemoDescription.IsSelected = true;
                }
                if (!m_bValidlicense && m_bDonglePresent && !m_bDemolicense)
                {
                    LicenseCheckResultFailDescriptionNoDemo.IsSelected = true;
                    // The web installer swaps in the no-skip variant of the failure description.
                    if (m_bWebInstaller)
                    {
                        LicenseCheckResultFailDescriptionNoDemo.IsSelected = false;
                        LicenseCheckResultFailDescriptionNoDemoNoSkip.IsSelected = true;
                    }
                    m_bExecuteLMNow = true;
                }
                if (m_bLicenseCheckOK)
                {
                    LicenseCheckResultOKDescription.IsSelected = true;
                }
            }

            if (this.LicenseCheckTab.IsSelected) //LicenseCheck Page selected 
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: LicenseCheckTab");

                // When the license check is to run, the page is shown and the call ends with
                // return, so nothing below runs this time. The dongle is shown as missing only
                // after it has been checked; before that, the normal instructions appear.
                if (m_bRunLicenseCheck)
                {
                    this.Next.IsEnabled = true;
                    this.Next.Opacity = 1.0;
                    if (!m_bDonglePresent && m_bDongleChecked)
                    {
                        LicenseCheckInstructions.Visibility = System.Windows.Visibility.Collapsed;
                        LicenseCheckResultNoDongle.Visibility = System.Windows.Visibility.Visible;
                        LicenseCheckNoDongleDescription.IsSelected = true;
                    }
                    else
                    {
                        LicenseCheckInstructions.Visibility = System.Windows.Visibility.Visible;
                        LicenseCheckResultNoDongle.Visibility = System.Windows.Visibility.Collapsed;
                        LicenseCheckDescription.IsSelected = true;

                        // The web installer uses the no-skip description, and below it also hides
                        // the check checkbox.
                        if(m_bWebInstaller)
                        {
                            LicenseCheckDescription.IsSelected = false;
                            LicenseCheckDescriptionNoSkip.IsSelected = true;
                        }
                    }

                    if (m_bWebInstaller)
                    {
                        LicenseCheckCheckBox.Visibility = System.Windows.Visibility.Hidden;
                    }
                    this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                    return;
                }
                else
                {
                    // Without a license check, the flow goes to the runtime installation check.
                    // That is the next block, so it runs in this call.
                    CodeMeterInstalledCheckTab.IsSelected = true; // Detect CodeMeter installation
                }
            }

            if (this.CodeMeterInstalledCheckTab.IsSelected) //CodeMeterInstalled Page selected 
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: CodeMeterInstalledCheckTab");

                // The runtime counts as present when its install completed earlier or the version
                // test passes. With a license check, the execution tab below is selected and its
                // block raises Next in this call. Without one, the execute flag is cleared, a Next
                // click is raised directly and the call ends.
                if (m_bCodeMeterInstallCompleted || IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                {
                    if (m_bRunLicenseCheck)
                    {
                        m_bExecuteLCNow = true;
                        LicenseCheckExecutionTab.IsSelected = true;
                    }
                    else
                    {
                        m_bExecuteLCNow = false;
                        Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
                        return;
                    }
                }
                else
                {
                    // Otherwise Next is disabled, the check flag is set, the background check job
                    // starts and the call ends. The tab stays selected, so a later call repeats
                    // the test and, if the runtime is still missing, starts the job again.
                    this.Next.IsEnabled = false;
                    this.Next.Opacity = 0.2;
                    CodeMeterInstalledCheckDescription.IsSelected = true;
                    this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                    m_bCheckCodeMeterNow = true;
                    BackgroundStart("CodeMeterCheck");
                    return;
                }
            }

            if (this.CodeMeterInstalledCheckExecutionTab.IsSelected) //CodeMeterInstalled Page selected 
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: CodeMeterInstalledCheckExecutionTab");

                // Same presence test as above. With a license check, LicenseCheckTab is selected
                // and Next's click is raised at once, because that block lies above and would not
                // run again in this call. Without a license check, InstallTab, which lies below,
                // takes over in this call.
                if (m_bCodeMeterInstallCompleted || IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                {
                    if (m_bRunLicenseCheck)
                    {
                        LicenseCheckTab.IsSelected = true;
                        Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
                        return;
                    }
                    InstallTab.IsSelected = true;
                }
                else
                {
                    this.Next.IsEnabled = false;
                    this.Next.Opacity = 0.2;
                    CodeMeterInstalledCheckDescription.IsSelected = true;

                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: WaitForCodeMeterRuntimeInstalled");

                    // The wait runs on this thread, so this call does not go on until it returns.
                    // A true result moves to the execution tab below in this call.
                    if (WaitForCodeMeterRuntimeInstalled())
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: CodeMeter is installed");
                        LicenseCheckExecutionTab.IsSelected = true;
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: CodeMeter installation still not found after " + 90 + " seconds");
                        // If the runtime is still missing, silent mode sets -5002 and closes.
                        // Interactively, a true answer from the reboot dialog ends the call, while
                        // false falls through with nothing newly selected.
                        if (BootstrapperApp.IsSilentMode)
                        {
                            BootstrapperApp.Model.Result = -5002; // A reboot is neccessary for a successful license check installation
                            this.CloseScreenClick(null, null);
                            return;
                        }
                        if (ShowRebootNecessaryGMB())
                            return;
                    }
                }
            }

            // This tab only arms the license check and raises Next's Click event. RaiseEvent runs
            // the button's Click handlers before it returns, and the call then ends.
            if (this.LicenseCheckExecutionTab.IsSelected) //LicenseCheckExecution Page selected 
            {
                this.Next.IsEnabled = false;
                this.Next.Opacity = 0.2;
                LicenseCheckExecutionDescription.IsSelected = true;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                m_bExecuteLCNow = true;
                Next.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
                return;
            }

            // While this tab is selected, each call keeps Next disabled, brings the license
            // manager window to the front and ends without touching later blocks.
            if (this.LicenseManagerExecutionTab.IsSelected) //LicenseCheckResultTab Page selected 
            {
                this.Next.IsEnabled = false;
                this.Next.Opacity = 0.2;
                BringLMWindowToFront();
                LicenseManagerExecutionDescription.IsSelected = true;
                this.BeginStoryboard((Storyboard)this.Resources["LicenseCheckEnter"]);
                return;
            }

            #endregion

            #region Installation

            if (this.InstallTab.IsSelected) //Install Page selected
            {
                
                // Installing happens in two stages. If the previous install has not yet been
                // removed, the page is prepared and, for the regular installer, removal starts as
                // a background job, the photo frame is activated and the call ends with the flag
                // false. Apply runs on a later call once the flag is true. The web installer sets
                // the flag itself and falls through to apply in this same call.
                Next.Visibility = System.Windows.Visibility.Hidden;
                NextPanel.Visibility = System.Windows.Visibility.Hidden;
                InstallStatus.Visibility = System.Windows.Visibility.Visible;
                progressBar.Visibility = System.Windows.Visibility.Visible;
                CloseScreen.IsEnabled = false;
                CloseScreen.Opacity = 0.2;
                string sTitle = IVM.Title; // Get last installer specific message
                if (!m_bRemovePreviousInstallComplete)
                {
                    CleanupDescription.IsSelected = true;
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: InstallTab Cleanup");
                    // During cleanup, progress is reset and Cancel hidden. The application
                    // language is set on the view model before the status text is copied from its
                    // Title, and the canceled flag is cleared before any work starts.
                    this.PGVM.Progress = 0;
                    this.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                    this.IVM.AppLanguage = m_AppLanguageCode;
                    this.InstallStatus.SetCurrentValue(TextBlock.TextProperty, this.IVM.Title);
                    ((RootViewModel)this.DataContext).Canceled = false;
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Cleanup before RemovePreviousInstall");

                    if (m_bWebInstaller)
                    {
                        m_bRemovePreviousInstallComplete = true;
                        ActivatePhotoFrame();
                    }
                    else
                    {
                        m_bRemovePreviousInstallComplete = false;
                        BackgroundStart("RemovePreviousInstall");
                        ActivatePhotoFrame();
                        return;
                    }
                }
                if (m_bRemovePreviousInstallComplete)
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: InstallTab Apply");
                    Next.IsEnabled = false;
                    Next.Opacity = 0.2;
                    InstallDescription.IsSelected = true;
                    // If a service was removed earlier but the named service is still registered
                    // in the service control manager, a reboot is needed before installing. Silent
                    // mode sets -5003 and closes. Interactively, a true dialog answer ends the
                    // call, while false continues to StartInstall.
                    if (m_bSiConfigRemoved)
                    {
                        bool bServiceExists = SCUtils.CheckServiceInSCM("SiConfig");
                        if (bServiceExists)
                        {
                            BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Service SiConfig still exists in SCM, a reboot is necessary");
                            if (BootstrapperApp.IsSilentMode)
                            {
                                BootstrapperApp.Model.Result = -5003; // A reboot is neccessary for a successful installation
                                this.CloseScreenClick(null, null);
                                return;
                            }
                            if (ShowRebootNecessaryGMB())
                            {
                                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: User selected to reboot the system");
                                return;
                            }
                        }
                    }

                    InstallDescription.IsSelected = true;
                    ((RootViewModel)this.DataContext).Canceled = false;

                    // StartInstall is reached only after the cleanup flag and the service test
                    // have passed. Cancel is hidden again afterwards, and the install animation
                    // starts.
                    StartInstall();
                    this.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                    this.BeginStoryboard((Storyboard)this.Resources["InstallEnter"]);
                }
            }
            #endregion

            #region Uninstall

            if (this.UninstallProgressTab.IsSelected) //UninstallProgress Page selected
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallProgressTab");
                // Uninstall runs in one call, in this order: page setup, a fresh
                // shared-application scan, logging, mapping network paths to local defaults,
                // folder deletion, CADCAM backup, dependency removal, bundle variables, then the
                // engine's uninstall and apply.
                this.Next.Visibility = System.Windows.Visibility.Hidden;
                this.NextPanel.Visibility = System.Windows.Visibility.Hidden;
                this.CloseScreen.IsEnabled = false;
                this.CloseScreen.Opacity = 0.2;

                UninstallDescription.IsSelected = true;
                UninstallProgressTab.IsEnabled = true;
                UninstallWheel.IsEnabled = true;
                UninstallWheel.Visibility = System.Windows.Visibility.Visible;

                // The percentage bar is reset and hidden; the uninstall wheel shown above stands
                // in for it on this page.
                this.PGVM.Progress = 0;
                this.progressBar2.Visibility = System.Windows.Visibility.Hidden;
                this.BeginStoryboard((Storyboard)this.Resources["InstallEnter"]);

                ((RootViewModel)this.DataContext).Canceled = false;

                // The scan is repeated here so the deletions below use a current answer. Unlike on
                // the welcome page, the result is stored only in the field and not copied to SPM.
                m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: NoOtherEvvovikApps=" + m_bNoOtherEvvovikApps.ToString());

                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallData=" + m_bUninstallData.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallDataPath=" + m_DetectedDataDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallTLib=" + m_bUninstallTLib.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallTLibPath=" + m_DetectedTLibDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallTLibBio=" + m_bUninstallTLibBio.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallTLibBioPath=" + m_DetectedTLibBioDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallCAMdata=" + m_bUninstallCAMdata.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallCAMdataPath=" + m_DetectedCAMdataDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallCommonData=" + m_bUninstallCommonData.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallCommonDataPath=" + m_DetectedCommonDataDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallStackdata=" + m_bUninstallStackdata.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallStackdataPath=" + m_DetectedStackdataDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallLogs=" + m_bUninstallLogs.ToString());
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallLogsPath=" + m_DetectedLogsDir);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallDevicesRegistry=" + m_bUninstallDevicesRegistry.ToString());
                // only delete folders and subfolders if not shared with other Evvovik applications

                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall before RenameAppDir");

                // Any UNC folder path is replaced by the matching default under the detected
                // install root. The deletions and the bundle variables below therefore refer to a
                // local path rather than a share.
                if (IsUNCPath(m_DetectedTLibDir))
                {
                    // This concatenation assumes m_DetectedInstallRoot ends with a backslash. For
                    // example, "C:\Evvovik\" + @"CADCAM\TLib\" gives "C:\Evvovik\CADCAM\TLib\".
                    m_DetectedTLibDir = m_DetectedInstallRoot + @"CADCAM\TLib\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC TLibDir found using DefaultDirPath: " + m_DetectedTLibDir);
                }
                if (IsUNCPath(m_DetectedStackdataDir))
                {
                    m_DetectedStackdataDir = m_DetectedInstallRoot + @"CADCAM\StackData\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC StackDataDir found using DefaultDirPath: " + m_DetectedStackdataDir);
                }
                if (IsUNCPath(m_DetectedTLibBioDir))
                {
                    m_DetectedTLibBioDir = m_DetectedInstallRoot + @"CADCAM\TLibBio\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC TLibBioDir found using DefaultDirPath: " + m_DetectedTLibBioDir);
                }
                if (IsUNCPath(m_DetectedDataDir))
                {
                    m_DetectedDataDir = m_DetectedInstallRoot + @"CADCAM\Data\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC DataDir found using DefaultDirPath: " + m_DetectedDataDir);
                }
                if (IsUNCPath(m_DetectedCAMdataDir))
                {
                    m_DetectedCAMdataDir = m_DetectedInstallRoot + @"CADCAM\CAMdata\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC CAMdataDir found using DefaultDirPath: " + m_DetectedCAMdataDir);
                }
                if (IsUNCPath(m_DetectedCommonDataDir))
                {
                    m_DetectedCommonDataDir = m_DetectedInstallRoot + @"CADCAM\CommonData\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC CommonDataDir found using DefaultDirPath: " + m_DetectedCommonDataDir);
                }
                if (IsUNCPath(m_DetectedLogsDir))
                {
                    m_DetectedLogsDir = m_DetectedInstallRoot + @"CADCAM\Logs\";
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall UNC CommonDataDir found using DefaultDirPath: " + m_DetectedLogsDir);
                }

                // TLib and StackData are removed only when the user ticked them and no other
                // application was found.
                if (m_bUninstallTLib && m_bNoOtherEvvovikApps)
                    DeleteDirectory(m_DetectedTLibDir, true);
                if (m_bUninstallStackdata && m_bNoOtherEvvovikApps)
                    DeleteDirectory(m_DetectedStackdataDir, true);
                // TLibBio, Data, CAMdata, CommonData and Logs are deleted on their own flag alone,
                // without the shared-application condition that applies to TLib and StackData.
                if (m_bUninstallTLibBio)
                    DeleteDirectory(m_DetectedTLibBioDir, true);
                if (m_bUninstallData)
                    DeleteDirectory(m_DetectedDataDir, true);
                if (m_bUninstallCAMdata)
                    DeleteDirectory(m_DetectedCAMdataDir, true);
                if (m_bUninstallCommonData)
                    DeleteDirectory(m_DetectedCommonDataDir, true);
                if (m_bUninstallLogs)
                    DeleteDirectory(m_DetectedLogsDir, true);

                // The CADCAM folder under the detected root is backed up only when a product code
                // was detected and the folder exists. m_BackupCADCAMDir records the source, and
                // RestoreTempBackup is called on the uninstall result page after the engine has
                // run.
                string sDetectedCADCAMdir = TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\";
                if (!string.IsNullOrEmpty(m_DetectedProductCode) && SCUtils.MyDirExists(sDetectedCADCAMdir))
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Backing up InstallRootCADCAM dir: " + sDetectedCADCAMdir);
                    m_BackupCADCAMDir = sDetectedCADCAMdir;
                    BackupCADCAMSubdirsTemp(sDetectedCADCAMdir); // backup to temp dir and restore later on to do an in-place uninstall prevention from files not being there after uninstall
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: No detected product or detectedcadcamdir does not exist, not backing up: " + sDetectedCADCAMdir);
                }

                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall before DeleteProviderDependencies: " + this.BundleUniqueID);
                // Dependencies registered under the bundle's unique ID are removed before the
                // engine uninstall starts.
                SPM.DeleteDependencies(BundleUniqueID); // Remove the product dependency from other packages
                // The bundle variables are filled from the detected paths after the UNC mapping
                // above. They are set before Refresh, UninstallCommand and StartApply, which run
                // in that order.
                BootstrapperApp.AddStringVariable("INSTALLDIR", m_DetectedInstallRoot);
                BootstrapperApp.AddStringVariable("PROGRAMFILESDIR", m_DetectedApplicationPath);
                BootstrapperApp.AddStringVariable("DATADIR", m_DetectedDataDir);
                BootstrapperApp.AddStringVariable("COMMONDATADIR", m_DetectedCommonDataDir);
                BootstrapperApp.AddStringVariable("TLIBBIODIR", m_DetectedTLibBioDir);
                BootstrapperApp.AddStringVariable("CAMDATADIR", m_DetectedCAMdataDir);

                this.IVM.AppLanguage = m_AppLanguageCode;
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall before Refresh");
                this.IVM.Refresh();
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall before Execute");
                this.IVM.UninstallCommand.Execute(null);
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall before StartApply");
                this.IVM.StartApply();
            }

            #endregion

            #region Resultpage

            if (this.ResultTab.IsSelected)                  // Installpage successfully passed
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ResultTab");
                BringBAWindowToFront();

                // The result page first resets every optional control to hidden or collapsed, then
                // turns on only what the outcome needs.
                this.progressBar.Visibility = System.Windows.Visibility.Hidden;
                this.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                this.CloseScreen.Visibility = System.Windows.Visibility.Hidden;
                NewsletterURLBlock.Visibility = System.Windows.Visibility.Collapsed;
                NewsletterURLBlock.IsEnabled = false;
                ResultInstruction.Visibility = System.Windows.Visibility.Collapsed;
                ResultInstruction.IsEnabled = false;
                StartAppCheckBox.Visibility = System.Windows.Visibility.Hidden;
                RebootCheckBox.Visibility = System.Windows.Visibility.Hidden;
                ActionStateFailedInstall.Visibility = System.Windows.Visibility.Hidden;
                ActionStateAppliedInstall.Visibility = System.Windows.Visibility.Visible;

                // Success needs both the Applied state and a zero result; Applied with result -1,
                // for example, counts as a failure. FinalizeInstall is told the outcome before the
                // page is drawn.
                bool bInstallOK = (IVM.InstallationState == InstallationState.Applied && BootstrapperApp.Model.Result == 0);
                FinalizeInstall(bInstallOK);
                if (bInstallOK)
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Install finished successfully");
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Restart required: " + IVM.IsRestartRequired.ToString());
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Install canceled: " + m_bInstallCanceled.ToString());
                    ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateAppliedInstall");

                    // The web installer offers only Quit. The regular installer offers starting
                    // the application only when the run was not canceled and no restart is
                    // required.
                    if (m_bWebInstaller)
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Show ResultSuccessEvvovikConnectCenter");
                        StartAppCheckBox.Visibility = System.Windows.Visibility.Hidden;
                        FinishLabel.Content = LanguageManager.ResolveText("Quit");
                        ResultDescription.IsSelected = true;
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = System.Windows.Visibility.Visible;
                        FinishPanel.Visibility = System.Windows.Visibility.Visible;
                        ResultStartDescription.IsSelected = false;
                    }
                    else if (!m_bInstallCanceled && !IVM.IsRestartRequired)
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Show ResultSuccess");
                        StartAppCheckBox.Visibility = System.Windows.Visibility.Visible;
                        StartAppCheckBox.IsEnabled = true;
                        FinishLabel.Content = LanguageManager.ResolveText("ResultStartAppText");
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = System.Windows.Visibility.Visible;
                        FinishPanel.Visibility = System.Windows.Visibility.Visible;
                        ResultStartDescription.IsSelected = true;
                    }

                    // if Restart Required
                    if (IVM.IsRestartRequired)
                    {
                        // A required restart replaces the start option with a reboot option, which
                        // is set up further down in this branch.
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Show ResultSuccessRebootRequired");

                        // For the web installer, a RunOnce value named after the product is added
                        // under the current user's key. Windows runs a RunOnce command once, at
                        // that user's next logon.
                        if (m_bWebInstaller)
                        {
                            BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Adding UpdateSearchConsole to RunOnce");
                            // The executable path is built from ProgramFiles64 with a trailing
                            // backslash ensured, followed by fixed subfolders and the file name.
                            string myPFdir = TrailingBackslash(ProgramFiles64) + @"Evvovik Dental Systems\CADCAM\Evvovik Connect Center\";
                            string myTargetDir = myPFdir + @"UpdateSearchConsole\";
                            string myAppEXE = myTargetDir + @"UpdateSearchConsole.exe";
                            EvvovikProductManager.AddRegkeyEntry("HKCU", @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", AppProductName, myAppEXE);
                        }

                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Adding MoveFileEx RebootPending");
                        // A marker file, rebootpending.bin, is created in the install directory,
                        // whose path is expected to end with a backslash. It is then passed to
                        // MoveFileEx with a null destination and the delay-until-reboot flag,
                        // which asks Windows to delete it during the next restart. The marker
                        // therefore exists only until then.
                        if (SCUtils.MyDirExists(m_InstallDir))
                        {
                            string targetFile = m_InstallDir + "rebootpending.bin";
                            // File.Create returns an open stream; it is disposed at once so the
                            // empty file is not held open when MoveFileEx is called.
                            try { System.IO.File.Create(targetFile).Dispose(); }
                            catch (Exception ex)
                            {
                                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Exception while trying to create empty file:" + targetFile);
                                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                            }
                            // The directory and the file are checked again so MoveFileEx is
                            // attempted only when the create step actually produced the file.
                            if (SCUtils.MyDirExists(m_InstallDir) && SCUtils.MyFileExists(targetFile))
                            {
                                int dwFlags = MOVEFILE_DELAY_UNTIL_REBOOT;
                                try
                                {
                                    // If the registration fails, the marker is deleted at once so
                                    // it cannot outlive the reboot. Exceptions from either step
                                    // are logged and do not stop the page.
                                    if (!MoveFileEx(targetFile, null, dwFlags)) // destination=null, delete after next reboot
                                    {
                                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: MoveFileEx failed, delete emptyfile");
                                        System.IO.File.Delete(targetFile);
                                    }
                                    else
                                    {
                                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: MoveFileEx succeeded");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Exception while trying to MoveFileEx: " + targetFile);
                                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                                }
                            }
                        }
                        RebootCheckBox.Visibility = System.Windows.Visibility.Visible;
                        RebootCheckBox.IsEnabled = true;
                        FinishLabel.Content = LanguageManager.ResolveText("ResultRebootText");
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = System.Windows.Visibility.Visible;
                        FinishPanel.Visibility = System.Windows.Visibility.Visible;
                        ResultDescription.IsSelected = true;
                        ResultInstruction.Text = LanguageManager.ResolveText("RebootHelp");
                        ResultInstruction.Visibility = System.Windows.Visibility.Visible;
                        ResultInstruction.TextAlignment = TextAlignment.Left;
                        ResultInstruction.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        NewsletterURLBlock.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else if (m_bShowNewsletter && !m_bInstallCanceled)
                    {
                        // The newsletter is offered only when no restart is required and the run
                        // was not canceled. The link text is looked up first under the key
                        // NewsletterURL plus AppProductName, then under the generic key, then a
                        // fixed fallback, so it is not empty by the visibility test.
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Show Newsletter");
                        string sNewsletterURL = LanguageManager.ResolveText("NewsletterURL" + AppProductName); // Application specific text
                        if (String.IsNullOrEmpty(sNewsletterURL))
                        {
                            sNewsletterURL = LanguageManager.ResolveText("NewsletterURL"); // Generic text
                        }
                        if (String.IsNullOrEmpty(sNewsletterURL))
                        {
                            sNewsletterURL = @"http://www.newsletter.example/newsletter";
                        }
                        bool bShowNewsletter = !string.IsNullOrEmpty(sNewsletterURL);
                        if (bShowNewsletter)
                        {
                            NewsletterHyperLink.NavigateUri = new System.Uri(sNewsletterURL);
                            NewsletterURL.Text = sNewsletterURL;
                            NewsletterURL.Visibility = System.Windows.Visibility.Visible;
                            NewsletterURLBlock.Visibility = System.Windows.Visibility.Visible;
                            NewsletterURLBlock.IsEnabled = true;
                            ResultInstruction.Text = LanguageManager.ResolveText("NewsletterInstruction");
                            ResultInstruction.Visibility = System.Windows.Visibility.Visible;
                            ResultInstruction.IsEnabled = true;
                        }
                    }
                }
                else
                {
                    // On failure the result is logged and shown as eight hex digits; a negative
                    // value appears in two's complement form, so -1 becomes FFFFFFFF.
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Install terminated with error: " + BootstrapperApp.Model.Result.ToString("X8"));
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Last IVM message: " + IVM.Message);
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Last PGVM message: " + PGVM.Message);
                    StartAppCheckBox.Visibility = System.Windows.Visibility.Hidden;
                    StartAppCheckBox.IsEnabled = false;
                    RebootCheckBox.Visibility = System.Windows.Visibility.Hidden;
                    RebootCheckBox.IsEnabled = false;
                    m_bRebootCheck = false;
                    // Three specific codes get the cache-acquire wording. Two others turn the page
                    // into a reboot question, with the reboot checkbox shown and m_bRebootCheck
                    // set. Any other non-zero code gets the generic failure text with its code.
                    // Zero, meaning only the state was not Applied, gets the failure text alone.
                    if (BootstrapperApp.Model.Result == -2147024894 || BootstrapperApp.Model.Result == -2147023294 || BootstrapperApp.Model.Result == -2147023293) // probably a failed exe cache operation - maybe retried install will help
                    {
                        string sErrorCode = LanguageManager.ResolveText("ErrorCode");
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateFailedInstall") + " " + LanguageManager.ResolveText("CacheAcquireFailure") + " " + sErrorCode + " " + BootstrapperApp.Model.Result.ToString("X8");
                    }
                    else if (BootstrapperApp.Model.Result == -2147024546 || BootstrapperApp.Model.Result == -2147023278)
                    {
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("RebootPendingQuestion");
                        RebootCheckBox.Visibility = System.Windows.Visibility.Visible;
                        RebootCheckBox.IsEnabled = true;
                        m_bRebootCheck = true;
                    }
                    else if (BootstrapperApp.Model.Result != 0)
                    {
                        string sErrorCode = LanguageManager.ResolveText("ErrorCode");
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateFailedInstall") + " " + sErrorCode + " " + BootstrapperApp.Model.Result.ToString("X8");
                    }
                    else
                    {
                        ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateFailedInstall");
                    }
                    FinishLabel.Content = LanguageManager.ResolveText("Quit");
                    FinishPanel.ToolTip = FinishLabel.Content;
                    FinishLabel.Visibility = System.Windows.Visibility.Visible;
                    FinishPanel.Visibility = System.Windows.Visibility.Visible;
                }

                // A canceled run overrides either outcome above. The text becomes the canceled
                // message; the start, reboot and newsletter controls are hidden; Quit is offered;
                // and the reboot check is cleared.
                if (m_bInstallCanceled)
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Install was canceled");
                    ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateCanceled");
                    StartAppCheckBox.Visibility = System.Windows.Visibility.Hidden;
                    RebootCheckBox.Visibility = System.Windows.Visibility.Hidden;
                    NewsletterURLBlock.Visibility = System.Windows.Visibility.Hidden;
                    ResultDescription.IsSelected = true;

                    FinishLabel.Content = LanguageManager.ResolveText("Quit");
                    FinishPanel.ToolTip = FinishLabel.Content;
                    FinishLabel.Visibility = System.Windows.Visibility.Visible;
                    FinishPanel.Visibility = System.Windows.Visibility.Visible;
                    m_bRebootCheck = false;
                }
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ResultTab finished");
                // Silent runs close immediately with whatever result is on the model; interactive
                // runs start the result animation and wait for the user.
                if (BootstrapperApp.IsSilentMode) // No need to wait for the user when in silent mode
                {
                    this.CloseScreenClick(null, null);
                    return;
                }
                this.BeginStoryboard((Storyboard)this.Resources["ResultEnter"]);
            }

            if (this.UninstallResultTab.IsSelected)                  // UninstallResult
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: UninstallResultTab");

                // The uninstall result page starts from the success text and the Quit label, then
                // changes them below only on failure.
                this.CloseScreen.Visibility = System.Windows.Visibility.Hidden;
                FinishPanel.Visibility = System.Windows.Visibility.Visible;
                FinishLabel.Content = LanguageManager.ResolveText("Quit");
                this.progressBar2.Visibility = System.Windows.Visibility.Hidden;
                this.CancelButton.Visibility = System.Windows.Visibility.Hidden;
                UninstallResultDescription.IsSelected = true;
                ActionStateAppliedInstall.Text = LanguageManager.ResolveText("ActionStateAppliedUninstall");
                ActionStateAppliedUninstall.Visibility = System.Windows.Visibility.Visible;

                // RestoreTempBackup is called before the outcome is examined, so it runs for
                // successful and failed uninstalls alike.
                RestoreTempBackup();

                // Only a state other than Applied is treated as a failure here; unlike the install
                // result page, the result code alone is not tested.
                if (IVM.InstallationState != InstallationState.Applied)
                {
                    BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall terminated with error: " + BootstrapperApp.Model.Result.ToString("X8"));
                    // The same two reboot codes used on the install result page turn the failure
                    // into a reboot question. Completion and restart-required are set so later
                    // code treats the run as finished and needing a reboot, and the reboot box
                    // starts ticked.
                    if (BootstrapperApp.Model.Result == -2147024546 || BootstrapperApp.Model.Result == -2147023278)
                    {
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Reboot is still pending question");
                        ActionStateAppliedUninstall.Visibility = System.Windows.Visibility.Hidden;
                        ActionStateFailedUninstall.Text = LanguageManager.ResolveText("ActionStateFailedUninstall") + " " + LanguageManager.ResolveText("RebootPendingQuestion");
                        ActionStateFailedUninstall.TextAlignment = TextAlignment.Center;
                        ActionStateFailedUninstall.Visibility = System.Windows.Visibility.Visible;
                        UninstallRebootCheckBox.Visibility = System.Windows.Visibility.Visible;
                        UninstallRebootCheckBox.IsEnabled = true;
                        m_bRebootCheck = true;
                        m_bInstallCompleted = true;                // Faking the completion due to extraordinary situation
                        IVM.IsRestartRequired = true;              // Faking the completion due to extraordinary situation
                        UninstallRebootCheckBox.IsChecked = true; // Set reboot default to yes
                        FinishLabel.Content = LanguageManager.ResolveText("ResultRebootText");
                        FinishPanel.ToolTip = FinishLabel.Content;
                        FinishLabel.Visibility = System.Windows.Visibility.Visible;
                        FinishPanel.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (BootstrapperApp.Model.Result == -2147023293) // KB2918614 error 1316
                    {
                        // This single code is logged and otherwise ignored, so the success text
                        // set above stays on screen.
                        BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Uninstall error ignored, probable cause was KB2918614 error 1316");
                        // ignore it
                    }
                    else
                    {
                        // Every other failure hides the success text and shows the failure text,
                        // which includes the cache-acquire wording, the error-code label and the
                        // hex result.
                        ActionStateAppliedUninstall.Visibility = System.Windows.Visibility.Hidden;
                        string sErrorCode = LanguageManager.ResolveText("ErrorCode");
                        ActionStateFailedUninstall.Text = LanguageManager.ResolveText("ActionStateFailedUninstall") + " " + LanguageManager.ResolveText("CacheAcquireFailure") + " " + sErrorCode + " " + BootstrapperApp.Model.Result.ToString("X8");
                        ActionStateFailedUninstall.Visibility = System.Windows.Visibility.Visible;
                    }
                }

                // The result animation starts in every uninstall outcome; unlike the install
                // result page, silent mode does not close here.
                this.BeginStoryboard((Storyboard)this.Resources["ResultEnter"]);
            }
            #endregion
        }
        #endregion
    }
}
