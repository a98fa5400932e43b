/*
 * Removes what a previous install left behind and, for the web installer, prepares and starts the
 * connect-center tools after setup. ExecuteRemovePreviousInstall runs as a BackgroundWorker DoWork
 * handler and makes its decisions from fields filled during detection (the m_Detected* values, the
 * mode flags and the install paths). It hands those values to SPM, then backs up and deletes
 * registry entries and folders, waits for the CodeMeterRuntime64.exe process and runs a new
 * detection through IVM. ExecuteRemovePreviousInstallCompleted then marks the step done and raises
 * a click on Next. CopyAndExecuteUpdateSearchConsole writes product name, version and culture into
 * the UpdateSearchConsole config before it starts EvvovikConnectCenter.exe and
 * UpdateSearchConsole.exe.
 */
using BootstrapperCore;
using BootstrapperApp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows.Threading;

// Wix
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        #region install steps

        #region Step: ExecuteRemovePreviousInstall
        /// <summary>
        /// Runs on the BackgroundWorker's worker thread, so nothing here touches WPF controls
        /// directly. The parameter name e is taken, which is why the catch blocks use e2 and ex.
        /// </summary>
        public void ExecuteRemovePreviousInstall(object sender, DoWorkEventArgs e)
        {
            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall");
            // Cleared at the start and set to true only in ExecuteRemovePreviousInstallCompleted,
            // so it reads false for as long as this work is running.
            m_bRemovePreviousInstallComplete = false;
            Model.Engine.Log(LogLevel.Verbose, "IV: InstallRoot: " + m_InstallRoot);
            Model.Engine.Log(LogLevel.Verbose, "IV: InstallRootCADCAM: " + m_InstallRootCADCAM);
            Model.Engine.Log(LogLevel.Verbose, "IV: InstallDir: " + m_InstallDir);

            // Returning here also skips the CodeMeter wait and the final IVM.Refresh further down,
            // so patch mode gets no new detection from this step.
            if (m_bPatchMode) //Patch mode doesn't do any deletions of files or folders
                return;

            // remove old OmniCam 4 service
            RemoveOmnicamHeater();

            //Remove SiConfig
            RemoveSiConfig();

            //Remove LicenseManager
            RemoveLicenseManager();

            //Remove EvvovikCert
            RemoveEvvovikCert();

            // Check for other Evvovik Apps in previous CADCAM folder as well
            if (!string.IsNullOrEmpty(m_DetectedInstallRoot) && !string.IsNullOrEmpty(m_DetectedApplicationPath))
            {
                // FindEvvovikAppsInFolder gets the previous install folder when an old version is
                // being replaced, and the new install folder otherwise.
                string sDirectory = m_InstallDir;
                if (m_bReplaceOldversion) // replace new installed version with previous install folder
                    sDirectory = m_DetectedApplicationPath;

                // Only updated when both detected values are set. Otherwise m_bNoOtherEvvovikApps
                // keeps its earlier value, and the data-folder deletion further down still reads
                // it.
                m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + @"CADCAM\", sDirectory);
                // The result is passed to SPM as well as kept in the field, so both hold the same
                // value for the removal code.
                SPM.NoOtherEvvovikApps = m_bNoOtherEvvovikApps;
                Model.Engine.Log(LogLevel.Verbose, "IV: NoOtherEvvovikApps: " + m_bNoOtherEvvovikApps.ToString());
            }
            else
            {
                Model.Engine.Log(LogLevel.Verbose, "IV: Could not check NoOtherEvvovikApps with DetectedInstallRoot=" + m_DetectedInstallRoot + " DetectedApplicationPath=" + m_DetectedApplicationPath);
            }

            // Only non-empty values are copied into SPM, so an empty local path leaves whatever
            // SPM already held.
            if (!string.IsNullOrEmpty(m_InstallRoot))
            {
                SPM.InstallRoot = m_InstallRoot;
            }
            if (!string.IsNullOrEmpty(m_InstallRootCADCAM))
            {
                SPM.InstallRootCADCAM = m_InstallRootCADCAM;
            }
            if (!string.IsNullOrEmpty(m_InstallDir))
            {
                SPM.InstallDir = m_InstallDir;
            }

            // The same assignment is repeated inside the previous-install branch below, so either
            // path leaves SPM with the current BAUninstallCode.
            SPM.IgnoreUninstallCode = BAUninstallCode;

            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteConnectPortalRegkey AppBaseName=" + AppBaseName);
            SPM.DeleteConnectPortalRegkey(AppBaseName);

            /* Removing dependencies applying Provides Keys */
            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteDependencies Providerkey=" + BundleUniqueID);
            // Dependencies are removed twice, first under the bundle id and then under the product
            // code.
            SPM.DeleteDependencies(BundleUniqueID);
            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteDependencies  ProductCode=" + ProductCode);
            SPM.DeleteDependencies(ProductCode);

            // Remove Products
            Model.Engine.Log(LogLevel.Verbose, "IV: Before removing detected products");
            Model.Engine.Log(LogLevel.Verbose, "IV: NoPreviousInstall=" + m_bNoPreviousInstall.ToString());
            Model.Engine.Log(LogLevel.Verbose, "IV: TakeOverConfigFiles=" + m_bTakeOverConfigFiles.ToString());
            Model.Engine.Log(LogLevel.Verbose, "IV: ReplaceOldversion=" + m_bReplaceOldversion.ToString());
            Model.Engine.Log(LogLevel.Verbose, "IV: DetectedVersionPolicy=" + m_DetectedVersionPolicy);


            //Copy config files to temp folder, before they will be deleted
            if (!m_bNoPreviousInstall && m_bTakeOverConfigFiles)
            {
                // Config files are only saved when the old application folder exists and has
                // content. They must be copied before DeleteDirectory removes
                // m_DetectedApplicationPath further down. m_TempConfigFilesFolder is a field, so
                // the path stays available after this method returns.
                if (SCUtils.MyDirExists(m_DetectedApplicationPath) && !IsDirectoryEmpty(m_DetectedApplicationPath))
                {
                    //create unique config files temp folder in same drive as prev. install application files
                    m_TempConfigFilesFolder = TrailingBackslash(FindSameDriveTempPath(m_DetectedApplicationPath)) + AppBaseName + "_ConfigfilesTemp";
                    try
                    {
                        // A failure to create the folder is only logged; the three copies below
                        // are still attempted.
                        System.IO.Directory.CreateDirectory(m_TempConfigFilesFolder);

                    }
                    catch (System.Exception e2)
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + e2.Message);
                    }

                    // Only .cfg, .sets and .path files are saved; every other file in the old
                    // application folder is lost when that folder is deleted.
                    CopyFilesWithFilemask(m_DetectedApplicationPath, m_TempConfigFilesFolder, "*.cfg");
                    CopyFilesWithFilemask(m_DetectedApplicationPath, m_TempConfigFilesFolder, "*.sets");
                    CopyFilesWithFilemask(m_DetectedApplicationPath, m_TempConfigFilesFolder, "*.path");
                    Model.Engine.Log(LogLevel.Verbose, "IV: Copied previous config files");
                }
                else
                    Model.Engine.Log(LogLevel.Verbose, "IV: No config files to copy exist");
            }
            // Any exception from the backup or the uninstall block lands in the catch below and is
            // only logged. Deletions already made stay made, and the method still goes on to the
            // CodeMeter wait and the re-detect.
            try
            {
                Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before RenameCADCAMSubdirsTemp");

                string sCADCADMDir = String.Empty;
                string sInstallRootCADCAMDir = TrailingBackslash(m_InstallRoot) + @"CADCAM\";

                // The backup target is the old install root's CADCAM folder only when a product
                // was detected, its root is known and an old version is being replaced. Otherwise
                // it is the new root's CADCAM folder. Example: m_DetectedInstallRoot "D:\Old"
                // gives "D:\Old\CADCAM\".
                if (!String.IsNullOrEmpty(m_DetectedProductCode) && !String.IsNullOrEmpty(m_DetectedInstallRoot) && m_bReplaceOldversion)
                    sCADCADMDir = TrailingBackslash(m_DetectedInstallRoot) + @"CADCAM\";
                else
                    sCADCADMDir = sInstallRootCADCAMDir;
                
                if (SCUtils.MyDirExists(sCADCADMDir))
                {
                    // The backup runs before any uninstall deletion below, and m_BackupCADCAMDir
                    // records which folder was backed up. sCADCADMDir itself is reassigned later.
                    m_BackupCADCAMDir = sCADCADMDir;
                    BackupCADCAMSubdirsTemp(sCADCADMDir);
                }
                else
                    Model.Engine.Log(LogLevel.Verbose, "IV: No backup needed for CADCAM folder: " + sCADCADMDir);


                // Everything below depends on a detected previous install. With
                // m_bNoPreviousInstall set, only the backup above has run.
                if (!m_bNoPreviousInstall)
                {
                    SPM.IgnoreUninstallCode = BAUninstallCode;  

                    #region Uninstall previous
                    //We need to distinguish different cases:
                    // 1. Uninstall previous if exactly same product
                    // 2. remove previous and new data folders if Previous Products has been selected by user
                    // 3. Do not remove Product registry from previous other products installed (but perhaps remove its application folder?)
                    // Identify different detected Products in same InstallRoot

                    if (!String.IsNullOrEmpty(m_DetectedProductCode))
                    {
                        // Product codes are compared in upper case, so "{abc}" and "{ABC}" count
                        // as the same product and its registry definition is removed.
                        if (!String.IsNullOrEmpty(m_DetectedProductCode) && ProductCode.ToUpper() == m_DetectedProductCode.ToUpper())
                        {
                            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteProductRegistry: " + ProductCode);
                            SPM.DeleteProductRegistryByProductDefinition(ProductCode, BundleUniqueID, "App");
                        }

                        Model.Engine.Log(LogLevel.Verbose, "IV: Remove previous products with ReplaceOldversion=" + m_bReplaceOldversion.ToString());

                        if (m_bReplaceOldversion)       // Remove previous products
                        {
                            string prodpath;

                            // Any policy value other than exactly "Uninstall", including an empty
                            // one, takes this branch. It removes the current product code as well
                            // as the detected one, while the Uninstall branch removes only the
                            // detected one.
                            if (m_DetectedVersionPolicy != "Uninstall")
                            {
                                /// RemoveSameversion
                                Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall remove current ProductCode: " + ProductCode);
                                SPM.DeleteProductRegistryByProductDefinition(ProductCode, BundleUniqueID, "App");
                                
                                Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall remove detected Product: " + m_DetectedProductCode);
                                SPM.DeleteProductRegistryByProductDefinition(m_DetectedProductCode, BundleUniqueID, "App");

                                //delete current installed application path - first for Case where currently no replacement underway - here detected Evvovik app is removed!
                                // we assume no newer version exists at this point since ReplaceOldversion option implies same version installation
                                Model.Engine.Log(LogLevel.Verbose, "IV: ReplaceOldversion deleting DetectedApplicationPath: " + m_DetectedApplicationPath);
                                // The old application folder is deleted here, which is why its
                                // config files had to be copied to the temp folder beforehand.
                                DeleteDirectory(m_DetectedApplicationPath, true);

                                //with ReplaceOldversion option we need to delete registry entries of other installed (perhaps earlier) versions, if they are in same install path (appfiles location)
                                foreach (String codeEntry in m_DetectedPreviousProductsList)
                                {
                                    // A listed product is removed only when its code differs from
                                    // ProductCode and its application path equals the new install
                                    // dir or the detected application path. Paths are compared
                                    // after TrailingBackslash and ToUpper, so "C:\App" and
                                    // "c:\app\" both become "C:\APP\" and match.
                                    prodpath = SPM.GetProductDefinitionApplicationPath(codeEntry);

                                    ///delete additional installed applications if they are located in the current install path
                                    if (codeEntry != ProductCode && ((!String.IsNullOrEmpty(prodpath) && !String.IsNullOrEmpty(m_InstallDir) && TrailingBackslash(m_InstallDir).ToUpper() == TrailingBackslash(prodpath).ToUpper())
                                        || (!String.IsNullOrEmpty(prodpath) && !String.IsNullOrEmpty(m_DetectedApplicationPath) && TrailingBackslash(m_DetectedApplicationPath).ToUpper() == TrailingBackslash(prodpath).ToUpper())))
                                    {
                                        Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall remove previous ProductCode: " + codeEntry + " in current ApplicationPath: " + prodpath);
                                        // For these extra products an empty string is passed
                                        // instead of BundleUniqueID.
                                        SPM.DeleteProductRegistryByProductDefinition(codeEntry, String.Empty, "App");
                                    }
                                    else
                                    {
                                        Model.Engine.Log(LogLevel.Verbose, "IV: Skipping DeleteProductRegistry: " + codeEntry + " ApplicationPath: " + prodpath);
                                        // The first entry that does not match ends the loop, so
                                        // entries after it in m_DetectedPreviousProductsList are
                                        // not checked at all. An entry equal to ProductCode also
                                        // stops it.
                                        break;
                                    }
                                }
                            }
                            else //Uninstall DetectedVersionPolicy
                            {
                                Model.Engine.Log(LogLevel.Verbose, "IV: Remove previous products according to DetectedVersionPolicy=" + m_DetectedVersionPolicy);
                                // In the Uninstall policy the current ProductCode registry
                                // definition is not removed here; only the one matching case
                                // further up can remove it.
                                SPM.DeleteProductRegistryByProductDefinition(m_DetectedProductCode, BundleUniqueID, "App");

                                //delete current installed application path - first for Case where currently no replacement underway - here detected Evvovik app is removed!
                                // we assume no newer version exists at this point since ReplaceOldversion option implies same version installation
                                Model.Engine.Log(LogLevel.Verbose, "IV: ReplaceOldversion deleting DetectedApplicationPath: " + m_DetectedApplicationPath);
                                // As in the other branch, the old application folder goes before
                                // its sibling products are checked.
                                DeleteDirectory(m_DetectedApplicationPath, true);

                                //with ReplaceOldversion option we need to delete registry entries of other installed (perhaps earlier) versions, if they are in same install path (appfiles location)
                                foreach (String codeEntry in m_DetectedPreviousProductsList)
                                {
                                    ///delete ProductCode if currently running product installation is placed inside the previously found installed products install path!!
                                    Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteProductRegistry: " + codeEntry);
                                    // Same match rule as the other branch, with the same stop at
                                    // the first entry that does not match.
                                    prodpath = SPM.GetProductDefinitionApplicationPath(codeEntry);

                                    ///delete additional installed applications if they are located in the current install path
                                    if (codeEntry != ProductCode && ((!String.IsNullOrEmpty(prodpath) && !String.IsNullOrEmpty(m_InstallDir) && TrailingBackslash(m_InstallDir).ToUpper() == TrailingBackslash(prodpath).ToUpper())
                                        || (!String.IsNullOrEmpty(prodpath) && !String.IsNullOrEmpty(m_DetectedApplicationPath) && TrailingBackslash(m_DetectedApplicationPath).ToUpper() == TrailingBackslash(prodpath).ToUpper())))
                                    {
                                        SPM.DeleteProductRegistryByProductDefinition(codeEntry, String.Empty, "App");
                                    }
                                    else
                                    {
                                        Model.Engine.Log(LogLevel.Verbose, "IV: Skipping DeleteProductRegistry: " + codeEntry + " in ApplicationPath: " + prodpath);
                                        break;
                                    }
                                }
                            } //Uninstall DetectedVersionPolicy

                            /// delete data folders of all SA-Evvovik apps anyway as they will be complete removed anyway
                            Model.Engine.Log(LogLevel.Verbose, "IV: ReplaceOldversion deleting detected data folders");

                            // Entered when no other Evvovik apps were found, or when the detected
                            // install root still exists.
                            if (m_bNoOtherEvvovikApps || (!String.IsNullOrEmpty(m_DetectedInstallRoot) && SCUtils.MyDirExists(m_DetectedInstallRoot)))
                            {
                                // The CADCAM path is rebuilt from the detected root, whichever
                                // folder the backup step chose. Example: "D:\Old" gives
                                // "D:\Old\CADCAM\".
                                sCADCADMDir = TrailingBackslash(m_DetectedInstallRoot) + @"CADCAM\";
                                if (SCUtils.MyDirExists(sCADCADMDir))
                                {
                                    //DetectedDataDir
                                    if (m_DetectedDataDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedDataDir, true);

                                    //DetectedCommonDataDir
                                    if (m_DetectedCommonDataDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedCommonDataDir, true);

                                    //DetectedTLibDir
                                    if (m_DetectedTLibDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedTLibDir, true);

                                    //DetectedStackdataDir      //Stack-dataUpdate
                                    if (m_DetectedStackdataDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedStackdataDir, true);

                                    //DetectedTLibBioDir
                                    if (m_DetectedTLibBioDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedTLibBioDir, true);

                                    //DetectedCAMdataDir
                                    if (m_DetectedCAMdataDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedCAMdataDir, true);

                                    //DetectedLogsDir
                                    if (m_DetectedLogsDir.ToUpper().StartsWith(sCADCADMDir.ToUpper()))
                                        DeleteDirectory(m_DetectedLogsDir, true);

                                    // Each detected data folder is deleted only if its path starts
                                    // with this CADCAM path, compared in upper case.
                                    // "D:\Old\CADCAM\Logs" under "D:\OLD\CADCAM\" is removed,
                                    // while a folder such as "E:\Logs" is kept.
                                    DeleteEmptySubDirectories(sCADCADMDir);
                                } //sCADCADMDir exists
                                // The empty-folder pass runs on the CADCAM folder first, then on
                                // the detected install root. The root pass also runs when the
                                // CADCAM folder did not exist.
                                DeleteEmptySubDirectories(m_DetectedInstallRoot);
                            }
                        }

                    }

                    #endregion Uninstall previous
                }
            }
            catch (Exception ex)
            {
                Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteRemovePreviousInstall: " + ex.Message);
            }
            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before CodeMeter recheck");

            //wait for uninstaller ending here
            int g = 0;
            // Polls once a second while g runs 0, 1000 … 90000, so it waits at most 91 iterations,
            // about 91 seconds, and then carries on even if the process is still open.
            while (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && g < 90001)
            {
                Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter install process is still running");
                System.Threading.Thread.Sleep(1000);
                g = g + 1000;
            }

            // This check only writes to the log; nothing depends on its result.
            if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter.exe process not running");
            else
                Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter.exe process is running now");

            // The CodeMeter check runs only for a plain install. Uninstall and update modes skip
            // it, and patch mode has already returned above.
            if (!m_bUninstallmode && !m_bPatchMode && !m_bUpdateMode)
            {
                //make sure expected version is detected present
                String codeMeterVersion = "5.20";

                // The required version is passed as the string "5.20"; IsCodeMeterInstalled
                // decides how it is compared.
                if (!IsCodeMeterInstalled(codeMeterVersion))
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter is not installed yet in required version: " + codeMeterVersion);
                    // If the runtime installer is already running, no second start is made and the
                    // code goes straight to the recheck below.
                    if (!SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
                    {
                        BackgroundStart("CodeMeterRuntime64");
                        g = 0;
                        // Waits while m_bExecutingCodeMeterRuntime stays true, one second at a
                        // time, for at most about 91 seconds. This method does not clear the flag
                        // itself.
                        while (m_bExecutingCodeMeterRuntime && g < 90001)
                        {
                            System.Threading.Thread.Sleep(1000);
                            g = g + 1000;
                        }
                    }

                    // The result is only logged; a missing CodeMeter does not stop the install
                    // step.
                    if (IsCodeMeterInstalled(codeMeterVersion))
                        Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter is installed now");
                    else
                        Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter still not installed");
                }
            }

            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before Refresh Detect");
            // DetectCompleted is reset before Refresh, so the wait below cannot end early on a
            // true value left over from an earlier detection.
            IVM.DetectCompleted = false;
            IVM.Refresh();

            // Sleeps in 200 ms steps while g is 0 … 4000, so at most 21 sleeps, about 4.2 seconds.
            // The method ends after that whether or not detection finished, and the next log line
            // is written in both cases.
            g = 0;
            //Wait for maximum 4 seconds
            while (!IVM.DetectCompleted && g < 4001)
            {
                System.Threading.Thread.Sleep(200);
                g = g + 200;
            }
            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall Detect completed");
        }
        #endregion Step: ExecuteRemovePreviousInstall

        #region Step: ExecuteRemovePreviousInstallCompleted
        /// <summary>
        /// RunWorkerCompleted handler for the work above. It runs even when DoWork threw, and in
        /// that case e.Error holds the exception.
        /// </summary>
        private void ExecuteRemovePreviousInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstallCompleted");
            
            // An error is only logged. The step is still marked complete and Next is still
            // clicked, so a failed removal does not stop the flow.
            if (e.Error != null)
            {
                Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstallCompleted was called with error: " + e.Error.Message);
            }
            
           // simulate next_Click
            m_bRemovePreviousInstallComplete = true;
            // Dispatcher.Invoke waits until the click has been handled. The flag set just before
            // is already true when the Next handlers run, and they are the same handlers a user
            // click would run.
            this.Dispatcher.Invoke(new Action(delegate
            {
                Next.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }));
        }
        #endregion Step: ExecuteRemovePreviousInstallCompleted

        #region Step: ExecuteFinalCleanUp
        /// <summary>
        /// Works only when m_bWebInstaller is set; otherwise it returns without doing anything.
        /// Each missing prerequisite below (the connect-center folder, EvvovikConnectCenter.exe, a
        /// product name, the config file, a running EvvovikConnectCenter.exe) ends the method early
        /// after a log line.
        /// </summary>
        private void CopyAndExecuteUpdateSearchConsole()
        {
            if (m_bWebInstaller)
            {
                #region Step: ExecuteFinalCleanUp EvvovikConnectCenter WebInstaller
                Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteFinalCleanUp EvvovikConnectCenter WebInstaller");

                // The window call goes through the dispatcher, so it runs on the UI thread
                // whichever thread calls this method.
                this.Dispatcher.Invoke((Action)(() => { BringBAWindowToFront(); }));

                // The shipped folder is looked up under the process's current directory, so it
                // depends on the working directory rather than on the install path.
                String sConnectionCenterPath2 = TrailingBackslash(System.IO.Directory.GetCurrentDirectory()) + "EvvovikConnectCenterFiles" + @"\";
                String sConnectionCenterPath = TrailingBackslash(ProgramFiles64) + @"Evvovik Dental Systems\CADCAM\Evvovik Connect Center" + @"\";
                String sUpdateSearchConsolePath = sConnectionCenterPath + "UpdateSearchConsole" + @"\";
                String sconnectcenterexePath = sConnectionCenterPath + "EvvovikConnectCenter.exe";
                String sconnectcenterConfigPath = sUpdateSearchConsolePath + "UpdateSearchConsole.exe.config"; ;
                String sUpdateSearchConsoleexePath = sUpdateSearchConsolePath + "UpdateSearchConsole.exe";

                // Without the installed connect-center folder there is nothing to configure or
                // start.
                if (!SCUtils.MyDirExists(sConnectionCenterPath))
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: No EvvovikConnnectCenter folder found");
                    return;
                }

                // When no EvvovikConnectCenterFiles folder is shipped, the files already installed
                // are used unchanged. A shipped folder with no EvvovikConnectCenter.exe installed
                // ends the step.
                if (SCUtils.MyDirExists(sConnectionCenterPath2))
                {
                    // Shipped files are only copied over an existing install that has
                    // EvvovikConnectCenter.exe. A shipped folder without it ends the step before
                    // any config is written.
                    if (SCUtils.MyFileExists(sconnectcenterexePath))
                    {
                        ///Replace files and folders...
                        if (SCUtils.MyFileExists(sConnectionCenterPath2 + "UpdateSearchConsole.exe.config") && SCUtils.MyFileExists(sconnectcenterConfigPath))
                        {
                            // The installed config is deleted only when a shipped one exists to
                            // take its place, so the recursive copy below brings in a new one
                            // rather than keeping the old file.
                            try
                            {
                                Model.Engine.Log(LogLevel.Verbose, "IV: Deleting file: " + sconnectcenterConfigPath);
                                System.IO.File.Delete(sconnectcenterConfigPath);
                            }
                            catch (System.Exception e2)
                            {
                                Model.Engine.Log(LogLevel.Verbose, "IV: FileDelete Exception: " + e2.Message);
                            }
                        }

                        //create folder structure if not exists yet...
                        if (!SCUtils.MyDirExists(sUpdateSearchConsolePath))
                        {
                            // A failure here is only logged; the copy below still runs and reports
                            // its own result.
                            try
                            {
                                Model.Engine.Log(LogLevel.Verbose, "IV: Creating directory: " + sUpdateSearchConsolePath);
                                System.IO.Directory.CreateDirectory(sUpdateSearchConsolePath);
                            }
                            catch (System.Exception e3)
                            {
                                Model.Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + e3.Message);
                            }
                        }

                        Model.Engine.Log(LogLevel.Verbose, "IV: Copying files from EvvovikConnectCenterFiles to ConnnectCenter subfolder: " + sUpdateSearchConsolePath);
                        // Copies everything in the shipped folder into the UpdateSearchConsole
                        // subfolder, not into the connect-center folder itself.
                        CopyFolderRecursively(sConnectionCenterPath2, sUpdateSearchConsolePath, "*.*", false, true);
                    }
                    else
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: No EvvovikConnectCenter.exe found in EvvovikConnnectCenter");
                        return;
                    }
                }
                else
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: No EvvovikConnectCenterFiles folder found");
                }


                // WebInstallProduct, when set, is used as is; otherwise a name is matched from
                // DisplayName.
                string sProdToSearchFor = string.Empty;
                if (!String.IsNullOrEmpty(WebInstallProduct))
                {
                    sProdToSearchFor = WebInstallProduct;
                }
                else
                {
                    // Two forms of DisplayName are built: spaces removed, for AppProductNames, and
                    // underscores turned into spaces, for ProductNames. Example: "Foo Bar_2" gives
                    // "FooBar_2" and "Foo Bar 2".
                    string sProdStrippedDispName = DisplayName.Replace(" ", String.Empty);
                    string sProdStrippedDispName2 = DisplayName.Replace("_", " ");

                    // Matching is a case-insensitive substring test, and the first list entry that
                    // matches wins, so list order decides between overlapping names.
                    foreach (string item in EvvovikProductManager.AppProductNames)  //get same sproduct-name as in App register 
                    {
                        if (sProdStrippedDispName.ToUpper().Contains(item.ToUpper()))
                        {
                            sProdToSearchFor = item;
                            break;
                        }
                    }
                    // ProductNames is tried only when no AppProductNames entry matched.
                    if(string.IsNullOrEmpty(sProdToSearchFor))
                    {
                        foreach (string item in EvvovikProductManager.ProductNames)  //get same sproduct-name as in App register 
                        {
                            if (sProdStrippedDispName2.ToUpper().Contains(item.ToUpper()))
                            {
                                // A match from ProductNames is stored with its spaces removed, the
                                // same form as the AppProductNames entries.
                                sProdToSearchFor = item.Replace(" ", String.Empty);
                                break;
                            }
                        }
                    }
                    // With no product name the config cannot be filled in, so neither
                    // connect-center program is started.
                    if (String.IsNullOrEmpty(sProdToSearchFor))
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: No product identified as WebInstall target");
                        return;
                    }

                    Model.Engine.Log(LogLevel.Verbose, "IV: WebInstall target product: " + sProdToSearchFor);
                }

                string sProductVersion = String.Empty;
                // WebInstallProductVersion, when set, wins; otherwise the latest installed version
                // of the matched product is looked up.
                if (!String.IsNullOrEmpty(WebInstallProductVersion))
                {
                    sProductVersion = WebInstallProductVersion;
                }
                else
                {
                    // The version is read only when at least one installed product with that name
                    // is found under "App".
                    int iDetectedProducts = SPM.FindInstalledProducts(sProdToSearchFor, "App");
                    Model.Engine.Log(LogLevel.Verbose, "IV: FindInstalledProducts for: " + sProdToSearchFor + " detected products: " + iDetectedProducts);

                    if (iDetectedProducts > 0)
                        sProductVersion = SPM.GetLatestInstalledProductVersion(sProdToSearchFor);

                    Model.Engine.Log(LogLevel.Verbose, "IV: Detected WebInstall product: " + sProdToSearchFor + " + in version: " + sProductVersion);

                    if (String.IsNullOrEmpty(sProductVersion))
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: Setting WebInstall detected product version to default value: " + sProductVersion);
                        sProductVersion = "0.0.0.0";
                    }
                }

                // Checked again after the copy, because the installed config may have been deleted
                // above and not replaced.
                if (!SCUtils.MyFileExists(sconnectcenterConfigPath))
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: UpdateSearchConsole.exe.config file not found");
                    return;
                }

                // Each of the three appSettings entries is written on its own; a failed write is
                // logged and the next one is still attempted.
                if (!WriteValueToXMLFile(sconnectcenterConfigPath, "configuration/appSettings/add", "ProductName", sProdToSearchFor))
                    Model.Engine.Log(LogLevel.Verbose, "IV: Failed writing ProductName value to XMLFile");

                if (!WriteValueToXMLFile(sconnectcenterConfigPath, "configuration/appSettings/add", "ProductVersion", sProductVersion))
                    Model.Engine.Log(LogLevel.Verbose, "IV: Failed writing ProductVersion value to XMLFile");

                if (!WriteValueToXMLFile(sconnectcenterConfigPath, "configuration/appSettings/add", "CultureName", m_InstallerLanguageCode))
                    Model.Engine.Log(LogLevel.Verbose, "IV: Failed writing InstallerLanguageCode value to XMLFile");

                // An already running EvvovikConnectCenter.exe is left as it is and is not
                // restarted.
                if (!SCUtils.IsProcessOpen("EvvovikConnectCenter.exe"))
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: EvvovikConnectCenter.exe not running yet, starting now");
                    // Started minimized, with the connect-center folder as its working directory.
                    System.Diagnostics.Process.Start(new ProcessStartInfo(sconnectcenterexePath)
                    {
                        WorkingDirectory = sConnectionCenterPath,
                        WindowStyle = ProcessWindowStyle.Minimized
                    });

                    /// wait for SCC initializing...
                    int h = 0;
                    // Polls once a second while h is 0 … 20000, so at most 21 seconds, which is
                    // the figure in the log message below.
                    while (!SCUtils.IsProcessOpen("EvvovikConnectCenter.exe") && h < 20001)
                    {
                        System.Threading.Thread.Sleep(1000);
                        h = h + 1000;
                    }

                    // Once the start wait is over, the installer window is brought back to the
                    // front.
                    this.Dispatcher.Invoke((Action)(() => { BringBAWindowToFront(); }));

                    if (!SCUtils.IsProcessOpen("EvvovikConnectCenter.exe"))
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: EvvovikConnectCenter.exe still not running after 21 secs");
                        return;
                    }
                }
                else
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: EvvovikConnectCenter.exe is running already");
                }

                // UpdateSearchConsole.exe can be missing even after the copy above; then only a
                // log line is written.
                if (SCUtils.MyFileExists(sUpdateSearchConsoleexePath))
                {
                    // When IVM reports a pending restart, UpdateSearchConsole is not started, but
                    // the config values written above stay in place.
                    if(IVM.IsRestartRequired)
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: Not executing UpdateSearchConsole because of reboot pending");
                    }
                    else
                    {
                        Model.Engine.Log(LogLevel.Verbose, "IV: Executing UpdateSearchConsole");
                        // Started hidden with no window. The process is not awaited; the fixed
                        // 3-second sleep below is the only delay before the method returns.
                        System.Diagnostics.Process.Start(new ProcessStartInfo(sUpdateSearchConsoleexePath)
                        {
                            WorkingDirectory = sConnectionCenterPath,
                            CreateNoWindow = true,
                            WindowStyle = ProcessWindowStyle.Hidden
                        });

                        ///wait till UpdateSearchConsole.exe is completed (timespans determined experimentally)
                        System.Threading.Thread.Sleep(3000);
                    }
                }
                else
                {
                    Model.Engine.Log(LogLevel.Verbose, "IV: No UpdateSearchConsole.exe file found");
                }

                Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteFinalCleanUp EvvovikConnectCenter WebInstaller done");
                #endregion Step: ExecuteFinalCleanUp EvvovikConnectCenter WebInstaller
            }
        }


        #endregion Step: ExecuteFinalCleanUp
        #endregion install steps
    }
}
