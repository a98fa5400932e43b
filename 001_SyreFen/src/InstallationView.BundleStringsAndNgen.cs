/*
 * Reads the bundle's string variables into this window's fields and flags, maps a culture name to
 * a region code, handles the close of the final screen, and runs native image generation over the
 * installed files. InitBundleStrings fills fields through GetBundleString, and the flags it
 * derives are mirrored into the view model (IVM) for the directory pages.
 * InstallPropertyChangedEventHandler watches view-model changes and starts "FinalCleanUp" in the
 * background once, guarded by m_bFinalized under a lock. CloseScreenClick cleans up bundle entries
 * and schedules self-deletion of a temp-extracted copy. It then may start the installed
 * application or offer a reboot before executing the close command. The two NGEN methods write
 * NGENBatch.cmd into the install directory, which deletes itself as its last line, run it hidden
 * with output redirected, and wait a bounded time for it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Threading;

using Forms = System.Windows.Forms;

namespace SyreFen
{
    public partial class InstallationView : Window
    {
        #region Methods

        /// <summary>
        /// Replaces the culture name held in m_DetectedAppRegionCode with a three-digit code
        /// string, in place, so it must run after that field holds a culture name. Calling it a
        /// second time sends the already mapped value through the default branch, so "276" would
        /// become "840".
        /// </summary>
        private void MapRegionCodes()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: MapRegionCodes");

            // The registry key check wins over the detected culture: if the key exists under HKLM,
            // the result is "392" whatever culture was detected.
            if (EvvovikProductManager.RegkeyExists("HKLM", @"SOFTWARE\Evvovik Dental Systems\CADCAM\Licensing\Japan0"))
            {
                m_DetectedAppRegionCode = "392";
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: MapRegionCodes - JapanHW detected");
            }
            else
            {
                switch (m_DetectedAppRegionCode)
                {
                    case "de-DE":
                    {
                        m_DetectedAppRegionCode = "276";
                        break;
                    }
                    case "ja-JP":
                    {
                        m_DetectedAppRegionCode = "392";
                        break;
                    }
                    case "ko-KR":
                    {
                        m_DetectedAppRegionCode = "410";
                        break;
                    }
                    case "ru-RU":
                    {
                        m_DetectedAppRegionCode = "643";
                        break;
                    }
                    case "zh-TW":
                    {
                        m_DetectedAppRegionCode = "158";
                        break;
                    }
                    case "en-US":
                    {
                        m_DetectedAppRegionCode = "840";
                        break;
                    }
                    case "zh-CN":
                    {
                        m_DetectedAppRegionCode = "156";
                        break;
                    }
                    case "pt-BR":
                    {
                        m_DetectedAppRegionCode = "076";
                        break;
                    }
                    case "en-GB":
                    {
                        m_DetectedAppRegionCode = "826";
                        break;
                    }
                    case "es-ES":
                    {
                        m_DetectedAppRegionCode = "724";
                        break;
                    }
                    case "fr-FR":
                    {
                        m_DetectedAppRegionCode = "250";
                        break;
                    }
                    case "it-IT":
                    {
                        m_DetectedAppRegionCode = "380";
                        break;
                    }
                    // Any culture not listed, including an empty string or an already mapped code,
                    // falls back to "840", the same value as "en-US".
                    default:
                    {
                        m_DetectedAppRegionCode = "840";
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the engine's string variable as text, or an empty string when the bundle does
        /// not define it, so callers can call ToUpper and compare without null checks. Each lookup
        /// writes the name and value to the bundle log, so whatever these variables hold appears
        /// there verbatim.
        /// </summary>
        private string GetBundleString(string varname)
        {
            if (BootstrapperApp.Model.Engine.StringVariables.Contains(varname))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InitVariable " + varname + "=" + BootstrapperApp.Model.Engine.StringVariables[varname]);
                return BootstrapperApp.Model.Engine.StringVariables[varname].ToString();
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Bundle variable not found: " + varname);
            return "";
        }

        /// <summary>
        /// Copies bundle variables into fields and derives boolean flags from them. A yes/no
        /// variable counts as true only when its text equals "TRUE" in any letter case, so a
        /// missing variable (empty string) yields false. Code that reads these fields or the IVM
        /// directory flags depends on this having run first.
        /// </summary>
        private void InitBundleStrings()
        {
            RebootPending = GetBundleString("RebootPending");

            PatchMode = GetBundleString("PatchMode");
            // Example: "true" or "True" gives m_bPatchMode true; "1", "yes" or an empty value
            // gives false.
            m_bPatchMode = (PatchMode.ToUpper() == "TRUE");

            UpdateMode = GetBundleString("UpdateMode");
            m_bUpdateMode = (UpdateMode.ToUpper() == "TRUE");

            DisplayName = GetBundleString("DisplayName");
            AppName = GetBundleString("AppName");
            AppBaseName = GetBundleString("AppBaseName");

            AppProductName = GetBundleString("AppProductName");
            // Substring match on the upper-cased product name, so a marker anywhere in the name
            // counts. This method only ever sets m_bWebInstaller to true, never to false; the flag
            // later makes CloseScreenClick call RemoveThisBAEntries.
            if (AppProductName.ToUpper().Contains("SIRONACONNECTCENTER") || AppProductName.ToUpper().Contains("WEBINSTALL"))
            {
                m_bWebInstaller = true;
            }

            // Products whose name contains one of these three markers hide the data directory; for
            // all others m_bDataDirShow keeps the value it already had.
            if (AppProductName.ToUpper().Contains("CERECPREMIUMCAM") || AppProductName.ToUpper().Contains("INLABCAM") || AppProductName.ToUpper().Contains("ORTHO"))
            {
                m_bDataDirShow = false;
            }

            AppCabName = GetBundleString("AppCabName");
            AppDirName = GetBundleString("AppDirName");
            AppFullName = GetBundleString("AppFullName");
            // The leading space means the marker must follow a space: "App 5.0 Beta" matches,
            // "AppBeta" does not. Contains also matches a word that merely starts with the marker.
            // Both beta markers set the same flag.
            if (AppFullName.ToUpper().Contains(" BETA"))
            {
                m_bBetaProduct = true;
            }
            if (AppFullName.ToUpper().Contains(" IDS"))
            {
                m_bBetaProduct = true;
            }
            if (AppFullName.ToUpper().Contains(" RC"))
            {
                m_bRCProduct = true;
            }

            BaseVersion = GetBundleString("BaseVersion");
            BaseFullVersion = GetBundleString("BaseFullVersion");
            BuildVersion = GetBundleString("BuildVersion");
            OverflowBV = GetBundleString("OverflowBV");
            CompanyName = GetBundleString("CompanyName");
            ShortCompanyName = GetBundleString("ShortCompanyName");
            BAInstallerVersion = GetBundleString("BAInstallerVersion");
            CompressedSelfextract = GetBundleString("CompressedSelfextract");
            ProductCode = GetBundleString("ProductCode");
            UpgradeCode = GetBundleString("UpgradeCode");
            ProviderKey = GetBundleString("WixBundleProviderKey");
            BundleUniqueID = GetBundleString("BundleUniqueID");
            BundleUpgradeCode = GetBundleString("BundleUpgradeCode");
            LicenseCheckParameters = GetBundleString("LicenseCheckParameters");
            // Only a value of exactly "0" turns the license check off; any other value, including
            // an empty one, leaves m_bRunLicenseCheck as it was.
            if (LicenseCheckParameters == "0")
            {
                m_bRunLicenseCheck = false;
            }
            LicenseCheckParameters_Beta = GetBundleString("LicenseCheckParameters_Beta");
            if (LicenseCheckParameters == "0")
            {
                m_bRunLicenseCheck = false;
            }
            ACReaderCheck = GetBundleString("ACReaderCheck");
            ProtectionSetting = GetBundleString("ProtectionSetting");
            SiConfigVersion = GetBundleString("SiConfigVersion");

            // Protection Setting = Beta does overrides
            if (ProtectionSetting.ToUpper() == "BETA")
            {
                // When ProtectionSetting is "BETA" in any case, the beta parameters replace the
                // normal ones. This runs after the "0" checks, so m_bRunLicenseCheck reflects the
                // normal parameters, not the beta ones.
                LicenseCheckParameters = LicenseCheckParameters_Beta;
            }


            // Display TLib Directory
            TLibRequired = GetBundleString("TLibRequired");
            m_bTLibDirShow = (TLibRequired.ToUpper() == "TRUE");
            // The flag is mirrored into the view model so the bound UI can show or hide the
            // matching directory field.
            IVM.IsTLibRequired = m_bTLibDirShow;

            // Display TLibBio Directory
            TLibBioRequired = GetBundleString("TLibBioRequired");
            m_bTLibBioDirShow = (TLibBioRequired.ToUpper() == "TRUE");
            IVM.IsTLibBioRequired = m_bTLibBioDirShow;

            // Display Data Directory
            DataRequired = GetBundleString("DataRequired");
            // The Data and Service flags are stored only on the view model, with no local field.
            IVM.IsDataRequired = (DataRequired.ToUpper() == "TRUE");

            // Display CommonData Directory
            CommonDataRequired = GetBundleString("CommonDataRequired");
            m_bCommonDataDirShow = false;
            IVM.IsCommonDataRequired = m_bCommonDataDirShow;

            // Display CAMdata Directory
            CAMdataRequired = GetBundleString("CAMdataRequired");
            m_bCAMdataDirShow = (CAMdataRequired.ToUpper() == "TRUE");
            IVM.IsCAMdataRequired = m_bCAMdataDirShow;

            // Display Service Directory
            ServiceRequired = GetBundleString("ServiceRequired");
            IVM.IsServiceRequired = (ServiceRequired.ToUpper() == "TRUE");

            RunNGEN = GetBundleString("RunNGEN");
            m_bRunNGEN = (RunNGEN.ToUpper() == "TRUE");

            ShowNewsletter = GetBundleString("ShowNewsletter");
            m_bShowNewsletter = (ShowNewsletter.ToUpper() == "TRUE");

            ProductAppLanguages = GetBundleString("ProductAppLanguages");

            WebInstallProduct = GetBundleString("WebInstallProduct");
            WebInstallProductVersion = GetBundleString("WebInstallProductVersion");

            WixBundleLastUsedSource = GetBundleString("WixBundleLastUsedSource");
            WixBundleOriginalSource = GetBundleString("WixBundleOriginalSource");
            WixBundleOriginalSourceFolder = GetBundleString("WixBundleOriginalSourceFolder");
        }

        /// <summary>
        /// Close handler of the final screen, run at most once. In order, it minimizes the window
        /// on old Windows versions, then removes bundle entries and schedules deletion of a
        /// temp-extracted copy. In interactive mode it then either starts the installed app or asks
        /// for a reboot. Last, it refreshes the tray and executes the close command.
        /// </summary>
        private void CloseScreenClick(object sender, RoutedEventArgs e)
        {
            if (m_bCloseScreenClicked)
            {
                return;
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CloseScreenClick");
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartAppCheck=" + m_bStartAppCheck);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallCompleted=" + m_bInstallCompleted);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: IsRestartRequired=" + IVM.IsRestartRequired);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RebootCheck=" + m_bRebootCheck);
            
            // Set before any cleanup so that every later call returns at the top, even if a step
            // below throws.
            m_bCloseScreenClicked = true;

 
            OperatingSystem osver = System.Environment.OSVersion;
            Version osv = osver.Version;
            // Passes when major is above 6, or major is 6 with minor above 1: version 6.1 takes
            // the minimize branch, while 6.2 or 10.0 only logs.
            if ((osver.Version.Major > 6) || ((osver.Version.Major == 6) && (osver.Version.Minor > 1)))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Windows version > Win 7 SP1");
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Minimizing Window");
                // minimize is required for XP SP3 systems if setup should start an app but not for Windows 7 or higher, indeed, it is even possible to minimize after window close situation
                this.Dispatcher.Invoke((Action)(() =>
                {
                    // Dispatcher.Invoke runs this on the window's thread and blocks until it is
                    // done. A window that still needs a restart is left as it is, since the reboot
                    // question below may follow.
                    if (WindowState != WindowState.Minimized && !(IVM.IsRestartRequired))
                    {
                        WindowState = WindowState.Minimized;
                    }
                }));
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: After WindowState.Minimized");

            // Web installers and patch-mode runs remove this bundle's own entries once, guarded by
            // m_bRemoveThisBAEntriesDone; every other run, and any repeat, removes only entries no
            // longer needed.
            if ((m_bWebInstaller || m_bPatchMode) && !m_bRemoveThisBAEntriesDone)
            {
                RemoveThisBAEntries();
            }
            else
            {
                RemoveUnnededBAEntriesOnExit();
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: After RemoveUnnededBAEntriesOnExit");

            // Runs before the app start or reboot branch, so the self-delete script is already
            // running in the background when the window closes.
            DeleteExtractedDownloadVersion();

            // when not silent, closing has to executed as reaction on the "Installation Succeeded" message box
            if (!BootstrapperApp.IsSilentMode)
            {
                // Starting the app needs the start-app check, a completed install and no pending
                // restart. The path is the install directory with a trailing backslash plus
                // AppName plus ".exe"; for example "C:\App" and "Foo" give "C:\App\Foo.exe".
                if (m_bStartAppCheck && m_bInstallCompleted && !(IVM.IsRestartRequired))
                {
                    string filespec = TrailingBackslash(m_InstallDir) + AppName + ".exe";
                    // If the executable is missing, nothing is started and closing continues
                    // without a message.
                    if (SCUtils.MyFileExists(filespec))
                    {
                        ProcessStartInfo pi = new ProcessStartInfo(filespec);
                        // working dir needed for *.config sized window for example
                        pi.WorkingDirectory = m_InstallDir;
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Starting application executable: " + filespec);
                        Process.Start(pi);
                    }
                }
                else if (m_bInstallCompleted && IVM.IsRestartRequired && m_bRebootCheck)
                {
                    // Reached only when the install completed, a restart is needed and the reboot
                    // check is on. The code treats a click on button 1 as agreement to reboot; any
                    // other answer falls through to the normal close path.
                    GenericMessageBox mb = new GenericMessageBox(LanguageManager.ResolveText("ConfirmRestartSystem"), MessageTypes.ErrorMessage, ButtonTypes.YesNo, AppProductName);
                    mb.Owner = this;
                    mb.ShowDialog();    //somehow also synchronizes on the mb.Close()
                    bool reboot = mb.bButton1_Clicked;
                    if (reboot)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Reboot with: shutdown /t 0 /r /d P:4:2 /c \"" + (LanguageManager.ResolveText("RebootInfo")) + "\"");
                        // rebooting right from here did not work
                        ExecuteCommandSync("shutdown", "/t 0 /r /d P:4:2 /c \"" + (LanguageManager.ResolveText("RebootInfo")) + "\"", false);
                        IVM.CloseCommand.Execute(null);
                        return;
                    }
                }
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Before RefreshTrayArea");
            // Tray refresh failures are only logged, so the close command below still runs.
            try
            {
                this.RefreshTrayArea();
            }
            catch (Exception exc)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to RefreshTrayArea");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + exc.Message);
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CloseCommand.Execute");
            IVM.CloseCommand.Execute(null);
        }

        /// <summary>
        /// Left-button presses on the main grid drag the window; once DragMove returns,
        /// BringLMWindowToFront runs. Presses with any other button are marked handled so they go
        /// no further.
        /// </summary>
        private void MainGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                BringLMWindowToFront();
            }
            else e.Handled = true;
        }

        /// <summary>
        /// Runs on every view-model property change. The lock serializes calls so m_bApplyComplete,
        /// m_bAppliedBefore and m_bFinalized are read and set together, and FinalCleanUp starts
        /// once per window, on the first change that marks applying as complete.
        /// </summary>
        private void InstallPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            lock (this)
            {
                if (e.PropertyName.Contains("IsApplying"))
                {
                    // Applying counts as complete when the state is not Applying, IsApplying is
                    // false, or the install was canceled. For example, state Applying with
                    // IsApplying true and no cancel gives false; any other combination gives true.
                    bool applystate = (IVM.InstallationState == InstallationState.Applying);
                    m_bApplyComplete = !applystate || !(IVM.IsApplying) || m_bInstallCanceled; // for cancel apply infinity has shown in display if only not (IVM.IsApplying) would have been used
                }
                // Substring match, so any property name containing "Applied", "InstallCompleted"
                // or "Failed" counts. Only the first such event sets completion; m_bAppliedBefore
                // stops later ones from setting it again.
                if (e.PropertyName.Contains("Applied") || e.PropertyName.Contains("InstallCompleted") || e.PropertyName.Contains("Failed"))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallPropertyChangedEventHandler Applied, InstallCompleted or Failed");
                    // in patch mode InstallComplete is twice to observe
                    if (!(m_bAppliedBefore))
                    {
                        m_bAppliedBefore = true;
                        m_bApplyComplete = true;
                    }
                }
                // m_bFinalized ensures FinalCleanUp is started at most once, even when several
                // events mark completion.
                if (m_bApplyComplete && !m_bFinalized)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: InstallPropertyChangedEventHandler ApplyComplete");
                    m_bFinalized = true;
                    this.BackgroundStart("FinalCleanUp");
                }
            }
        }

        /// <summary>
        /// Acts only when this process was started from under the temp folder, using a
        /// case-insensitive prefix test; for example "%TEMP%\abc\" starts with "%TEMP%\". It writes
        /// a cmd script into the temp folder that deletes Installer.exe and its folder, then starts
        /// the script hidden without waiting. The script retries because those files stay locked
        /// while this process runs. From any other location, nothing happens.
        /// </summary>
        private void DeleteExtractedDownloadVersion()
        {
            string curdir = TrailingBackslash(Forms.Application.StartupPath);
            string tempdir = System.IO.Path.GetTempPath();

            // only delete the process is on the correct stack
            if (curdir.ToUpper().StartsWith(tempdir.ToUpper()))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DeleteExtractedDownloadVersion in currentdir=" + curdir + " tempdir=" + tempdir);
                // create a cmd file to delete the file
                string cmdfilepath = TrailingBackslash(System.IO.Path.GetTempPath()) + "InstallerSelfDelete.cmd";
                if (SCUtils.MyFileExists(cmdfilepath))
                {
                    System.IO.File.Delete(cmdfilepath);
                }

                using (StreamWriter cmdfile = System.IO.File.CreateText(cmdfilepath))
                {
                    // del installer.exe until it is removed, repeat until it is really removed;
                    // sometimes "Access is denied"
                    cmdfile.WriteLine(":Repeat");
                    // This loop has no limit: it repeats until Installer.exe is gone, which in
                    // effect waits for this process to exit and release the file. Only the file
                    // named Installer.exe is targeted, whatever the running executable is called.
                    cmdfile.WriteLine("del \"" + curdir + "Installer.exe\"");
                    cmdfile.WriteLine("if exist \"" + curdir + "Installer.exe\" goto :Repeat");

                    // remove own subdir from inside of the executing temp directory and subdirs inside also, repeat rmdir until xythe rmdir is successful
                    cmdfile.WriteLine("set /a attempts=0");
                    cmdfile.WriteLine(":Repeat2");
                    // rmdir /s /q removes the folder tree without prompting. timeout 2 pauses
                    // about two seconds between attempts, and the counter stops after 500
                    // attempts, about 1000 seconds, jumping to the self-delete step.
                    cmdfile.WriteLine("rmdir \"" + curdir + "\" /s /q");
                    cmdfile.WriteLine("timeout 2");
                    cmdfile.WriteLine("set /a attempts=%attempts%+1");
                    cmdfile.WriteLine("if %attempts% GEQ 500 goto :Repeat3");  // max like 16 minutes
                    cmdfile.WriteLine("if exist \"" + curdir + "\" goto :Repeat2");

                    // finally delete this file
                    cmdfile.WriteLine(":Repeat3");
                    // cmd reads a batch file line by line as it runs, so deleting the script is
                    // placed as its last line.
                    cmdfile.WriteLine("del \"" + cmdfilepath + "\" /f");

                    cmdfile.Flush();
                    cmdfile.Close();
                }

                ProcessStartInfo cmdpi = new ProcessStartInfo(cmdfilepath);
                cmdpi.WindowStyle = ProcessWindowStyle.Hidden;
                cmdpi.WorkingDirectory = tempdir;
                cmdpi.CreateNoWindow = true;

                // The script is not waited on; it must outlive this process so its delete loops
                // can succeed.
                Process.Start(cmdpi);
            }
        }

        /// <summary>
        /// Writes NGENBatch.cmd into the install directory, with one "ngen install" line for each
        /// qualifying exe or dll that AddNGENFiles finds in the tree, followed by a line that
        /// deletes the script. It then runs the script hidden and waits. If the install directory
        /// is empty or missing, or ngen.exe is not found at the fixed path, it only logs.
        /// </summary>
        private void CreateNGENBatch()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateNGENBatch in installdir=" + m_InstallDir);

            if (!string.IsNullOrEmpty(m_InstallDir) && SCUtils.MyDirExists(m_InstallDir))
            {
                string cmdfile = TrailingBackslash(m_InstallDir) + "NGENBatch.cmd";
                if (SCUtils.MyFileExists(cmdfile))
                {
                    System.IO.File.Delete(cmdfile);
                }

                // Only the 64-bit v4.0.30319 ngen under %windir% is used; when it is absent, no
                // script is written and nothing is compiled.
                string ngenpath = TrailingBackslash(System.Environment.GetEnvironmentVariable("windir")) + @"Microsoft.NET\Framework64\v4.0.30319\ngen.exe";
                if (SCUtils.MyFileExists(ngenpath))
                {
                    using (StreamWriter sw = System.IO.File.CreateText(cmdfile))
                    {
                        AddNGENFiles(sw, m_InstallDir, ngenpath, true);
                        sw.WriteLine("del \"" + cmdfile + "\" /f");

                        sw.Flush();
                        sw.Close();
                    }

                    ProcessStartInfo pi = new ProcessStartInfo(cmdfile);

                    pi.FileName = cmdfile; // content needed here for argument
                    pi.WindowStyle = ProcessWindowStyle.Hidden;
                    pi.WorkingDirectory = m_InstallDir;
                    pi.CreateNoWindow = true;
                    pi.Arguments = string.Empty;
                    // UseShellExecute must be false for stdout and stderr to be redirected;
                    // Windows still runs a .cmd file name through cmd.
                    pi.UseShellExecute = false;
                    pi.RedirectStandardOutput = true;
                    pi.RedirectStandardError = true;

                    Process p = new Process();
                    p.StartInfo = pi;

                    StringBuilder result = new StringBuilder();
                    StringBuilder error = new StringBuilder();
                    // Scope for process handler
                    using (AutoResetEvent outputWaitHandle = new AutoResetEvent(false))
                    {
                        // Scope for error handler
                        using (AutoResetEvent errorWaitHandle = new AutoResetEvent(false))
                        {
                            // Each handler receives null Data once its stream ends, which sets the
                            // matching event so the waits below know all output has been read.
                            // Lines from stdout collect in result and lines from stderr in error.
                            p.OutputDataReceived += (sender, e) =>
                            {
                                if (e.Data == null)
                                {
                                    outputWaitHandle.Set();
                                }
                                else result.AppendLine(e.Data);
                            };
                            p.ErrorDataReceived += (sender, e) =>
                            {
                                if (e.Data == null)
                                {
                                    errorWaitHandle.Set();
                                }
                                else error.AppendLine(e.Data);
                            };

                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + cmdfile);
                            // Execute the process
                            try
                            {
                                if (p.Start())
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process started: " + p.ProcessName + " ID: " + p.Id);
                                }
                                else
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process not started");
                                }
                                // Asynchronous reading can begin only after Start; from then on
                                // the handlers above receive the lines as they arrive.
                                p.BeginOutputReadLine();
                                p.BeginErrorReadLine();
                            }
                            catch (Exception processexc)
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while executing: " + cmdfile);
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + processexc.Message);
                            }
                            // Up to three waits of 90001 ms each, checked in order and
                            // short-circuited, so the worst case is about 270 seconds. The first
                            // wait that times out skips the rest and takes the timed-out branch,
                            // and the script is left running. On success the collected stderr text
                            // is logged, which is empty on a clean run.
                            if (p.WaitForExit(90001) && outputWaitHandle.WaitOne(90001) && errorWaitHandle.WaitOne(90001))
                            {
                                // Process completed.
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Execution finished: " + error);
                            }
                            else
                            {
                                // Timed out.
                                int ngentimeout = 90001 / 100;
                                // 90001 / 100 in integer arithmetic gives 900, which is the number
                                // written to the log.
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Execution timed out after " + ngentimeout);
                            }
                        }
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateNGENBatch End");
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: NGEN.exe does not exist at: " + ngenpath);
                }
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateNGENBatch installdir does not exist: " + m_InstallDir);
            }
        }

        /// <summary>
        /// Appends ngen install lines for the subdirectories of path first (depth-first, when
        /// recursive) and then for its own files. It returns at once for an empty or missing path
        /// and for paths shorter than four characters such as "C:\", so a drive root is never
        /// scanned. A directory that cannot be listed is logged and skipped, so the rest of the
        /// tree is still processed.
        /// </summary>
        private void AddNGENFiles(StreamWriter sw, string path, string ngenpath, bool recursive)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            if (!SCUtils.MyDirExists(path))
            {
                return;
            }
            // securitiy
            if (path.Length < 4)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Fatal Error, was attempting to AddNGENFiles in : '" + path + "'");
                return;
            }
            if (recursive)
            {
                try
                {
                    string[] dirs = System.IO.Directory.GetDirectories(path);
                    foreach (string dir in dirs)
                    {
                        AddNGENFiles(sw, dir, ngenpath, recursive);
                    }
                }
                catch (Exception exc)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to recurse AddNGENFiles in: '" + path + "'");
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + exc.Message);
                }
            }
            try
            {
                string[] files = System.IO.Directory.GetFiles(path);
                foreach (string file in files)
                {
                    // Extensions are matched case-insensitively: "App.DLL" qualifies,
                    // "App.dll.config" does not.
                    if (file.ToUpper().EndsWith(".EXE") || file.ToUpper().EndsWith(".DLL"))
                    {
                        string filename = System.IO.Path.GetFileName(file);
                        // File names containing any of these four substrings, anywhere and in any
                        // case, are left out. /NoDependencies compiles only the named assembly,
                        // and /queue:1 hands the work to the native image service at priority 1
                        // instead of compiling at once.
                        if (!(filename.ToUpper().Contains("NLOG")) && !(filename.ToUpper().Contains("LOG4NET")) && !(filename.ToUpper().Contains("MICROSOFT")) && !(filename.ToUpper().Contains("INTERACTIVITY")))
                        {
                            // Both the ngen path and the file path are quoted so spaces in either
                            // survive.
                            sw.WriteLine("\"" + ngenpath + "\" install /NoDependencies /queue:1 \"" + file + "\"");
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to AddNGENFiles in: '" + path + "'");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + exc.Message);
            }
        }

        /// <summary>
        /// Same flow, script name and waits as CreateNGENBatch, but the script runs "ngen
        /// uninstall" on every .exe and .dll below the install directory, with no name filter. It
        /// then deletes itself.
        /// </summary>
        private void CreateNGENUninstallBatch()
        {
            if (!string.IsNullOrEmpty(m_InstallDir) && SCUtils.MyDirExists(m_InstallDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateNGENUninstallBatch in installdir=" + m_InstallDir);
                string cmdfile = TrailingBackslash(m_InstallDir) + "NGENBatch.cmd";
                if (SCUtils.MyFileExists(cmdfile))
                {
                    System.IO.File.Delete(cmdfile);
                }

                string ngenpath = TrailingBackslash(System.Environment.GetEnvironmentVariable("windir")) + @"Microsoft.NET\Framework64\v4.0.30319\ngen.exe";
                if (SCUtils.MyFileExists(ngenpath))
                {
                    using (StreamWriter sw = System.IO.File.CreateText(cmdfile))
                    {
                        // recursively applied inside concerned dirs
                        sw.WriteLine("forfiles /s /m *.exe /c \"cmd /c " + ngenpath + " uninstall \"@path\"\"");
                        sw.WriteLine("forfiles /s /m *.dll /c \"cmd /c " + ngenpath + " uninstall \"@path\"\"");
                        sw.WriteLine("del \"" + cmdfile + "\" /f");

                        sw.Flush();
                        sw.Close();
                    }

                    ProcessStartInfo pi = new ProcessStartInfo(cmdfile);

                    pi.FileName = cmdfile; // content needed here for argument
                    pi.WindowStyle = ProcessWindowStyle.Hidden;
                    pi.WorkingDirectory = m_InstallDir;
                    pi.CreateNoWindow = true;
                    pi.Arguments = string.Empty;
                    pi.UseShellExecute = false;
                    pi.RedirectStandardOutput = true;
                    pi.RedirectStandardError = true;

                    Process p = new Process();
                    p.StartInfo = pi;

                    StringBuilder result = new StringBuilder();
                    StringBuilder error = new StringBuilder();
                    // Scope for process handler
                    using (AutoResetEvent outputWaitHandle = new AutoResetEvent(false))
                    {
                        // Scope for error handler
                        using (AutoResetEvent errorWaitHandle = new AutoResetEvent(false))
                        {
                            p.OutputDataReceived += (sender, e) =>
                            {
                                if (e.Data == null)
                                {
                                    outputWaitHandle.Set();
                                }
                                else result.AppendLine(e.Data);
                            };
                            p.ErrorDataReceived += (sender, e) =>
                            {
                                if (e.Data == null)
                                {
                                    errorWaitHandle.Set();
                                }
                                else error.AppendLine(e.Data);
                            };

                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Executing: " + cmdfile);
                            // Execute the process
                            try
                            {
                                if (p.Start())
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process started: " + p.ProcessName + " ID: " + p.Id);
                                }
                                else
                                {
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Process not started");
                                }
                                p.BeginOutputReadLine();
                                p.BeginErrorReadLine();
                            }
                            catch (Exception processexc)
                            {
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while executing: " + cmdfile);
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + processexc.Message);
                            }
                            // Same bounded waits as in CreateNGENBatch: up to three times 90001
                            // ms, and on timeout the script is left running.
                            if (p.WaitForExit(90001) && outputWaitHandle.WaitOne(90001) && errorWaitHandle.WaitOne(90001))
                            {
                                // Process completed.
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Execution finished: " + error);
                            }
                            else
                            {
                                // Timed out.
                                int ngentimeout = 90001 / 100;
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Execution timed out after " + ngentimeout);
                            }
                        }
                    }
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateNGENUninstallBatch End");
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: NGEN.exe does not exist at: " + ngenpath);
                }
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CreateNGENUninstallBatch installdir does not exist: " + m_InstallDir);
            }
        }

    }

    #endregion
}
