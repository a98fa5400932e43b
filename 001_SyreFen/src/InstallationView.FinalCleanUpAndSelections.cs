/*
 * Runs the installer window's final phase and its folder and language choices. ExecuteFinalCleanUp
 * has the shape of a BackgroundWorker DoWork handler. On install it restores backups, carries over
 * earlier config files, copies extra files and writes language and region settings. On uninstall
 * it removes registry and uninstall entries and deletes the data folders the user ticked.
 * ExecuteFinalCleanUpCompleted then marks cleanup done and clicks Next to move the wizard on. The
 * browse handlers update the folder fields, and FillApplanguageCodeList must run before
 * LoadSelectionBoxes, which reads the list it builds.
 */
namespace SyreFen
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Splits into an install branch and an uninstall branch on m_bUninstallmode. The install
        /// branch does its main work only when the engine reports the bundle as Applied with result
        /// 0. m_bFinalCleanupComplete is cleared here and set again only by the completion handler,
        /// so other code can tell whether this work has finished.
        /// </summary>
        public void ExecuteFinalCleanUp(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteFinalCleanUp");
            m_bFinalCleanupComplete = false;
            if (!m_bUninstallmode)
            {
                // Backups are restored and the update search console is run first, before the
                // success check. These two steps therefore happen even when the install failed or
                // was cancelled.
                RestoreTempBackup();
                CopyAndExecuteUpdateSearchConsole();
                // Success needs both conditions. For example, state Applied with a nonzero Result
                // still counts as not installed, so none of the steps below run.
                bool installed = ((IVM.InstallationState == InstallationState.Applied) && (BootstrapperApp.Model.Result == 0));
                if (installed && !m_bPatchMode)
                {
                    // Patch runs skip this block, so uninstall entries, package caches and config
                    // takeover are handled only on full installs.
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteBAUninstallEntries ProviderKey=" + this.BundleUniqueID + " BAUninstallCode=" + this.BAUninstallCode);
                    // Tells the service object which uninstall code to leave alone before entries
                    // are deleted, so the bundle's own entry is not removed by the deletes below.
                    SPM.IgnoreUninstallCode = this.BAUninstallCode;
                    SPM.DeleteBAUninstallEntries(this.BundleUniqueID, this.BAUninstallCode, this.BundleUpgradeCode);
                    // For each related bundle ID, its uninstall entries are always removed. Its
                    // package cache is removed only when the ID differs from this bundle's
                    // uninstall code, compared case-insensitively, so this bundle's own cache is
                    // kept.
                    foreach (string relatedID in IVM.RelatedBAUninstallIDs)
                    {
                        SPM.DeleteBAUninstallEntries(relatedID, this.BAUninstallCode, this.BundleUpgradeCode);
                        if (BAUninstallCode.ToUpper() != relatedID.ToUpper())
                        {
                            SPM.DeletePackageCache(relatedID);
                        }
                    }
                    // Config files are carried over only when a previous install was found, the
                    // user did not cancel, and takeover was chosen. The temp config folder must
                    // also exist and hold something.
                    if (!m_bNoPreviousInstall && !m_bInstallCanceled && m_bTakeOverConfigFiles)
                    {
                        if ((!string.IsNullOrEmpty(m_TempConfigFilesFolder)) && SCUtils.MyDirExists(m_TempConfigFilesFolder) && (!IsDirectoryEmpty(m_TempConfigFilesFolder)))
                        {
                            // new Version throws on a null or badly formed string, so this relies
                            // on m_DetectedBaseFullVersion being a dotted version whenever a temp
                            // config folder exists.
                            Version basefullver = new Version(m_DetectedBaseFullVersion);
                            Version v440 = new Version("4.4.0");

                            string targetconfigpath = TrailingBackslash(m_InstallDir);
                            // Example: detected version 4.3.2 compares below 4.4.0, so for the
                            // matching product name the files go to the RescuedCfg subfolder of
                            // the install dir. A detected 4.4.0 or later keeps the install dir
                            // itself as the target.
                            if ((m_DetectedAppProductName == "CEREC") && (basefullver.CompareTo(v440) < 0))
                            {
                                // migration from 4.3.x to 4.4.x
                                targetconfigpath = TrailingBackslash(m_InstallDir) + "RescuedCfg\\";
                            }

                            if (!SCUtils.MyDirExists(targetconfigpath))
                            {
                                // If creating the folder fails, the error is only logged and the
                                // copies below are still attempted.
                                try
                                {
                                    Directory.CreateDirectory(targetconfigpath);
                                }
                                catch (Exception exp)
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + exp.Message);
                                }
                            }

                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Copying previous config files");
                            // Only the three file masks .cfg, .sets and .path are restored. After
                            // that the temp folder and everything else in it are deleted.
                            CopyFilesWithFilemask(m_TempConfigFilesFolder, targetconfigpath, "*.cfg");
                            CopyFilesWithFilemask(m_TempConfigFilesFolder, targetconfigpath, "*.sets");
                            CopyFilesWithFilemask(m_TempConfigFilesFolder, targetconfigpath, "*.path");

                            DeleteDirectory(m_TempConfigFilesFolder, true);
                        }
                        else
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No previous config files found");
                        }
                    }
                }

                // Runs only on a successful and not cancelled install, in patch mode as well. It
                // ends with a return, so nothing after this block runs on the install path.
                if (installed && !m_bInstallCanceled)
                {
                    // the actual install tasks finished without errors or user interaction:
                    MoveDemoData();
                    RemoveObsoleteDataFolder();

                    // Extras is looked up under the process's current working directory, not under
                    // the install dir. The result depends on the directory the bootstrapper was
                    // started from.
                    string extrasdir = TrailingBackslash(System.IO.Directory.GetCurrentDirectory()) + @"Extras\";
                    if (SCUtils.MyDirExists(m_InstallDir) && SCUtils.MyDirExists(extrasdir))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Copying files from Extras to installdir: " + m_InstallDir);
                        CopyFolderRecursively(extrasdir, m_InstallDir, "*.*", true, true);
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No Extras folder found");
                    }

                    // A fixed external calibration folder, when present, is copied without
                    // subfolders into a 2Dto3D subfolder of m_InstallRootCADCAM. A failure to
                    // create the target is only logged.
                    string ApolloDIsourcedir = @"C:\Program Files\Evvovik\ApolloDI\2Dto3D\";
                    if (SCUtils.MyDirExists(ApolloDIsourcedir))
                    {
                        string ApolloDItargetdir = TrailingBackslash(m_InstallRootCADCAM) + @"2Dto3D\";
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Copying ApolloDI calibration files to: " + ApolloDItargetdir);
                        try
                        {
                            Directory.CreateDirectory(TrailingBackslash(ApolloDItargetdir));
                        }
                        catch (Exception exp)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + exp.Message);
                        }

                        CopyFilesWithFilemask(ApolloDIsourcedir, ApolloDItargetdir, "*.*");
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No ApolloDI calibration files found");
                    }

                    // When the user chose not to take over config files, config files already in
                    // the install dir are removed here, after the Extras copy.
                    if (!m_bTakeOverConfigFiles)
                    {
                        DeleteConfigFiles(m_InstallDir);
                    }

                    // The appinit file is written only for full, non-web installs of products
                    // whose name does not contain ORTHO, compared case-insensitively. Empty
                    // language or region codes get fixed defaults first.
                    if (!AppProductName.ToUpper().Contains("ORTHO") && !m_bPatchMode && !m_bUpdateMode && !m_bWebInstaller)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Before WriteAppinitTextFile");
                        if (string.IsNullOrEmpty(m_AppLanguageCode))
                        {
                            m_AppLanguageCode = "en-US";
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Setting ApplanguageCode to default: " + m_AppLanguageCode);
                        }
                        if (string.IsNullOrEmpty(m_AppRegionCode))
                        {
                            m_AppRegionCode = "840";
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Setting AppRegionCode to default: " + m_AppRegionCode);
                        }


                        WriteAppinitTextFile();
                    }

                    // The old application folder is deleted only when it exists and differs from
                    // the new install dir. Both paths go through TrailingBackslash and ToUpper
                    // first, so "C:\App" and "c:\app\" count as the same folder and are kept.
                    if (!m_bNoPreviousInstall && m_bReplaceOldversion && !string.IsNullOrEmpty(m_DetectedApplicationPath) && SCUtils.MyDirExists(m_DetectedApplicationPath) && TrailingBackslash(m_DetectedApplicationPath).ToUpper() != TrailingBackslash(m_InstallDir).ToUpper())
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleting previous install folder=" + m_DetectedApplicationPath + " + InstallDir=" + m_InstallDir);
                        DeleteDirectory(m_DetectedApplicationPath, true);
                    }

                    // Culture and Region are written from m_AppLanguageCode and m_AppRegionCode.
                    // These may have been given defaults in the appinit block above, but only when
                    // that block ran.
                    if (!m_bPatchMode && !m_bWebInstaller)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WriteValueToConfig Culture=" + m_AppLanguageCode);
                        LanguageManager.WriteValueToConfig(TrailingBackslash(m_InstallDir), AppProductName, this.AppBaseName, m_AppLanguageCode, "Culture");
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WriteValueToConfig Region=" + m_AppRegionCode);
                        LanguageManager.WriteValueToConfig(TrailingBackslash(m_InstallDir), AppProductName, this.AppBaseName, m_AppRegionCode, "Region");
                    }

                    // cleanup temp data Folders
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleting temp data backupfolders");
                    // The same-drive temp backup folders are removed only after the steps above
                    // have used them. Folders that no longer exist are skipped.
                    foreach (string tempfolder in m_SameDriveTempPathList)
                    {
                        if (SCUtils.MyDirExists(tempfolder))
                        {
                            DeleteDirectory(tempfolder, true);
                        }
                    }

                    // NGEN run batch registration
                    if (m_bRunNGEN)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Creating NGEN Install Batch");
                        CreateNGENBatch();
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteFinalCleanUp Install done");
                    return;
                }
            }
            else
            {
                // This test always holds here, since the outer else is reached only in uninstall
                // mode.
                if (m_bUninstallmode)
                {
                    if (m_bRunNGEN)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Creating NGEN Uninstall Batch");
                        CreateNGENUninstallBatch();
                    }

                    // If either value is empty, m_bNoOtherEvvovikApps keeps its earlier value and
                    // SPM.NoOtherEvvovikApps is not updated.
                    if (!string.IsNullOrEmpty(m_DetectedInstallRoot) && !string.IsNullOrEmpty(m_DetectedApplicationPath))
                    {
                        // The CADCAM folder under the detected root is scanned for other apps,
                        // with the current app path given separately. The negated result later
                        // decides whether shared folders may be pruned.
                        m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath);
                        SPM.NoOtherEvvovikApps = m_bNoOtherEvvovikApps;
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: NoOtherEvvovikApps in DetectedApplicationPath: " + m_bNoOtherEvvovikApps);
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Could not check NoOtherEvvovikApps with DetectedInstallRoot=" + m_DetectedInstallRoot + " DetectedApplicationPath=" + m_DetectedApplicationPath);
                    }
                    // The service object gets the current install locations before the registry
                    // and uninstall-entry deletions that follow.
                    SPM.InstallRoot = m_InstallRoot;
                    SPM.InstallRootCADCAM = m_InstallRootCADCAM;
                    SPM.InstallDir = m_InstallDir;


                    // The portal temp folder is removed only for bundles whose base name contains
                    // CONNECT, compared case-insensitively, and only when that option was chosen.
                    if (this.AppBaseName.ToUpper().Contains("CONNECT") && m_bUninstallConnectInternetPortalTemp)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteDir " + m_ConnectInternetPortalTemp);
                        DeleteDirectory(m_ConnectInternetPortalTemp, true);
                    }

                    // Sesapi main registry entries and PCU updates
                    if (!string.IsNullOrEmpty(m_DetectedProductCode))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteProductRegistry: " + m_DetectedProductCode + " UninstallDevicesRegistry: " + m_bUninstallDevicesRegistry);
                        // This flag is set on the service object before the delete call, so the
                        // delete sees the user's choice about device registry entries.
                        SPM.AddEvvovikRegistry = m_bUninstallDevicesRegistry;
                        SPM.DeleteProductRegistryByProductDefinition(m_DetectedProductCode, this.BundleUniqueID, "App");
                        //Previous productcodes, usually with the same install folder and companyname/productname
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall removing DetectedPreviousProductsList");
                        if (m_DetectedPreviousProductsList.Count > 0)
                        {
                            foreach (string prodcode in m_DetectedPreviousProductsList)
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteRemovePreviousInstall before DeleteProductRegistry: " + prodcode);
                                string oldpathstring = SPM.GetProductDefinitionApplicationPath(prodcode);
                                // A previous product's registry is removed only if its stored
                                // application path equals the detected one, compared
                                // case-insensitively with a trailing backslash. It must also be a
                                // different product code. The first entry that fails either test,
                                // including the detected code itself, ends the loop.
                                if ((!string.IsNullOrEmpty(oldpathstring)) && (!string.IsNullOrEmpty(m_DetectedApplicationPath)) && TrailingBackslash(m_DetectedApplicationPath).ToUpper() == TrailingBackslash(oldpathstring).ToUpper() && prodcode != m_DetectedProductCode)
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteProductRegistry: " + prodcode + " DeleteEvvovikRegistry: " + m_bUninstallDevicesRegistry);
                                    SPM.DeleteProductRegistryByProductDefinition(prodcode, this.BundleUniqueID, "App");
                                }
                                else
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Skipping DeleteProductRegistry: " + prodcode + " ApplicationPath: " + oldpathstring);

                                    // stop at first entry that has different path (previous entries will also have different paths)
                                    break;
                                }
                            }
                        }
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteBAUninstallEntries");
                    // Entries are removed under both the bundle ID and the uninstall code with an
                    // empty ignore code. Then each related ID loses its entries and, unlike on
                    // install, always its package cache.
                    SPM.DeleteBAUninstallEntries(this.BundleUniqueID, string.Empty, this.BundleUpgradeCode);
                    SPM.DeleteBAUninstallEntries(this.BAUninstallCode, string.Empty, this.BundleUpgradeCode);
                    foreach (string relatedID in IVM.RelatedBAUninstallIDs)
                    {
                        SPM.DeleteBAUninstallEntries(relatedID, this.BAUninstallCode, this.BundleUpgradeCode);
                        SPM.DeletePackageCache(relatedID);
                    }

                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteEmptyEvvovikShortcutFolder");
                    SPM.DeleteEmptyEvvovikShortcutFolder();

                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before RenameCADCAMSubdirsTemp");
                    // The CADCAM path is built from the detected root now and used at the end. If
                    // m_DetectedInstallRoot is empty, TrailingBackslash decides what path results.
                    string installrootcadcam = TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\";

                    // Backups are restored before any data folder is deleted.
                    RestoreTempBackup();

                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteAppDir");

                    #region delete data dirs

                    // Each data folder is deleted only when its own uninstall flag is set. The
                    // flags are independent, so any mix of folders may be kept.
                    if (m_bUninstallData)
                    {
                        DeleteAppDir(m_DetectedDataDir);
                    }

                    if (m_bUninstallTLib)
                    {
                        DeleteAppDir(m_DetectedTLibDir);
                    }

                    #endregion

                    if (m_bUninstallStackdata)
                    {
                        DeleteAppDir(m_DetectedStackdataDir);
                    }

                    if (m_bUninstallCommonData)
                    {
                        DeleteAppDir(m_DetectedCommonDataDir);
                    }

                    if (m_bUninstallLogs)
                    {
                        DeleteAppDir(m_DetectedLogsDir);
                    }

                    // Bioidentification user credentials are stored in another location
                    if (m_bUninstallTLibBio)
                    {
                        DeleteAppDir(m_DetectedTLibBioDir);
                    }

                    if (m_bUninstallCAMdata)
                    {
                        DeleteAppDir(m_DetectedCAMdataDir);
                    }

                    // cleanup temp data Folders
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleting temp data backupfolders");
                    // Same temp-folder sweep as on install, so backup copies are removed after
                    // RestoreTempBackup has used them.
                    foreach (string tempfolder in m_SameDriveTempPathList)
                    {
                        if (SCUtils.MyDirExists(tempfolder))
                        {
                            DeleteDirectory(tempfolder, true);
                        }
                    }

                    // Anything left in the application folder after the package removal is deleted
                    // here.
                    if (SCUtils.MyDirExists(m_DetectedApplicationPath))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedApplicationPath still exists, deleting now: " + m_DetectedApplicationPath);
                        DeleteDirectory(m_DetectedApplicationPath, true);
                    }

                    // CADCAM Directories end up here
                    if (SCUtils.MyDirExists(installrootcadcam))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallrootCADCAM still exists: " + installrootcadcam);

                        // only delete if not other Evvovik apps are in the same dir
                        if (m_bNoOtherEvvovikApps)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall before DeleteDir " + installrootcadcam);
                            // Only empty subfolders are pruned, and only when no other app was
                            // found under CADCAM. If the check above was skipped, the flag's
                            // earlier value decides.
                            DeleteEmptySubDirectories(installrootcadcam);
                        }
                        else
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: FindEvvovikAppsInFolder true for " + installrootcadcam);
                        }
                    }

                    // The detected install root is pruned the same way, again only when no other
                    // app was found.
                    if (m_bNoOtherEvvovikApps && !string.IsNullOrEmpty(m_DetectedInstallRoot) && SCUtils.MyDirExists(m_DetectedInstallRoot))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleting dir and empty subdirs: " + m_DetectedInstallRoot);
                        DeleteEmptySubDirectories(m_DetectedInstallRoot);
                    }

                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteFinalCleanUp uninstall done");
                }
            }
        }

        /// <summary>
        /// Sets the completion flag, then raises a Click on the Next button through the window's
        /// Dispatcher. This advances the wizard the same way a user click would.
        /// </summary>
        private void ExecuteFinalCleanUpCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteFinalCleanUpCompleted");
            m_bFinalCleanupComplete = true;

            this.Dispatcher.Invoke(
                new Action(
                () =>
                {
                    this.Next.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                }));
        }

        /// <summary>
        /// Each progress report adds exactly one to the progress bar's value. The reported
        /// percentage is ignored, so the step count depends on how often progress is reported.
        /// </summary>
        private void BackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            PGVM.Progress = PGVM.Progress + 1;
        }

        /// <summary>
        /// Creates the start folder if it is missing so the picker can open in it, then shows a
        /// folder-only dialog. The choice is taken only on OK and when CheckPathValidity accepts
        /// it; otherwise the input folder is returned. A folder created here is removed again
        /// through DeleteEmptySubDirectories when the user ends up elsewhere.
        /// </summary>
        private string FolderBrowse(string inputfolder)
        {
            bool foldercreated = false;
            string teststring = inputfolder;
            try
            {
                if (!SCUtils.MyDirExists(inputfolder))
                {
                    System.IO.Directory.CreateDirectory(inputfolder);
                    foldercreated = true;
                }
            }
            catch (Exception exp)
            {
                // A creation failure is only logged, and the dialog still opens on the requested
                // path.
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: FolderBrowse Exception: " + exp.Message);
            }

            Evvovik_Converter.FolderBrowser2 dlg1 = new Evvovik_Converter.FolderBrowser2();
            dlg1.DirectoryPath = inputfolder;
            System.Windows.Forms.DialogResult result = dlg1.ShowDialog(null,Evvovik_Converter.FolderBrowser2.FOS.FOS_PICKFOLDERS, false);
            if (result == System.Windows.Forms.DialogResult.OK && CheckPathValidity(dlg1.DirectoryPath))
            {
                inputfolder = dlg1.DirectoryPath;
            }

            // On cancel or an invalid pick, inputfolder is unchanged, so a freshly created folder
            // is kept. Case is ignored in the comparison.
            if (foldercreated && teststring.ToUpper() != inputfolder.ToUpper())
            {
                DeleteEmptySubDirectories(teststring);
            }

            return inputfolder;
        }

        /// <summary>
        /// Rejects UNC paths. It also rejects the detected install root unless updating the
        /// previous install is allowed. In both cases it shows an error box and leaves
        /// m_InstallRoot unchanged.
        /// </summary>
        private void InstalldirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string tempstring = FolderBrowse(m_InstallRoot);
            if (IsUNCPath(tempstring))
            {
                GenericMessageBox gmb = new GenericMessageBox(LanguageManager.ResolveText("InvalidPath"), MessageTypes.ErrorMessage, ButtonTypes.OK, AppProductName);
                gmb.Owner = this;
                gmb.ShowDialog();
            }
            else
            {
                // ToUpper is applied before TrailingBackslash on both sides, so "D:\Apps" and
                // "d:\apps\" are treated as the same root.
                if (!m_bUpdatePreviousAllowed && (TrailingBackslash(tempstring.ToUpper()) == TrailingBackslash(m_DetectedInstallRoot.ToUpper())))
                {
                    GenericMessageBox gmb = new GenericMessageBox(LanguageManager.ResolveText("InvalidPath"), MessageTypes.ErrorMessage, ButtonTypes.OK, AppProductName);
                    gmb.Owner = this;
                    gmb.ShowDialog();
                }
                else
                {
                    // The new root is stored first, because SetupApplicationFolders runs next and
                    // m_InstallDir is read only after it.
                    m_InstallRoot = tempstring;

                    this.SetupApplicationFolders();
                    InstallDirText.Text = m_InstallDir;
                    this.ProductConfigurationInfo.MainInstallDir = m_InstallDir;
                    UpdateStaticText();
                }
            }
        }

        /// <summary>
        /// Appends a Data subfolder unless the chosen path already ends in \DATA\ or equals the
        /// detected data dir, both compared case-insensitively. Example: picking "D:\Work" gives
        /// "D:\Work\" and then "D:\Work\Data\".
        /// </summary>
        private void DatadirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string prevpath = m_DataDir;
            m_DataDir = TrailingBackslash(FolderBrowse(m_DataDir));
            if (!(m_DataDir.ToUpper().EndsWith(@"\DATA\")) && m_DataDir.ToUpper() != m_DetectedDataDir.ToUpper())
            {
                m_DataDir = m_DataDir + @"Data\";
            }

            // The text box is set before the UNC check, so a UNC choice stays visible. m_DataDir
            // itself falls back to the previous path, and the UNC value is kept in
            // m_StoredDataDir.
            DataDirText.Text = m_DataDir;
            if (IsUNCPath(m_DataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WARNING - DataDir is UNC Path: " + m_DataDir);
                m_StoredDataDir = m_DataDir;
                m_DataDir = prevpath;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Resetting DataDir to lokal Path: " + m_DataDir);
            }
        }

        /// <summary>
        /// ComonDataDir mof\common data
        /// </summary>
        private void CommonDataDirBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the data dir: CommonData is appended unless already present or equal
            // to the detected folder. A UNC choice is shown but stored apart, and the field
            // reverts to the previous path.
            string prevpath = m_CommonDataDir;
            m_CommonDataDir = TrailingBackslash(FolderBrowse(m_CommonDataDir));
            if (!(m_CommonDataDir.ToUpper().EndsWith(@"\COMMONDATA\")) && m_CommonDataDir.ToUpper() != m_DetectedCommonDataDir.ToUpper())
            {
                m_CommonDataDir = m_CommonDataDir + @"CommonData\";
            }

            CommonDataDirText.Text = m_CommonDataDir;
            if (IsUNCPath(m_CommonDataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WARNING - CommonDataDir is UNC Path: " + m_CommonDataDir);
                m_StoredCommonDataDir = m_CommonDataDir;
                m_CommonDataDir = prevpath;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Resetting CommonDataDir to lokal Path: " + m_CommonDataDir);
            }
        }

        /// <summary>
        /// Appends TLibBio unless already present or equal to the detected folder. Unlike the other
        /// data folders there is no UNC check, and the result goes into TLibDirText.
        /// </summary>
        private void TLibdirBrowse_Click(object sender, RoutedEventArgs e)
        {
            m_TLibBioDir = TrailingBackslash(FolderBrowse(m_TLibBioDir));
            if (!(m_TLibBioDir.ToUpper().EndsWith(@"\TLIBBIO\")) && m_TLibBioDir.ToUpper() != m_DetectedTLibBioDir.ToUpper())
            {
                m_TLibBioDir = m_TLibBioDir + @"TLibBio\";
            }

            TLibDirText.Text = m_TLibBioDir;
        }

        /// <summary>
        /// Same pattern for CAMdata: the subfolder name is appended unless present or detected, and
        /// a UNC choice is stored in m_StoredCAMdataDir while the field reverts.
        /// </summary>
        private void CAMdatadirBrowse_Click(object sender, RoutedEventArgs e)
        {
            string prevpath = m_CAMdataDir;
            m_CAMdataDir = TrailingBackslash(FolderBrowse(m_CAMdataDir));
            if (!(m_CAMdataDir.ToUpper().EndsWith(@"\CAMDATA\")) && m_CAMdataDir.ToUpper() != m_DetectedCAMdataDir.ToUpper())
            {
                m_CAMdataDir = m_CAMdataDir + @"CAMdata\";
            }

            CAMdataDirText.Text = m_CAMdataDir;
            if (IsUNCPath(m_CAMdataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WARNING - CommonDataDir is UNC Path: " + m_CAMdataDir);
                m_StoredCAMdataDir = m_CAMdataDir;
                m_CAMdataDir = prevpath;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Resetting CommonDataDir to lokal Path: " + m_CAMdataDir);
            }
        }

        /// <summary>
        /// GetCurrentLang Language string for quick access as translation string
        /// </summary>
        /// <returns>"en-US"</returns>
        public string GetCurrentLang()
        {
            // Returns the language code of the language LanguageManager currently has selected.
            return LanguageManager.GetSelLang().languageCode;
        }

        /// <summary>
        /// Points the Lang XmlDataProvider at the selected language's file by absolute URI, so XAML
        /// bound to that resource reloads. Then it refreshes the texts set from code.
        /// </summary>
        public void UpdateLang()
        {
            string file = LanguageManager.GetSelLangFullPath();
            xmlDataLanguage = (XmlDataProvider)FindResource("Lang");
            xmlDataLanguage.Source = new Uri(file, UriKind.Absolute);
            UpdateStaticText();
        }

        /// <summary>
        /// Fills labels, check boxes and path fields from LanguageManager and the current folder
        /// fields. Web installs show the window title instead of the product name, and all other
        /// installs need a non-empty AppFullName.
        /// </summary>
        public void UpdateStaticText()
        {
            string welcomestring = string.Empty;
            string unistring = string.Empty;
            welcomestring = LanguageManager.ResolveText("WelcomeHeader");
            // Indexing the last character needs the resolved text to be non-empty. A trailing
            // space is added only when it is missing, so the product name is always separated from
            // the text.
            if (welcomestring[welcomestring.Length - 1] != ' ')
            {
                welcomestring = welcomestring + " ";
            }

            unistring = LanguageManager.ResolveText("UninstallInstruction");
            if (unistring[unistring.Length - 1] != ' ')
            {
                unistring = unistring + " ";
            }

            if (m_bWebInstaller)
            {
                WelcomeLabel.Content = this.Title;
                UninstallInstruction.Text = this.Title;
                SetupInstructions.Text = LanguageManager.ResolveText("SCCInstallSetupInstructions");
            }
            else
            {
                if (!string.IsNullOrEmpty(this.AppFullName))
                {
                    WelcomeLabel.Content = welcomestring + this.AppFullName;
                    UninstallInstruction.Text = unistring + this.AppFullName;
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AppFullName is empty");
                }
            }

            // Path fields are copied back from the member fields every time. A UNC path shown by a
            // browse handler is replaced here by the reverted value.
            InstallDirText.Text = m_InstallDir;
            DataDirText.Text = m_DataDir;
            CommonDataDirText.Text = m_CommonDataDir;
            TLibDirText.Text = m_TLibBioDir;
            CAMdataDirText.Text = m_CAMdataDir;
            DetectedVersionVar.Text = m_DetectedAppFullName;
            DetectedVersionVar.ToolTip = m_DetectedApplicationPath;
            DetectedPathVar.Text = m_DetectedApplicationPath;
            DeleteAllCheckBox.Content = LanguageManager.ResolveText("DeleteAllCheckBox");
            DeleteApplicationCheckBox.Content = LanguageManager.ResolveText("DeleteApplicationCheckBox");
            DeleteCAMdatadirCheckBox.Content = LanguageManager.ResolveText("DeleteCAMdatadirCheckBox");
            DeleteCommonDatadirCheckBox.Content = LanguageManager.ResolveText("DeleteCommonDatadirCheckBox");
            DeleteDatadirCheckBox.Content = LanguageManager.ResolveText("DeleteDatadirCheckBox");
            DeleteLogsDirCheckBox.Content = LanguageManager.ResolveText("DeleteLogsDirCheckBox");
            DeleteRegistryCheckBox.Content = LanguageManager.ResolveText("DeleteRegistryCheckBox");
            DeleteTLibDirCheckBox.Content = LanguageManager.ResolveText("DeleteTLibdirCheckBox");
            DeleteTLibBioDirCheckBox.Content = LanguageManager.ResolveText("DeleteTLibBioDirCheckBox");
            DeleteStackdataDirCheckBox.Content = LanguageManager.ResolveText("DeleteStackdataDirCheckBox");

            AppSettingsLabel.Content = LanguageManager.ResolveText("AppSettings");
            ConfigurationLabel.Content = LanguageManager.ResolveText("ConfigurationSettings");

            NextLabel.Content = LanguageManager.ResolveText("Next");
            ResultStartDescriptionTextBlock.Text = LanguageManager.ResolveText("ResultStartDescription");
        }

        /// <summary>
        /// Builds m_AppLanguageCodeList from ProductAppLanguages, split on semicolons and newlines
        /// with empty pieces dropped. Example: "de-DE;en-US;" gives two codes, while ";;" or an
        /// empty value falls back to the twelve built-in codes.
        /// </summary>
        public void FillApplanguageCodeList()
        {
            // first try to use supported (parameter language codes)
            ArrayList DefaultList = new ArrayList { "de-DE", "en-GB", "en-US", "es-ES", "fr-FR", "it-IT", "ja-JP", "ko-KR", "pt-BR", "ru-RU", "zh-CN", "zh-TW" };
            if (string.IsNullOrEmpty(ProductAppLanguages))
            {
                // use default language codes
                m_AppLanguageCodeList = DefaultList;
            }
            else
            {
                // parse parameter language codes
                string[] SuppLanguageCodes = new string[2] { ";", Environment.NewLine };
                string[] TempArray = ProductAppLanguages.Split(SuppLanguageCodes, StringSplitOptions.RemoveEmptyEntries);
                if (TempArray.Length > 0)
                {
                    m_AppLanguageCodeList = new ArrayList(TempArray);
                }
                else
                {
                    // use default language codes
                    m_AppLanguageCodeList = DefaultList;
                }
            }

            // The final list is logged as one semicolon-joined string.
            string applangstring = string.Join(";", m_AppLanguageCodeList.ToArray());
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Applanguagecodelist=" + applangstring);
        }

        /// <summary>
        /// Requires FillApplanguageCodeList to have run, because the language box lists the native
        /// names of m_AppLanguageCodeList. An m_AppLanguageCode already set is kept; otherwise the
        /// detected code, then the installer UI language, then en-US is used, the first two only
        /// when valid for this list.
        /// </summary>
        public void LoadSelectionBoxes()
        {
            ArrayList native_names_ = new ArrayList();

            // fill app language codes list box
            foreach (string langcode in m_AppLanguageCodeList)
            {
                native_names_.Add(LanguageManager.GetNativeNameFromLangCode(langcode));
            }

            AppLanguageSelectionBox.ItemsSource = native_names_;
            if (string.IsNullOrEmpty(m_AppLanguageCode))
            {
                if (!string.IsNullOrEmpty(m_DetectedAppLanguageCode) && LanguageManager.IsValidAppLang(m_DetectedAppLanguageCode, m_AppLanguageCodeList))
                {
                    // If valid detected code and supported by this app that version, install with that one.
                    m_AppLanguageCode = m_DetectedAppLanguageCode;
                }
                else
                {
                    // if the detected app language not available, if valid and supported, try installeruilanguage
                    if (LanguageManager.IsValidAppLang(m_InstallerLanguageCode, m_AppLanguageCodeList))
                    {
                        // If valid code and supported by this app that version, install with that one.
                        m_AppLanguageCode = m_InstallerLanguageCode;
                    }
                    else
                    {
                        // no other usable option: default to en-US
                        m_AppLanguageCode = "en-US";
                    }
                }
            }

            // Selection is by native name, so it works only if GetNativeNameFromLangCode returns
            // the same string it gave for the list entry.
            AppLanguageSelectionBox.SelectedItem = LanguageManager.GetNativeNameFromLangCode(m_AppLanguageCode);
            AppLanguageSelectionBox.IsEnabled = true;

            // collect Region Codes
            List<string> names = new List<string>();

            {
                // Add translated default value to the Region selection box
                // Translation could be longer, translation preferred => add space
                string defaultvalue = LanguageManager.ResolveText("RegionlistDefaultValue");
                // The default entry gets a leading space, and the same padded string is later
                // found with IndexOf. An empty translation would make this index throw.
                if (defaultvalue[0] != ' ')
                    defaultvalue = " " + defaultvalue;
                names.Add(defaultvalue);

                // The default text is added to m_RegionCodeList where a numeric code would go.
                // After the loop each region adds its name to names and its code to
                // m_RegionCodeList in the same order.
                m_RegionCodeList.Add(defaultvalue);

                for (int i = 0; i < EvvovikRegion.List.Count; i++)
                {
                    names.Add(EvvovikRegion.List[i].LocalizedName(m_InstallerLanguageCode));
                    m_RegionCodeList.Add(EvvovikRegion.List[i].NumericCode);
                }

                // Sort alphabetically for easier search for regions:
                names.Sort();

                // Load Region codes into Selection box:
                AppRegionSelectionBox.ItemsSource = names;
                // Without a detected region, the padded default entry is selected.
                if (string.IsNullOrEmpty(m_DetectedAppRegionCode))
                {
                    // Select Default Value
                    AppRegionSelectionBox.SelectedItem = names[names.IndexOf(defaultvalue)];
                }
                else
                {
                    // With a detected code, the region whose NumericCode matches is selected by
                    // its localized name. If none matches, no item is set, and if several match,
                    // the last one wins.
                    for (int i = 0; i < EvvovikRegion.List.Count; i++)
                    {
                        if (EvvovikRegion.List[i].NumericCode == m_DetectedAppRegionCode)
                        {
                            AppRegionSelectionBox.SelectedItem = names[names.IndexOf(EvvovikRegion.List[i].LocalizedName(m_InstallerLanguageCode))];
                        }
                    }
                }
            }
        }

        // BEGIN Introduces the OpenLink function. This build the link in the UI
        private void link_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The link target is taken from the TextBlock's Uid and passed to Process.Start.
            // Marking the event handled stops it from bubbling to parent elements.
            string link = ((TextBlock)(sender)).Uid;
            Process.Start(new ProcessStartInfo(link));
            e.Handled = true;
        }
        // END OpenLink function
    }
}
