/*
 * Event handlers and helpers for the installer window's partial class. Clicks on checkboxes, radio
 * buttons and combo boxes flip or set m_ fields and enable or dim the matching controls. Each
 * handler must keep its field and its control in step, because the choices on the language,
 * region, data-folder and uninstall pages are stored in instance fields. Directory deletion and
 * temp-folder creation catch exceptions and log them through the bootstrapper engine instead of
 * failing. Other helpers check versions, hotfixes and running processes, add firewall rules
 * through netsh, swap a helper application's config file and start it, and choose the progress
 * display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Diagnostics;
using System.Security.Principal;
using System.ServiceProcess;
using KBPhotoFrame;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;


namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Wraps the product manager's delete so that any exception goes to the verbose log with
        /// the path and flag and is then swallowed. Callers get no signal that the delete failed.
        /// </summary>
        public static void DeleteDirectory(string path, bool recursive)
        {
            try
            {
                EvvovikProductManager.DeleteDirectory(path, recursive);
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in DeleteDirectory path: " + path + " recursive=" + recursive);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the directory exists and has no entry. A missing directory
        /// returns false, so false does not prove the folder has content.
        /// EnumerateFileSystemEntries is lazy, so only the first MoveNext touches the disk and a
        /// large folder is never listed in full.
        /// </summary>
        public bool IsDirectoryEmpty(string path)
        {
            if (SCUtils.MyDirExists(path))
            {
                IEnumerable<string> items = Directory.EnumerateFileSystemEntries(path);
                using (IEnumerator<string> en = items.GetEnumerator())
                {
                    return !en.MoveNext();
                }
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes all subdirectories of a directory that are empty
        /// </summary>
        /// <param name="startLocation">The directory to start from</param>
        private static void DeleteEmptySubDirectories(string startLocation)
        {
            // Same pattern as DeleteDirectory: a failure is logged with the start path and
            // swallowed.
            try
            {
                EvvovikProductManager.DeleteEmptySubDirectories(startLocation);
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in DeleteEmptySubDirectories path: " + startLocation);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the installed hotfix list through WMI and compares each HotFixID to kbname without
        /// regard to case, so "kb1" matches "KB1". The match must be exact; a substring is not
        /// enough, unlike IsWindowsUpdateInstalled2. The searcher and Get run outside the try, so a
        /// WMI failure there reaches the caller. Only errors during enumeration are caught and
        /// written to the console, and found keeps the value it had at that point.
        /// </summary>
        public bool IsWindowsUpdateInstalled(string kbname)
        {
            bool found = false;
            System.Management.ManagementObjectSearcher Searcher = new System.Management.ManagementObjectSearcher("SELECT HotFixID FROM Win32_QuickFixEngineering");
            System.Management.ManagementObjectCollection QueryCollection = Searcher.Get();
            try
            {
                foreach (System.Management.ManagementObject M in QueryCollection)
                {
                    if (M["HotFixID"].ToString().ToUpper() == kbname.ToUpper())
                    {
                        found = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Something went wrong: " + ex.Message);
            }
            return found;
        }

        /// <summary>
        /// Reads the whole Windows Update history through the Windows Update Agent COM API. kbname
        /// is matched as a case-insensitive substring of each entry title, because history titles
        /// carry the id inside longer text. COM errors are not caught here. With zero history
        /// entries the loop never runs and false is returned.
        /// </summary>
        public bool IsWindowsUpdateInstalled2(string kbname)
        {
            bool found = false;

            WUApiLib.UpdateSession Session = new WUApiLib.UpdateSession();
            WUApiLib.IUpdateSearcher Searcher = Session.CreateUpdateSearcher();
            int NumEntries = Searcher.GetTotalHistoryCount();
            // Starting at index 0 with the total count fetches every entry, and the loop then
            // indexes exactly that many.
            WUApiLib.IUpdateHistoryEntryCollection Updates = Searcher.QueryHistory(0, NumEntries);
            for (int i = 0; i < NumEntries; ++i)
            {
                if (Updates[i].Title.ToUpper().Contains(kbname.ToUpper()))
                {
                    found = true;
                    break;
                }
            }

            return found;
        }


        /// <summary>
        /// Next stays disabled and dimmed to 0.2 until the box is checked. IsChecked is a nullable
        /// bool, so comparing it with true treats the indeterminate state as unchecked.
        /// </summary>
        private void LicenseAgreement_Checked(object sender, RoutedEventArgs e)
        {
            bool IsCheckedLicense = LicenseAgreementCheckbox.IsChecked == true;
            Next.Opacity = IsCheckedLicense ? 1.0 : 0.2;
            Next.IsEnabled = IsCheckedLicense;
        }

        /// <summary>
        /// Same gating as the licence checkbox, here for the disclaimer page.
        /// </summary>
        private void DisclaimerAgreement_Checked(object sender, RoutedEventArgs e)
        {
            bool IsCheckedDisclaimer = DisclaimerAgreementCheckbox.IsChecked == true;
            Next.Opacity = IsCheckedDisclaimer ? 1.0 : 0.2;
            Next.IsEnabled = IsCheckedDisclaimer;
        }


        private void InstallerLanguageChanged(object sender, RoutedEventArgs e)
        {
            // The radio button's Content holds the language's native name, which is mapped back to
            // a language code before the installer UI is refreshed.
            RadioButton languagerb = (RadioButton)sender;
            string SelectedLanguage = (string)languagerb.Content;
            m_InstallerLanguageCode = LanguageManager.GetLangCodeFromNativeName(SelectedLanguage);
            RefreshInstallLanguage(m_InstallerLanguageCode);
        }

        void RefreshInstallLanguage(string langcode)
        {
            // SetSelLang must run first so that UpdateLang and both document loaders resolve their
            // text in the new language.
            LanguageManager.SetSelLang(langcode, null);
            UpdateLang();
            LoadLicenseAgreement();
            LoadDisclaimerDocument();
        }

        private void AppLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            SetAppLanguage();
        }

        private void SetAppLanguage()
        {
            string AppLanguage = string.Empty;
            // The cast assumes the combo box items are strings. The text is then mapped to a code
            // through m_AppLanguageCodeList.
            AppLanguage = (string)AppLanguageSelectionBox.SelectedItem;
            m_AppLanguageCode = LanguageManager.GetLangCodeFromCodeList(AppLanguage, m_AppLanguageCodeList);
        }

        private void AppRegionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetAppRegion();
        }

        private void SetAppRegion()
        {
            // Index 0 is treated as the "nothing chosen" entry: picking it disables Next, and any
            // other entry enables it.
            int iRegionIndex = AppRegionSelectionBox.SelectedIndex;
            if (iRegionIndex != 0)
            {
                m_AppRegion = (string)AppRegionSelectionBox.SelectedItem;
                // Compares the selected text with each region's name localized in the app
                // language. The loop does not break, so if two regions share a name the last one's
                // numeric code wins. If none match, m_AppRegionCode keeps its previous value.
                foreach (EvvovikRegion sironaregion in EvvovikRegion.List)
                {
                    if (sironaregion.LocalizedName(m_AppLanguageCode) == m_AppRegion)
                    {
                        m_AppRegionCode = sironaregion.NumericCode;
                    }
                }
                Next.IsEnabled = true;
                Next.Opacity = 1.0;
            }
            else
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The flag stops a second click from opening another dialog while one is showing.
            // ShowDialog blocks until the user answers.
            if (!_bIsShowingCancelDialog)
            {
                _bIsShowingCancelDialog = true;
                lock (this)
                {
                    GenericMessageBox gmb = new GenericMessageBox(LanguageManager.ResolveText("QuitQuestion"), MessageTypes.WarningMessage, ButtonTypes.YesNo, AppProductName);
                    gmb.Owner = this;
                    gmb.ShowDialog();
                    // A confirmed answer is ignored once m_bInstallCompleted is set, so a finished
                    // install can't be marked canceled.
                    if (gmb.bButton1_Clicked && !m_bInstallCompleted)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Cancel was clicked and confirmed");
                        ((RootViewModel)this.DataContext).Canceled = true;
                        // The root view model is marked canceled and the cancel command runs
                        // before the local flag and page change. Hiding the button prevents a
                        // second cancel request.
                        IVM.CancelCommand.Execute(null);
                        m_bInstallCanceled = true;
                        CancelDescription.IsSelected = true;
                        CancelButton.IsEnabled = false;
                        CancelButton.Visibility = Visibility.Hidden;
                    }
                }
            }
            // Cleared after the dialog closes, whatever the answer, so a later click can ask
            // again.
            _bIsShowingCancelDialog = false;
        }

        private void ConfigFilesCheckedClick(object sender, RoutedEventArgs e)
        {
            // Flips on each click rather than reading the checkbox state, so it relies on exactly
            // one click per state change. When takeover is on, the detected language and region
            // are preselected. An empty detected code leaves that box's current selection alone.
            m_bTakeOverConfigFiles = !m_bTakeOverConfigFiles;
            if (m_bTakeOverConfigFiles && !string.IsNullOrEmpty(m_DetectedAppLanguageCode)) AppLanguageSelectionBox.SelectedItem = LanguageManager.GetNativeNameFromLangCode(m_DetectedAppLanguageCode);
            if (m_bTakeOverConfigFiles && !string.IsNullOrEmpty(m_DetectedAppRegionCode))
            {
                foreach (EvvovikRegion sironaregion in EvvovikRegion.List)
                {
                    // Here the region names are shown localized in the installer language.
                    if (sironaregion.NumericCode == m_DetectedAppRegionCode) AppRegionSelectionBox.SelectedItem = sironaregion.LocalizedName(m_InstallerLanguageCode);
                }
            }
            SetAppLanguageControls();
        }

        private void SetAppLanguageControls()
        {
            // A box is locked only when config files are taken over and a value was detected for
            // it; locked means dimmed to 0.5, not focusable and not hit-testable. Example:
            // takeover on, language detected, region code empty → language locked, region still
            // editable.
            bool bSetOn = !(m_bTakeOverConfigFiles && !string.IsNullOrEmpty(m_DetectedAppLanguageCode));
            AppLanguageSelectionBox.Opacity = bSetOn ? 1.0 : 0.5;
            AppLanguageSelectionBox.Focusable = bSetOn;
            AppLanguageSelectionBox.IsHitTestVisible = bSetOn;

            bSetOn = !(m_bTakeOverConfigFiles && !string.IsNullOrEmpty(m_DetectedAppRegionCode));
            AppRegionSelectionBox.Opacity = bSetOn ? 1.0 : 0.5;
            AppRegionSelectionBox.Focusable = bSetOn;
            AppRegionSelectionBox.IsHitTestVisible = bSetOn;
        }

        private void DemoOptionUnchecked_Click(object sender, RoutedEventArgs e)
        {
            // The demo choice also decides which result description item is selected.
            m_bInstallDemoOption = false;
            LicenseCheckResultFailDescription.IsSelected = true;
        }

        private void DemoOptionChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bInstallDemoOption = true;
            LicenseCheckResultDemoDescription.IsSelected = true;
        }

        private void LicenseCheckCheckBoxUnChecked_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking this box sets m_bRunLicenseCheck to true; checking it, in the next
            // handler, sets it to false.
            m_bRunLicenseCheck = true;
        }

        private void LicenseCheckCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bRunLicenseCheck = false;

        }

        private void StartAppCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            // Flips on each click. The finish label and its panel tooltip then show either the
            // start-app text or plain quit.
            m_bStartAppCheck = !m_bStartAppCheck;
            if (m_bStartAppCheck)
            {
                FinishLabel.Content = LanguageManager.ResolveText("ResultStartAppText");
                ResultStartDescription.IsSelected = true;
            }
            else
            {
                FinishLabel.Content = LanguageManager.ResolveText("Quit");
                ResultDescription.IsSelected = true;
            }
            FinishPanel.ToolTip = FinishLabel.Content;
        }

        private void RebootCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            // Flips on each click like the start-app handler. Here the label shows the reboot text
            // while the flag is set.
            m_bRebootCheck = !m_bRebootCheck;
            if (m_bRebootCheck)
            {
                FinishLabel.Content = LanguageManager.ResolveText("ResultRebootText");
            }
            else
            {
                FinishLabel.Content = LanguageManager.ResolveText("Quit");
            }
            Finish.ToolTip = FinishLabel.Content;
        }

        private void DataFoldersDependentUnchecked_Click(object sender, RoutedEventArgs e)
        {
            // Re-enables only the groupboxes whose m_b...Show flag is set, so folder groups that
            // are not shown stay untouched.
            m_bDataFoldersDependent = false;
            UpdateStaticText();
            if (m_bDataDirShow)
            {
                DatadirGroupbox.IsEnabled = true;
                DatadirGroupbox.Opacity = 1.0;
            }
            if (m_bCommonDataDirShow)
            {
                CommonDatadirGroupbox.IsEnabled = true;
                CommonDatadirGroupbox.Opacity = 1.0;
            }
            if (m_bTLibBioDirShow)
            {
                TLibBioDirGroupbox.IsEnabled = true;
                TLibBioDirGroupbox.Opacity = 1.0;
            }
            if (m_bCAMdataDirShow)
            {
                CAMdatadirGroupbox.IsEnabled = true;
                CAMdatadirGroupbox.Opacity = 1.0;
            }
        }

        private void DataFoldersDependentChecked_Click(object sender, RoutedEventArgs e)
        {
            // SetupApplicationFolders runs before UpdateStaticText so that the refreshed text
            // shows the newly derived folders. The shown groupboxes are then disabled and dimmed
            // to 0.5.
            m_bDataFoldersDependent = true;
            SetupApplicationFolders();
            UpdateStaticText();
            if (m_bDataDirShow)
            {
                DatadirGroupbox.IsEnabled = false;
                DatadirGroupbox.Opacity = 0.5;
            }
            if (m_bCommonDataDirShow)
            {
                CommonDatadirGroupbox.IsEnabled = false;
                CommonDatadirGroupbox.Opacity = 0.5;
            }
            if (m_bTLibBioDirShow)
            {
                TLibBioDirGroupbox.IsEnabled = false;
                TLibBioDirGroupbox.Opacity = 0.5;
            }
            if (m_bCAMdataDirShow)
            {
                CAMdatadirGroupbox.IsEnabled = false;
                CAMdatadirGroupbox.Opacity = 0.5;
            }
        }

        /// <summary>
        /// One mutex name per drive the installer runs from. Example: a current directory on "C:\"
        /// gives "C:_SyreFenMutex", and a UNC root "\\srv\share" gives "__srv_share" plus the same
        /// suffix. Backslashes are replaced because Windows treats them as a namespace separator in
        /// kernel object names.
        /// </summary>
        private string GetMutexName()
        {
            return Path.GetPathRoot(System.Environment.CurrentDirectory).Replace("\\", "_").Replace("/", "_") + "SyreFenMutex";
        }

        static string TrailingBackslash(string inputstring)
        {
            // Appends one backslash unless the string already ends in one; null and empty are
            // returned unchanged. Example: "C:" becomes "C:\", and "C:\" stays as it is.
            if (!string.IsNullOrEmpty(inputstring) && inputstring.Substring(inputstring.Length - 1, 1) != "\\")
            {
                return inputstring + "\\";
            }
            else
            {
                return inputstring;
            }
        }
        private string FindSameDriveTempPath(string path)
        {
            // Builds a per-product temp folder on the same drive as path, creates it if needed and
            // records it in m_SameDriveTempPathList. A null or empty path yields an empty string
            // and records nothing.
            if (string.IsNullOrEmpty(path)) return String.Empty;

            string driveroot = System.IO.Path.GetPathRoot(path);
            string tempfolder = System.IO.Path.GetTempPath();
            // When path shares a drive with the user temp folder, that folder is the base;
            // otherwise the drive root is. Example: path "D:\Data" with temp on C: gives
            // "D:\EvvovikTempfolder_<AppProductName>_<ProductCode>\".
            if (driveroot.ToUpper() == System.IO.Path.GetPathRoot(tempfolder).ToUpper()) driveroot = tempfolder;
            string sameDriveTempPath = TrailingBackslash(driveroot) + "EvvovikTempfolder_" + AppProductName + "_" + ProductCode + "\\";

            // A failed create is only logged. The path is still listed and returned even if the
            // folder does not exist.
            try
            {
                if (!SCUtils.MyDirExists(sameDriveTempPath))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Creating SameDriveTempPath: " + sameDriveTempPath);
                    Directory.CreateDirectory(sameDriveTempPath);
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: SameDriveTempPath already exists: " + sameDriveTempPath);
                }
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: FindSameDriveTempPath CreateDirectory Exception: " + ex.Message);
            }


            bool bFound = false;
            // The case-insensitive comparison keeps the list free of duplicates when the same
            // drive is requested again, including with different casing.
            foreach (string path2check in m_SameDriveTempPathList)
            {
                if (path2check.ToUpper() == sameDriveTempPath.ToUpper())
                {
                    bFound = true;
                    break;
                }
            }
            if (!bFound) m_SameDriveTempPathList.Add(sameDriveTempPath);

            // sameDriveTempPath already ends in a backslash, so it comes back unchanged here.
            return TrailingBackslash(sameDriveTempPath);
        }

        private string GetExecutableFileVersion(string exefilepath)
        {
            string output = string.Empty;
            if (SCUtils.MyFileExists(exefilepath))
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(exefilepath);
                string FileMajorPart, FileMinorPart, FileBuildPart, FilePrivatePart;
                FileMajorPart = myFileVersionInfo.FileMajorPart.ToString();
                if (!string.IsNullOrEmpty(FileMajorPart))
                {
                    output = FileMajorPart;
                }
                FileMinorPart = myFileVersionInfo.FileMinorPart.ToString();
                if (!string.IsNullOrEmpty(FileMinorPart))
                {
                    output += ("." + FileMinorPart);
                }
                FileBuildPart = myFileVersionInfo.FileBuildPart.ToString();
                if (!string.IsNullOrEmpty(FileBuildPart))
                {
                    output += ("." + FileBuildPart);
                }
                FilePrivatePart = myFileVersionInfo.FilePrivatePart.ToString();
                if (!string.IsNullOrEmpty(FilePrivatePart))
                {
                    output += ("." + FilePrivatePart);
                }
            }
            return output;
        }

        private string GetExecutableProductVersion(string exefilepath)
        {
            // ProductVersion is the free-text version resource, so its form can differ from the
            // dotted numeric string built above. A missing file gives an empty string.
            string output = string.Empty;
            if (SCUtils.MyFileExists(exefilepath))
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(exefilepath);
                output = myFileVersionInfo.ProductVersion;
            }
            return output;
        }

        private void StartEvvovikConnectCenterAndCopyConfig()
        {
            // The helper is looked up only under the 64-bit program files folder. The config swap
            // runs only when that folder exists, the product-specific config file is present and
            // AppProductName contains the given text, ignoring case. The start step below runs in
            // every case.
            string EvvovikConnectCenterPath = TrailingBackslash(this.ProgramFiles64) + "Evvovik Dental Systems\\CADCAM\\Evvovik Connect Center\\";
            string EvvovikConnectCenterExe = EvvovikConnectCenterPath + "EvvovikConnectCenter.exe";
            if (SCUtils.MyDirExists(EvvovikConnectCenterPath) && SCUtils.MyFileExists(EvvovikConnectCenterPath + "inlab.config") && this.AppProductName.ToUpper().Contains("INLAB"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CopyEvvovikConnectCenterConfig");
                try
                {
                    if (SCUtils.MyFileExists(EvvovikConnectCenterPath + "inlab.config"))
                    {
                        // The running helper is killed first so that it does not hold its config
                        // file while the file is replaced.
                        if (SCUtils.IsProcessOpen("EvvovikConnectCenter.exe"))
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: EvvovikConnectCenter.exe running, terminating");
                            SCUtils.KillProcess("EvvovikConnectCenter.exe");
                        }

                        //back it up
                        if (SCUtils.MyFileExists(EvvovikConnectCenterPath + "EvvovikConnectCenter.exe.config"))
                        {
                            // The current config is copied aside only when no backup exists yet,
                            // so repeated runs keep the first saved copy instead of overwriting it
                            // with an already swapped file.
                            if (!SCUtils.MyFileExists(EvvovikConnectCenterPath + "cerec.config"))
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Creating cerec.config");
                                File.Copy(EvvovikConnectCenterPath + "EvvovikConnectCenter.exe.config", EvvovikConnectCenterPath + "cerec.config");
                            }
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Removing old EvvovikConnectCenter.exe.config");
                            File.Delete(EvvovikConnectCenterPath + "EvvovikConnectCenter.exe.config");
                        }
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Copying inlab.config to EvvovikConnectCenter.exe.config");
                        // File.Copy without overwrite throws when the target exists, which is why
                        // the current EvvovikConnectCenter.exe.config is deleted before this copy.
                        File.Copy(EvvovikConnectCenterPath + "inlab.config", EvvovikConnectCenterPath + "EvvovikConnectCenter.exe.config");
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: inlab.config not found");
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the kill, backup or copy is logged, and the start step below
                    // still runs with whatever config is in place.
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in CopyEvvovikConnectCenterConfig");
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
            }

            // Starts the helper only if it is not already running, using its install folder as the
            // working directory.
            if (SCUtils.MyFileExists(EvvovikConnectCenterExe) && !SCUtils.IsProcessOpen("EvvovikConnectCenter.exe"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: starting EvvovikConnectCenter.exe");
                Process.Start(new ProcessStartInfo(EvvovikConnectCenterExe)
                {
                    WorkingDirectory = EvvovikConnectCenterPath
                });
            }
        }

        private bool AddFirewallExceptions()
        {
            // Runs once per instance: after a pass reaches the end of the try, later calls return
            // immediately. bResult starts true and no path sets it false, so the caller gets true
            // even after an exception is logged. In that case the done flag stays false, and the
            // next call tries all three rules again.
            if (m_bAddFirewallExceptionsDoneAlready) return true;
            bool bResult = true;
            string exepath = string.Empty;
            string results = string.Empty;
            try
            {
                // Each of the three executables gets an inbound allow rule named AppDirName plus
                // its own suffix. A missing executable is logged and skipped without stopping the
                // others.
                exepath = TrailingBackslash(m_InstallDir) + AppBaseName + ".exe";
                if (SCUtils.MyFileExists(exepath))
                {
                    results = "advfirewall firewall add rule name=\"" + AppDirName + " FWX\" dir=in action=allow program=\"" + exepath + "\" enable=yes";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AddFWExc: netsh " + results);
                    ExecuteCommandSync("netsh", results, false);
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AddFWExc: Executable does not exist: " + exepath);
                }
                exepath = TrailingBackslash(m_InstallDir) + "Service\\Service.exe";
                if (SCUtils.MyFileExists(exepath))
                {
                    results = "advfirewall firewall add rule name=\"" + AppDirName + " ServiceFWX\" dir=in action=allow program=\"" + exepath + "\" enable=yes";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AddFWExc: netsh " + results);
                    ExecuteCommandSync("netsh", results, false);
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AddFWExc: Executable does not exist: " + exepath);
                }
                exepath = TrailingBackslash(m_InstallDir) + "LicenseManager\\LicenseManager.exe";
                if (SCUtils.MyFileExists(exepath))
                {
                    results = "advfirewall firewall add rule name=\"" + AppDirName + " LicenseManagerFWX\" dir=in action=allow program=\"" + exepath + "\" enable=yes";
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AddFWExc: netsh " + results);
                    ExecuteCommandSync("netsh", results, false);
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AddFWExc: Executable does not exist: " + exepath);
                }
                m_bAddFirewallExceptionsDoneAlready = true;
                bResult = true;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in AddFirewallExceptions: netsh " + results);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return bResult;
        }

        private string AnyApplicationsRunning()
        {
            // Returns the first name in this fixed list whose process is running, or an empty
            // string when none is. The list order decides which name is reported when several are
            // running.
            ArrayList prodlist = new ArrayList() { "CEREC.exe", "CERECSW4.exe", "CEREC Connect.exe", "CERECConnect.exe", "CERECConnectSW.exe", "Evvovik Connect.exe", "EvvovikConnect.exe", "EvvovikConnectSW.exe", "CEREC Ortho.exe", "CERECOrtho.exe", "CERECOrthoSW.exe", "CEREC Premium.exe", "CERECPremium.exe", "CERECPremiumSW.exe", "CEREC Premium CAM.exe", "CERECPremiumCAM.exe", "CERECPremiumCAMSW.exe", "CEREC Premium Stack.exe", "CERECPremiumStack.exe", "CERECPremiumStackSW.exe", "inlab.exe", "inlabSW.exe", "inlab stack.exe", "inlabstack.exe", "inlabstackSW.exe", "inlab CAM.exe", "inlabCAM.exe", "inlabCAMSW.exe", "LicenseManager.exe" };
            foreach (string prod in prodlist)
            {
                if (SCUtils.IsProcessOpen(prod))
                {
                    return prod;
                }
            }
            return string.Empty;
        }

        private void ReplaceOldversionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Flips on each click. The detected install root is reused only when the box is on,
            // the detected policy is not "Uninstall" and this product's beta state matches the
            // detected one. Every other case clears the root, so SetupApplicationFolders then
            // works from an empty root.
            m_bReplaceOldversion = !m_bReplaceOldversion;
            if (m_bReplaceOldversion && (m_DetectedVersionPolicy != "Uninstall"))
            {
                if (m_bBetaProduct == m_bDetectedBetaProduct)
                {
                    m_InstallRoot = m_DetectedInstallRoot;
                }
                else
                {
                    m_InstallRoot = string.Empty;
                }
                SetupApplicationFolders();
            }
            else
            {
                m_InstallRoot = string.Empty;
                SetupApplicationFolders();
            }
        }

        /// <summary>
        /// Sets the box back to checked on every click, so the application itself can never be
        /// deselected.
        /// </summary>
        private void DeleteApplicationCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            //always uninstall application
            DeleteApplicationCheckBox.IsChecked = true;
        }

        private void DeleteDatadirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            // This handler and the ones after it copy their checkbox state into the matching
            // m_bUninstall flag, with a null IsChecked read as false.
            m_bUninstallData = (DeleteDatadirCheckBox.IsChecked == true);
        }

        private void DeleteTLibDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallTLib = (DeleteTLibDirCheckBox.IsChecked == true);
        }

        private void DeleteStackdataDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallStackdata = (DeleteStackdataDirCheckBox.IsChecked == true);
        }

        private void DeleteTLibBioDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallTLibBio = (DeleteTLibBioDirCheckBox.IsChecked == true);
        }

        private void DeleteCAMdatadirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallCAMdata = (DeleteCAMdatadirCheckBox.IsChecked == true);
        }

        private void DeleteCommonDatadirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallCommonData = (DeleteCommonDatadirCheckBox.IsChecked == true);
        }

        private void DeleteLogsDirCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallLogs = (DeleteLogsDirCheckBox.IsChecked == true);
        }

        private void DeleteRegistryCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            m_bUninstallDevicesRegistry = (DeleteRegistryCheckBox.IsChecked == true);
        }

        private void DeleteAllCheckBoxChecked_Click(object sender, RoutedEventArgs e)
        {
            // Only visible boxes are changed, so options hidden for this product keep their
            // earlier flag values.
            bool bchecked = (DeleteAllCheckBox.IsChecked == true);
            if (DeleteDatadirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteDatadirCheckBox.IsChecked = bchecked;
                m_bUninstallData = bchecked;
            }
            if (DeleteTLibBioDirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteTLibBioDirCheckBox.IsChecked = bchecked;
                m_bUninstallTLibBio = bchecked;
            }
            if (DeleteRegistryCheckBox.Visibility == Visibility.Visible)
            {
                DeleteRegistryCheckBox.IsChecked = bchecked;
                m_bUninstallDevicesRegistry = bchecked;
            }
            if (DeleteLogsDirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteLogsDirCheckBox.IsChecked = bchecked;
                m_bUninstallLogs = bchecked;
            }
            if (DeleteCommonDatadirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteCommonDatadirCheckBox.IsChecked = bchecked;
                m_bUninstallCommonData = bchecked;
            }
            if (DeleteCAMdatadirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteCAMdatadirCheckBox.IsChecked = bchecked;
                m_bUninstallCAMdata = bchecked;
            }
            if (DeleteTLibDirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteTLibDirCheckBox.IsChecked = bchecked;
                m_bUninstallTLib = bchecked;
            }
            if (DeleteStackdataDirCheckBox.Visibility == Visibility.Visible)
            {
                DeleteStackdataDirCheckBox.IsChecked = bchecked;
                m_bUninstallStackdata = bchecked;
            }
            // Forces the tab to re-measure at once so that the new check states show immediately.
            UninstallWelcomeTab.UpdateLayout();
        }


        private void HyperlinkOnMouseEnter(object sender, EventArgs e)
        {
            // Underlines the text on hover to look like a link. The leave handler clears it by
            // setting the decorations to null.
            this.NewsletterHyperLink.TextDecorations = TextDecorations.Underline;
        }

        private void HyperlinkOnMouseLeave(object sender, EventArgs e)
        {
            this.NewsletterHyperLink.TextDecorations = null;
        }

        private void ActivatePhotoFrame()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ActivatePhotoFrame");
            // The photo slideshow replaces the spinning wheel only when an image folder is set;
            // otherwise the wheel is shown. After the call exactly one of the two is visible.
            if (!String.IsNullOrEmpty(ProgressPhotoFrame.ImageFolder))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: PhotoFrame set to visible");
                this.InstallWheel.Visibility = System.Windows.Visibility.Hidden;
                this.ProgressPhotoFrame.Visibility = System.Windows.Visibility.Visible;
                // Parsed as a TimeSpan of ten seconds between images.
                ProgressPhotoFrame.Interval = TimeSpan.Parse("00:00:10");
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallWheel set to visible");
                this.InstallWheel.Visibility = System.Windows.Visibility.Visible;
                this.ProgressPhotoFrame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

    }
}
