/*
 * Drives the installer window's install, cleanup and licence-check steps, and wraps launching
 * external processes. StartInstall hands folder and feature variables to the bootstrapper engine
 * before triggering install and apply, and FinalizeInstall then removes bundle registration
 * entries and adds firewall exceptions. Next_Click moves between tabs using flags that
 * EvalLicenseCheck, the background licence tasks and the wait-for-runtime loop set and read. The
 * Execute* helpers share GetRedistExecutablePath, which looks for a named executable in the
 * payload, assembly and startup folders. Most failures are logged through the engine and turned
 * into empty strings, error strings or -1 rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{

    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Publishes the install folders and language to the engine as string variables, then runs
        /// the install command and starts apply. The variables are set before InstallCommand and
        /// StartApply so they already exist when the engine plans and applies. Each folder goes
        /// through TrailingBackslash, so the values end in a separator.
        /// </summary>
        private void StartInstall()
        {
            BootstrapperApp.AddStringVariable("UNINSTALLSTRING", BootstrapperApp.InstallerDirectory);
            BootstrapperApp.AddStringVariable("APP_LANGUAGE", m_AppLanguageCode);
            BootstrapperApp.AddStringVariable("INSTALLDIR", TrailingBackslash(m_InstallRoot));
            BootstrapperApp.AddStringVariable("PROGRAMFILESDIR", TrailingBackslash(m_InstallDir));
            BootstrapperApp.AddStringVariable("LICENSEMANAGERDIR", TrailingBackslash(m_LicenseManagerDir));
            BootstrapperApp.AddStringVariable("SERVICEDIR", TrailingBackslash(m_ServiceDir));
            BootstrapperApp.AddStringVariable("DATADIR", TrailingBackslash(m_DataDir));
            BootstrapperApp.AddStringVariable("TLIBBIODIR", TrailingBackslash(m_TLibBioDir));
            BootstrapperApp.AddStringVariable("CAMDATADIR", TrailingBackslash(m_CAMdataDir));
            BootstrapperApp.AddStringVariable("COMMONDATADIR", TrailingBackslash(m_CommonDataDir));
            // Built from the 64-bit program files folder plus the short company name, always
            // ending in a backslash.
            string connectCenterDir = TrailingBackslash(ProgramFiles64) + ShortCompanyName + "\\";
            BootstrapperApp.AddStringVariable("CONNECTCENTERDIR", connectCenterDir);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AppLanguageCode: " + m_AppLanguageCode);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: AppRegionCode: " + m_AppRegionCode);
            // Case-insensitive match on the product name: any name containing the checked text, in
            // any casing, selects the first feature, and every other name gets the default
            // feature.
            if (AppProductName.ToUpper().Contains("INLAB"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using inLab color feature in EvvovikConnectCenter");
                BootstrapperApp.AddStringVariable("CONNECTCENTERFEATURE", "EvvovikConnectCenterFeatureInLabColor");
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using default CEREC color feature in EvvovikConnectCenter");
                BootstrapperApp.AddStringVariable("CONNECTCENTERFEATURE", "EvvovikConnectCenterFeatureCERECColor");
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install before InstallCommand");
            IVM.InstallCommand.Execute(null);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install before StartApply");
            IVM.StartApply();
        }

        /// <summary>
        /// Runs once apply has ended. Cleanup of the bundle's registration entries happens whether
        /// or not apply succeeded, but firewall exceptions are added only on success.
        /// </summary>
        private void FinalizeInstall(bool appliedsuccessfully)
        {
            m_bInstallCompleted = true;
            // Web installer and patch runs drop this bundle's own entries, once only, guarded by
            // m_bRemoveThisBAEntriesDone. Every other case goes to the narrower cleanup, which
            // decides for itself from the uninstall and patch flags.
            if ((m_bWebInstaller || m_bPatchMode) && !m_bRemoveThisBAEntriesDone)
            {
                RemoveThisBAEntries();
            }
            else
            {
                RemoveUnnededBAEntriesOnExit();
            }
            if (appliedsuccessfully)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install finished successfully");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Restart required: " + IVM.IsRestartRequired.ToString());
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Install canceled: " + m_bInstallCanceled.ToString());
                AddFirewallExceptions();
            }
        }

        /// <summary>
        /// Covers four cases. An uninstall that is not a patch deletes the bundle entries and
        /// caches only when the product's uninstall key or its InstallLocation value is gone. A
        /// patch install deletes the patch and product entries, caches and dependencies. A patch
        /// uninstall and a normal install do nothing.
        /// </summary>
        private void RemoveUnnededBAEntriesOnExit()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveUnnededBAEntriesOnExit");
            if (m_bUninstallmode)
            {
                if (!m_bPatchMode)
                {
                    // Either a missing key or a missing InstallLocation value counts as the
                    // product no longer being installed.
                    if (!EvvovikProductManager.RegkeyExists("HKLM", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + ProductCode) || !EvvovikProductManager.RegvalueExists("HKLM", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + ProductCode, "InstallLocation", string.Empty))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No product regkey exists, deleting BAUninstall items");
                        // IgnoreUninstallCode is cleared before each group of deletions here and
                        // in RemoveThisBAEntries, so no code is skipped by them.
                        SPM.IgnoreUninstallCode = string.Empty;
                        SPM.DeleteBAUninstallEntries(BundleUniqueID, string.Empty, BundleUpgradeCode);
                        SPM.DeletePackageCache(BAUninstallCode);
                        SPM.DeletePackageCache(ProductCode);
                        return;
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Product uninstall regkey exists");
                    return;
                }
            }
            else if (m_bPatchMode)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Delete patch BAUninstall and ProductCode items");
                SPM.IgnoreUninstallCode = string.Empty;
                SPM.DeleteBAUninstallEntry(BAUninstallCode);
                SPM.DeletePackageCache(BAUninstallCode);
                SPM.DeleteDependencies(BAUninstallCode);
                SPM.DeleteBAUninstallEntry(ProductCode);
                SPM.DeletePackageCache(ProductCode);
                SPM.DeleteDependencies(ProductCode);
            }
        }

        /// <summary>
        /// Removes this bundle's uninstall entries, its package cache and its dependent record on
        /// the product. It then sets the done flag so FinalizeInstall does not repeat the removal.
        /// </summary>
        private void RemoveThisBAEntries()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveThisBAEntries");
            SPM.IgnoreUninstallCode = string.Empty;
            SPM.DeleteBAUninstallEntries(BundleUniqueID, BAUninstallCode, BundleUpgradeCode);
            SPM.DeletePackageCache(BAUninstallCode);
            SPM.DeleteProductDependentsBA(ProductCode, BAUninstallCode);
            m_bRemoveThisBAEntriesDone = true;
        }

        /// <summary>
        /// Picks the next step from the selected tab and the licence flags. The branches are tested
        /// in order and the first match wins; if none matches, both tab lists advance by one. Every
        /// branch ends in MainMenuLoop, except those that start background work and leave Next
        /// disabled until that work re-enables it.
        /// </summary>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            // When licence checking is switched off, all licence flags are forced true so later
            // steps treat the licence as satisfied, and the flow jumps straight to the install
            // tab.
            if (LicenseCheckTab.IsSelected && !m_bRunLicenseCheck)
            {
                m_bValidlicense = true;
                m_bDonglePresent = true;
                m_bDemolicense = true;
                m_bExecuteLCNow = false;
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }
            if (LicenseCheckResultTab.IsSelected && !m_bRunLicenseCheck)
            {
                m_bValidlicense = true;
                m_bDonglePresent = true;
                m_bDemolicense = true;
                m_bExecuteLCNow = false;
                m_bExecuteLMNow = false;
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }
            if (LicenseCheckResultTab.IsSelected && m_bLicenseCheckOK)
            {
                InstallTab.IsSelected = true;
                InstallDescription.IsSelected = true;
                MainMenuLoop();
                return;
            }
            // A dongle with only a demo licence may continue when the demo option is chosen. The
            // licence is then marked valid so the install proceeds.
            if (LicenseCheckResultTab.IsSelected && !m_bValidlicense && m_bDonglePresent && m_bDemolicense && m_bInstallDemoOption)
            {
                m_bValidlicense = true;
                m_bExecuteLCNow = false;
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }
            // Clears old results before starting the background check, because EvalLicenseCheck
            // waits for this list to become non-empty. Next is dimmed and disabled while the check
            // runs.
            if (m_bExecuteLCNow && m_bRunLicenseCheck)
            {
                m_LicenseCheckResult.Clear();
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                m_bExecuteLCNow = false;
                LicenseCheckExecutionTab.IsSelected = true;
                LicenseCheckExecutionDescription.IsSelected = true;
                BackgroundStart("LicenseCheck");
                return;
            }
            if (LicenseCheckResultTab.IsSelected && m_bExecuteLMNow)
            {
                Next.IsEnabled = false;
                Next.Opacity = 0.2;
                m_bExecuteLMNow = false;
                LicenseManagerExecutionTab.IsSelected = true;
                LicenseManagerExecutionDescription.IsSelected = true;
                // Topmost is dropped so the licence manager's own window can appear above the
                // installer.
                Topmost = false;
                BackgroundStart("LicenseManager");
                return;
            }
            // Stays on the install tab while previous-install removal is done but final cleanup is
            // not, instead of advancing the index.
            if (InstallTab.IsSelected && m_bRemovePreviousInstallComplete && !m_bFinalCleanupComplete)
            {
                InstallTab.IsSelected = true;
                MainMenuLoop();
                return;
            }
            MainMenu.SelectedIndex += 1;
            Description.SelectedIndex += 1;
            MainMenuLoop();
        }

        /// <summary>
        /// Asks the user to reboot. The installer is marked canceled and closed whether or not the
        /// user chose to reboot. Returns true after the dialog path runs, and false only if an
        /// exception was caught, which also cancels and closes.
        /// </summary>
        private bool ShowRebootNecessaryGMB()
        {
            try
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Showing RebootNecessary dialog");
                GenericMessageBox messageBox = new GenericMessageBox(LanguageManager.ResolveText("RebootNecessary"), MessageTypes.WarningMessage, ButtonTypes.YesQuit, AppProductName);
                messageBox.Owner = this;
                messageBox.ShowDialog();
                bool rebootSelected = messageBox.bButton1_Clicked;
                if (rebootSelected)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: User selected to reboot system");
                    // A RunOnce entry that starts Setup.exe from the current folder after the
                    // reboot is added only when that folder is not under the temp path.
                    if (!TrailingBackslash(Directory.GetCurrentDirectory()).ToUpper().Contains(Path.GetTempPath().ToUpper()))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Adding Setup.exe to RunOnce");
                        EvvovikProductManager.AddRegkeyEntry("HKCU", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce", AppProductName, TrailingBackslash(Directory.GetCurrentDirectory()) + "Setup.exe");
                    }
                    else
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Not adding RunOnce regentry for tempfolder");
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Reboot with: shutdown /t 0 /r /d P:4:2 /c \"" + LanguageManager.ResolveText("RebootInfo") + "\"");
                    // shutdown with /r and /t 0 restarts at once. /c passes the localized text as
                    // the shutdown comment. ExecuteCommandSync allows this command without a file
                    // check.
                    ExecuteCommandSync("shutdown", "/t 0 /r /d P:4:2 /c \"" + LanguageManager.ResolveText("RebootInfo") + "\"", false);
                }
                ((RootViewModel)DataContext).Canceled = true;
                IVM.CloseCommand.Execute(null);
                return true;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to show CodeMeter reboot dialog");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                ((RootViewModel)DataContext).Canceled = true;
                IVM.CloseCommand.Execute(null);
            }
            return false;
        }

        private void ShowNotClosingGMB()
        {
            try
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Showing NotClosing dialog");
                GenericMessageBox messageBox = new GenericMessageBox(LanguageManager.ResolveText("NotClosing"), MessageTypes.WarningMessage, ButtonTypes.OK, AppProductName) { Owner = this };
                messageBox.ShowDialog();
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to show NotClosing dialog");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs an executable directly, without cmd. When internalfolder is true the name is
        /// resolved through GetRedistExecutablePath; otherwise it must be an existing path. Returns
        /// "Error -1" if the file is not found, "Error -2" if starting fails, the captured output
        /// if waitforresult is set, and an empty string otherwise.
        /// </summary>
        public string ExecuteProcess(string command, string clparameter, bool internalfolder, bool waitforresult)
        {
            string result = string.Empty;
            string workingDir = string.Empty;
            string executable = string.Empty;
            if (internalfolder)
            {
                workingDir = GetRedistExecutablePath(command);
                if (string.IsNullOrEmpty(workingDir))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcess file not found: " + command);
                    return "Error -1";
                }
                // GetRedistExecutablePath returns a folder ending in a backslash, so one leading
                // backslash is dropped to avoid a doubled separator. For example, "\tool.exe"
                // found in "C:\pl\" gives "C:\pl\tool.exe".
                if (command.StartsWith("\\"))
                {
                    command = command.Substring(1);
                }
                executable = workingDir + command;
            }
            else
            {
                if (!SCUtils.MyFileExists(command))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcess file not found: " + command);
                    return "Error -1";
                }
                executable = command;
            }
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(executable);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + executable);
                startInfo.Arguments = clparameter;
                startInfo.RedirectStandardOutput = true;
                startInfo.UseShellExecute = false;
                // Only reached with an empty working folder on the external-path branch; system32
                // under the Windows folder is used then.
                if (string.IsNullOrEmpty(workingDir))
                {
                    workingDir = TrailingBackslash(Environment.GetEnvironmentVariable("windir")) + "system32\\";
                }
                startInfo.WorkingDirectory = workingDir;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                if (waitforresult)
                {
                    result = process.StandardOutput.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteProcess: " + executable);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                return "Error -2";
            }
            return result;
        }

        /// <summary>
        /// Runs a command through cmd /c and returns its standard output when waitforresult is set,
        /// otherwise an empty string. Exceptions are logged and also give an empty string.
        /// </summary>
        public string ExecuteCommandSync(string command, string clparameter, bool waitforresult)
        {
            string result = string.Empty;
            string arguments = string.Empty;
            string workingDir = string.Empty;
            bool checkFile = true;
            try
            {
                // Commands whose names start with these system tool names skip the file check, so
                // they are passed to cmd by name even when no file is found.
                if (command.ToUpper().StartsWith("SHUTDOWN") || command.ToUpper().StartsWith("NET") || command.ToUpper().StartsWith("NETSH"))
                {
                    checkFile = false;
                }
                // A name that is not an existing path is looked up in the redist folders. If the
                // lookup fails for a checked command, the method returns an empty string without
                // running anything.
                if (!SCUtils.MyFileExists(command))
                {
                    workingDir = GetRedistExecutablePath(command);
                    if (string.IsNullOrEmpty(workingDir))
                    {
                        if (checkFile)
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCommandSync file not found: " + command);
                            return result;
                        }
                    }
                    if (command.StartsWith("\\"))
                    {
                        command = command.Substring(1);
                    }
                    // For example, folder "C:\Pay Load\" and "tool.exe -x" give /c ""C:\Pay
                    // Load\tool.exe" -x". cmd strips the outer quote pair and keeps the inner
                    // quotes around the path with spaces.
                    arguments = "/c " + workingDir + command + " " + clparameter;
                    if (checkFile && (command.Contains(" ") || workingDir.Contains(" ")))
                    {
                        arguments = "/c \"\"" + workingDir + command + "\" " + clparameter + "\"";
                    }
                }
                else
                {
                    // An existing path runs from its own folder and is always quoted.
                    workingDir = Path.GetDirectoryName(command);
                    arguments = "/c \"" + command + "\" " + clparameter;
                }
                ProcessStartInfo startInfo = new ProcessStartInfo("cmd", arguments);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: cmd " + arguments);
                startInfo.RedirectStandardOutput = waitforresult;
                startInfo.UseShellExecute = false;
                // cmd cannot use a UNC path as its current directory, so UNC roots and mapped
                // network drives fall back to system32, as does an empty folder.
                if (string.IsNullOrEmpty(workingDir) || IsUNCPath(workingDir))
                {
                    workingDir = TrailingBackslash(Environment.GetEnvironmentVariable("windir")) + "system32\\";
                }
                startInfo.WorkingDirectory = workingDir;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                if (waitforresult)
                {
                    result = process.StandardOutput.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteCommandSync: " + arguments);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Runs a redist executable through cmd and returns its exit code. Returns -1 when the file
        /// is not found or starting fails.
        /// </summary>
        public int ExecuteCommandAndWaitForResult(string command, string clparameter)
        {
            string arguments = string.Empty;
            string workingDir = GetRedistExecutablePath(command);
            if (string.IsNullOrEmpty(workingDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCommandAndWaitForResult file not found: " + command);
                return -1;
            }
            if (command.StartsWith("\\"))
            {
                command = command.Substring(1);
            }
            arguments = "/c \"" + workingDir + command + "\" " + clparameter;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("cmd", arguments);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: cmd " + arguments);
                startInfo.RedirectStandardOutput = true;
                startInfo.UseShellExecute = false;
                startInfo.WorkingDirectory = workingDir;
                startInfo.CreateNoWindow = true;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                // Output is read to the end before WaitForExit so the child cannot block on a full
                // output pipe while this thread waits.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteCommandAndWaitForResult: " + arguments);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// Starts an existing executable from its own folder and returns at once, without waiting
        /// or reading output. A missing file is only logged.
        /// </summary>
        public void ExecuteProcessInstantly(string command, string clparameter)
        {
            if (!SCUtils.MyFileExists(command))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcessInstantly command does not exist: " + command);
                return;
            }
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + command + " " + clparameter);
                startInfo.Arguments = clparameter;
                startInfo.RedirectStandardOutput = false;
                startInfo.UseShellExecute = false;
                // DirectoryInfo is used on a file path here only to get Parent, the folder that
                // holds the executable.
                DirectoryInfo commandInfo = new DirectoryInfo(command);
                startInfo.WorkingDirectory = commandInfo.Parent.FullName;
                new Process() { StartInfo = startInfo }.Start();
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteProcessInstantly: " + command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs an executable from its own folder and returns everything it writes to standard
        /// output. Returns an empty string if the file does not exist or starting fails.
        /// </summary>
        public string ExecuteProcessAndWaitForResult(string command, string clparameter)
        {
            string result = string.Empty;
            // A leading backslash marks a name relative to the redist folders. If no folder holds
            // it, the name is left unchanged and the existence check below decides.
            if (command[0] == '\\')
            {
                string redistPath = GetRedistExecutablePath(command);
                if (!string.IsNullOrEmpty(redistPath))
                {
                    command = redistPath + command.Substring(1, command.Length - 1);
                }
            }
            if (!SCUtils.MyFileExists(command))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteProcessAndWaitForResult executable does not exist: " + command);
                return result;
            }
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + command + " " + clparameter);
                startInfo.Arguments = clparameter;
                startInfo.RedirectStandardOutput = true;
                startInfo.UseShellExecute = false;
                DirectoryInfo commandInfo = new DirectoryInfo(command);
                startInfo.WorkingDirectory = commandInfo.Parent.FullName;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();
                result = process.StandardOutput.ReadToEnd();
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in ExecuteProcessInstantly: " + command);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns true for roots that start with two backslashes, such as \\server\share\, and for
        /// drive letters whose DriveInfo reports a network drive. Returns false for empty input and
        /// any other root.
        /// </summary>
        public static bool IsUNCPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            string root = Path.GetPathRoot(path);
            if (root.StartsWith("\\\\"))
            {
                return true;
            }
            DriveInfo drive = new DriveInfo(root);
            if (drive.DriveType == DriveType.Network)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Blocks the UI thread until the runtime install is flagged complete or detected. Returns
        /// true once it is present; returns false after canceling and closing if the user declines
        /// to retry.
        /// </summary>
        private bool WaitForCodeMeterRuntimeInstalled()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WaitForCodeMeterRuntimeInstalled");
            if (m_bCodeMeterInstallCompleted || IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
            {
                return true;
            }
            int waited = 0;
            bool retry = true;
            while (!m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion) && retry)
            {
                waited = 0;
                // The two inner loops share one waited counter. Together they sleep at most 91
                // one-second steps per round: 0 to 90000 ms pass the "< 90001" test.
                while (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && waited < 90001)
                {
                    Thread.Sleep(1000);
                    waited += 1000;
                }
                // Only waits further when a background runtime install was started, signalled by
                // m_bCheckCodeMeterNow.
                while (m_bCheckCodeMeterNow && !m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion) && retry && waited < 90001)
                {
                    Thread.Sleep(1000);
                    waited += 1000;
                }
                if (!m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                {
                    GenericMessageBox messageBox = new GenericMessageBox(LanguageManager.ResolveText("CodeMeterFailure"), MessageTypes.ErrorMessage, ButtonTypes.Quit, AppProductName);
                    messageBox.Owner = this;
                    messageBox.ShowDialog();
                    // The first dialog button means retry, so any other close ends the loop with
                    // cancel and close.
                    retry = messageBox.bButton1_Clicked;
                    if (!retry)
                    {
                        ((RootViewModel)DataContext).Canceled = true;
                        IVM.CloseCommand.Execute(null);
                        return false;
                    }
                    // Starts the runtime installer again in the background only if it is not
                    // already running, and turns on the extra wait for the next round.
                    if (!SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && !m_bCodeMeterInstallCompleted && !IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                    {
                        BackgroundStart("CodeMeterRuntime64");
                        m_bCheckCodeMeterNow = true;
                    }
                }
                else
                {
                    m_bCheckCodeMeterNow = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first folder that holds exename, searching the payload folder, then the
        /// assembly folder, then the startup folder, always with a trailing backslash. Returns an
        /// empty string when exename is empty or the file is in none of them.
        /// </summary>
        private string GetRedistExecutablePath(string exename)
        {
            string redistPath = string.Empty;
            string startupPath = TrailingBackslash(System.Windows.Forms.Application.StartupPath);
            if (string.IsNullOrEmpty(exename))
            {
                return string.Empty;
            }
            // Strips every leading backslash but stops at one character, so a lone backslash stays
            // as it is.
            while (exename[0] == '\\' && exename.Length > 1)
            {
                exename = exename.Substring(1);
            }
            if (SCUtils.MyFileExists(TrailingBackslash(BootstrapperApp.PayloadDirectory) + exename))
            {
                redistPath = BootstrapperApp.PayloadDirectory;
            }
            else if (SCUtils.MyFileExists(TrailingBackslash(BootstrapperApp.AssemblyDirectory) + exename))
            {
                redistPath = BootstrapperApp.AssemblyDirectory;
            }
            else if (SCUtils.MyFileExists(startupPath + exename))
            {
                redistPath = startupPath;
            }
            else
            {
                return string.Empty;
            }
            return TrailingBackslash(redistPath);
        }

        /// <summary>
        /// Turns the licence-check output lines into the dongle, licence and demo flags, then shows
        /// the matching result controls. It resets the flags first so an earlier evaluation cannot
        /// leak in, and clears the result list when done.
        /// </summary>
        private void EvalLicenseCheck()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: EvalLicenseCheck");
            bool argesDongleFound = false;
            bool licenseValid = false;
            bool donglePresent = false;
            bool demoLicense = false;
            bool offerDemo = false;
            m_bLicenseCheckOK = false;
            m_bValidlicense = false;
            m_bDonglePresent = false;
            m_bDemolicense = false;
            int waited = 0;
            // Waits up to 11 one-second steps for the background check to stop running, then up to
            // 21 more for at least one result line to appear.
            for (; m_bLicenseCheckRunning && waited < 10001; waited += 1000)
            {
                Thread.Sleep(1000);
            }
            waited = 0;
            for (; m_LicenseCheckResult.Count == 0 && waited < 20001; waited += 1000)
            {
                Thread.Sleep(1000);
            }
            foreach (string line in m_LicenseCheckResult)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LC returned: " + line);
                if (line.ToUpper().Contains("ARGES DONGLE"))
                {
                    argesDongleFound = true;
                }
                // This error prefix means no dongle was found; it stops the scan with both the
                // licence and dongle flags false.
                if (line.StartsWith("Fehler: Kein(e) Evvovik Dongle gefunden"))
                {
                    licenseValid = false;
                    donglePresent = false;
                    break;
                }
                donglePresent = true;
                // A line is valid for a parameter set only if every space- or newline-separated id
                // in that set appears in the line as "id:1". For example, set "100 200" and line
                // "100:1 200:0" give false. Scanning stops at the first line and set that pass.
                foreach (string parameters in LicenseCheckParametersList)
                {
                    if (parameters.Contains("3740"))
                    {
                        if (AppBaseName == "CEREC" || AppBaseName == "CEREC Premium" || AppBaseName == "CEREC Premium CAM" || AppBaseName == "CEREC Ortho" || AppBaseName == "CEREC Connect" || AppBaseName == "Evvovik Connect")
                        {
                            demoLicense = line.Contains("3740:1");
                        }
                    }
                    if (parameters.Contains("3742"))
                    {
                        if (AppBaseName == "inLab" || AppBaseName == "inLab CAM" || AppBaseName == "inLab Stack")
                        {
                            demoLicense = line.Contains("3742:1");
                        }
                    }
                    // In BETA protection mode this id decides the demo flag, overriding the
                    // product-based checks above for the same set.
                    if (ProtectionSetting.Equals("BETA"))
                    {
                        demoLicense = line.Contains("3999:1");
                    }
                    licenseValid = true;
                    string[] separators = new string[] { " ", Environment.NewLine };
                    string[] licenseIds = parameters.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string licenseId in licenseIds)
                    {
                        if (parameters.Contains(licenseId))
                        {
                            licenseValid = licenseValid && line.Contains(licenseId + ":1");
                        }
                    }
                    if (licenseValid)
                    {
                        break;
                    }
                }
                if (licenseValid)
                {
                    break;
                }
            }
            m_LicenseCheckResult.Clear();
            m_bDonglePresent = donglePresent;
            m_bValidlicense = licenseValid;
            m_bDemolicense = demoLicense;
            // A demo offer needs a dongle with a demo licence but no full licence. The web
            // installer hides the demo controls even then.
            offerDemo = !licenseValid && donglePresent && demoLicense;
            if (offerDemo)
            {
                DemoInstruction.Visibility = Visibility.Visible;
                DemoOptionCheckBox.Visibility = Visibility.Visible;
                DemoOptionCheckBox.IsChecked = m_bInstallDemoOption;
                DemoDescription.IsSelected = true;
                LicenseCheckCheckBox2.Visibility = Visibility.Hidden;
                LicenseCheckCheckBox2.IsChecked = false;
                if (m_bWebInstaller)
                {
                    DemoInstruction.Visibility = Visibility.Hidden;
                    DemoOptionCheckBox.Visibility = Visibility.Hidden;
                }
            }
            else if (!m_bValidlicense)
            {
                // A failed licence with a dongle, or with the other dongle marker seen in the
                // output, and no demo licence, shows the second confirmation checkbox. That
                // checkbox is hidden for the web installer.
                if (m_bDonglePresent || argesDongleFound)
                {
                    if (!m_bDemolicense)
                    {
                        LicenseCheckCheckBox2.Visibility = Visibility.Visible;
                        LicenseCheckCheckBox2.IsChecked = false;
                        LicenseCheckResultFailDescriptionNoDemo.IsSelected = true;
                        DemoInstruction.Visibility = Visibility.Hidden;
                        DemoOptionCheckBox.Visibility = Visibility.Hidden;
                        DemoOptionCheckBox.IsChecked = false;
                        if (m_bWebInstaller)
                        {
                            LicenseCheckCheckBox2.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
            // No licence and no dongle sends the user back to the licence-check tab. Next is
            // re-enabled there, and the result controls below are left unchanged.
            if (!licenseValid && !donglePresent)
            {
                m_bValidlicense = false;
                m_bDonglePresent = false;
                m_bDongleChecked = true;
                LicenseCheckTab.IsSelected = true;
                Next.IsEnabled = true;
                Next.Opacity = 1d;
                return;
            }
            // The check counts as passed only with both a valid licence and a dongle. Next_Click
            // reads this flag to skip straight to install.
            m_bLicenseCheckOK = m_bValidlicense && m_bDonglePresent;
            if (m_bLicenseCheckOK)
            {
                DemoInstruction.Visibility = Visibility.Hidden;
                DemoOptionCheckBox.Visibility = Visibility.Hidden;
                DemoOptionCheckBox.IsChecked = false;
                LicenseCheckCheckBox2.Visibility = Visibility.Hidden;
                LicenseCheckCheckBox2.IsChecked = false;
            }
            LicenseCheckResultNoDongle.Visibility = Visibility.Collapsed;
            LicenseCheckResultOK.Visibility = m_bValidlicense ? Visibility.Visible : Visibility.Collapsed;
            LicenseCheckResultFailed1.Visibility = !m_bValidlicense ? Visibility.Visible : Visibility.Collapsed;
            LicenseCheckResultFailed2.Visibility = !m_bValidlicense ? Visibility.Visible : Visibility.Collapsed;
            Next.IsEnabled = true;
            Next.Opacity = 1d;
        }
    }
}
