/*
 * Runs the installer window's license and CodeMeter steps on BackgroundWorker threads, picking the
 * work for each worker by matching substrings of the name passed to BackgroundStart. The license
 * path runs LicenseManager.exe and then LicenseCheck.exe once per parameter entry, collecting each
 * result. The CodeMeter path can stop the running CodeMeter processes, run the bundled
 * CodeMeterRuntime64.exe setup, wait for the install, and then start the CodeMeter service and
 * CodeMeterCC.exe. The workers share boolean fields, and the waits poll those fields and the
 * running processes once per second up to fixed limits. Several completion handlers raise a click
 * on the Next button so the wizard moves on by itself.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Threading;
using System.Security.Principal;
using System.ServiceProcess;

namespace SyreFen
{
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Waits for m_bLicenseManagerRunning to clear and then starts the license check. The limit
        /// test comes before each one-second sleep, so the loop breaks once l reaches 601000, after
        /// about 601 seconds. When called from LicenseManagerCompleted the flag is already false,
        /// so the loop exits at once and the check starts straight away.
        /// </summary>
        private void EvalLicenseManager()
        {
            int l = 0;
            while (m_bLicenseManagerRunning)
            {
                if (l > 600000)
                {
                    break;
                }
                System.Threading.Thread.Sleep(1000);
                l += 1000;
            }
            // Back in installationview: back from Task manager: check license update was done
            LicenseCheckExecutionTab.IsSelected = true;
            LicenseCheckExecutionDescription.IsSelected = true;
            BackgroundStart("LicenseCheck");
        }

        /// <summary>
        /// Creates a new BackgroundWorker on every call and attaches handlers for every key
        /// contained in processname, not just the first match. A name that contains no key starts a
        /// worker with no DoWork handler, so it completes without doing anything.
        /// </summary>
        private void BackgroundStart(string processname)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: BackgroundStart: " + processname);
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            if (processname.Contains("LicenseCheck"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteLicenseCheck);
                backgroundWorker.RunWorkerCompleted  += new RunWorkerCompletedEventHandler(LicenseCheckCompleted);
            }
            if (processname.Contains("LicenseManager"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteLicenseManager);
                backgroundWorker.RunWorkerCompleted  += new RunWorkerCompletedEventHandler(LicenseManagerCompleted);
            }
            // The runtime setup is attached only when m_bExecutingCodeMeterRuntime is false, and
            // the flag is set before the worker starts. A second call made while that flag is
            // still set starts an empty worker instead. The flag is cleared again in
            // ExecuteCodeMeterInstalledCheck.
            if (processname.Contains("CodeMeterRuntime64"))
            {
                if (!m_bExecutingCodeMeterRuntime)
                {
                    m_bExecutingCodeMeterRuntime = true;
                    backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteCodeMeterRuntime);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CodeMeterRuntimeCompleted);
                }
            }
            if (processname.Contains("CodeMeterCheck"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteCodeMeterInstalledCheck);
                backgroundWorker.RunWorkerCompleted  += new RunWorkerCompletedEventHandler(ExecuteCodeMeterInstalledCheckCompleted);
            }
            if (processname.Contains("KillCodeMeter"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteKillCodeMeter);
                backgroundWorker.RunWorkerCompleted  += new RunWorkerCompletedEventHandler(ExecuteKillCodeMeterCompleted);
            }
            if (processname.Contains("StartCodeMeter"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteStartCodeMeter);
                backgroundWorker.RunWorkerCompleted  += new RunWorkerCompletedEventHandler(ExecuteStartCodeMeterCompleted);
            }
            if (processname.Contains("RemovePreviousInstall"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteRemovePreviousInstall);
                backgroundWorker.RunWorkerCompleted  += new RunWorkerCompletedEventHandler(ExecuteRemovePreviousInstallCompleted);
                // Each call with this key adds another handler to SPM.OnProgressUpdate, and
                // nothing in this file removes one, so after two such calls each update is counted
                // twice.
                SPM.OnProgressUpdate += new EvvovikProductManager.ProgressUpdate(OnProgressUpdate);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerProgressChanged);
            }
            if (processname.Contains("FinalCleanUp"))
            {
                backgroundWorker.DoWork += new DoWorkEventHandler(ExecuteFinalCleanUp);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ExecuteFinalCleanUpCompleted);
                SPM.OnProgressUpdate += new EvvovikProductManager.ProgressUpdate(OnProgressUpdate);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorkerProgressChanged);
            }
            backgroundWorker.RunWorkerAsync();
            return;
        }

        /// <summary>
        /// Adds each step to currentprogressitem and caps the total at 100, then maps it onto a
        /// percentage of one fifth of that total. For example, a total of 35 gives 35/500*100 = 7,
        /// and the full 100 gives 20. The result is then capped at PGVM.ProgressPhaseMaximum.
        /// </summary>
        private void OnProgressUpdate(int mystep, string message)
        {
            currentprogressitem = currentprogressitem + mystep;
            if (currentprogressitem > 100)
            {
                currentprogressitem = 100;
            }
            double dpercent = System.Convert.ToDouble(currentprogressitem) / 500;

            dpercent = dpercent * 100;

            // Convert.ToInt32 rounds to the nearest integer and sends halves to the even
            // neighbour. For example, a total of 12 gives 2.4 and becomes 2, while a total of 13
            // gives 2.6 and becomes 3.
            int percent = System.Convert.ToInt32(dpercent);

            if (percent > PGVM.ProgressPhaseMaximum)
                percent = PGVM.ProgressPhaseMaximum;

            PGVM.Progress = percent;
        }

        // get license
        public void ExecuteLicenseCheck(object sender, DoWorkEventArgs e)
        {
            // Clears every license outcome flag before the run, so values from an earlier check
            // cannot leak into this one.
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteLicenseCheck");
            m_bLicenseCheckOK = false;
            m_bValidlicense = false;
            m_bDonglePresent = false;
            m_bDemolicense = false;
            m_bExecuteLCNow = false;

            LicenseCheckParametersList.Clear();

            // Splitting on ';' keeps empty entries, so "a;;b" runs LicenseCheck.exe three times,
            // the second time with an empty argument. Without a ';' the whole string is a single
            // entry, even when it is empty.
            if (LicenseCheckParameters.Contains(';'))
            {
                string[] lcps = LicenseCheckParameters.Split(';');
                LicenseCheckParametersList = lcps.ToList<string>();
            }
            else
            {
                LicenseCheckParametersList.Add(LicenseCheckParameters);
            }

            // This flag stays true until LicenseCheckCompleted clears it, which happens even when
            // the work throws.
            m_bLicenseCheckRunning = true;
            string myresult;
            // Entries run one after another, each waiting for its process to finish. Results are
            // appended to m_LicenseCheckResult, which is not cleared here, so results from
            // repeated checks pile up in the same list.
            foreach (string lcps in LicenseCheckParametersList)
            {
                myresult = ExecuteProcessAndWaitForResult("\\LicenseManager\\LicenseCheck.exe", lcps);
                m_LicenseCheckResult.Add(myresult);
            }
        }

        /// <summary>
        /// Runs whether or not the check threw, which only shows up in the log through e.Error.
        /// After clearing the running flag it advances the wizard.
        /// </summary>
        private void LicenseCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseCheckCompleted");

            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseCheckCompleted was called with error: " + e.Error.Message);

            LicenseCheckExecutionTab.IsSelected = true;
            LicenseCheckExecutionDescription.IsSelected = true;

            m_bLicenseCheckRunning = false;

            // Raising ClickEvent directly runs the Next button's Click handlers as if the user had
            // pressed it.
            Next.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        public void ExecuteLicenseManager(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteLicenseManager");
            // The flag is set before the process starts, and LicenseManagerCompleted clears it
            // once the process has exited and DoWork has returned.
            m_bLicenseManagerRunning = true;
            ExecuteProcessAndWaitForResult("\\LicenseManager\\LicenseManager.exe", "/culture=" + m_InstallerLanguageCode);
        }

        private void LicenseManagerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseManagerCompleted");

            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseManagerCompleted was called with error: " + e.Error.Message);

            // The flag must be false before EvalLicenseManager runs, or that method would sit in
            // its wait loop for up to about ten minutes.
            m_bLicenseManagerRunning = false;

            // From Task manager: check license update was done
            EvalLicenseManager();
        }

        // check here if codemeter is already installed before re-installing it
        public bool CheckCodeMeterRuntimeSetup(string codemeterversion)
        {
            // Returns false only when the requested version is not installed and the bundled
            // CodeMeterRuntime64.exe is also missing. If the version is already installed it
            // returns true without looking for the bundled file.
            bool returnbool = true;

            if (!IsCodeMeterInstalled(codemeterversion))
            {
                // check that redist CodeMeterRunTime exists
                string CodeMeterRuntimeSourcePath = TrailingBackslash(GetRedistExecutablePath ("\\Redist\\CodeMeterRuntime64.exe")) +  "Redist\\CodeMeterRuntime64.exe";

                if (!SCUtils.MyFileExists(CodeMeterRuntimeSourcePath))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe not found");
                    return false;
                }
            }

            return returnbool;
        }

        public void ExecuteCodeMeterRuntime(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterRuntime");
            // Also set by BackgroundStart. Setting it here as well keeps the flag true when this
            // handler is attached some other way.
            m_bExecutingCodeMeterRuntime = true;
            int d = 0;

            // Waits for a running kill step to finish, in one-second steps, for at most
            // MAXWAITFORCODEMETERKILL milliseconds.
            while (m_bExecutingKillCodeMeter && d < MAXWAITFORCODEMETERKILL)
            {
                System.Threading.Thread.Sleep(1000);
                d = d + 1000;
            }
       

            if (!m_bUninstallmode)
            {
                // check if CodeMeter is already installed

                // check that redist CodeMeterRunTime exists
                string CodeMeterRuntimeSourcePath = TrailingBackslash(GetRedistExecutablePath("\\Redist\\CodeMeterRuntime64.exe"))+  "Redist\\CodeMeterRuntime64.exe";

                if (SCUtils.MyFileExists(CodeMeterRuntimeSourcePath))
                {
                    // get version from EXE file
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(CodeMeterRuntimeSourcePath);
                    string fi = fvi.ProductVersion;

                    if (fi.Contains ("4.50"))
                        m_CodeMeterInstallerVersion = "4.50"; 
                    else
                        if (fi.Contains("5.20"))
                            m_CodeMeterInstallerVersion = "5.20"; 
                    else
                            m_CodeMeterInstallerVersion = fi.Substring(0, 4);

                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter Runtime version included in Setup: " + m_CodeMeterInstallerVersion);
                }
                else
                {
                    // When the bundled file is missing, m_CodeMeterInstallerVersion keeps whatever
                    // value it already had, and the install test below uses that value.
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe not found");
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Checking CodeMeterRuntime install status");

                // Setup is started when the detected version is not installed or when no
                // CodeMeter.exe service is registered. It is skipped when a setup process is
                // already running.
                if (!IsCodeMeterInstalled(m_CodeMeterInstallerVersion) || !SCUtils.CheckServiceInSCM("CodeMeter.exe"))
                {
                    // Reaching this branch with the version installed means only the service check
                    // failed, and this log line records that case.
                    if (IsCodeMeterInstalled(m_CodeMeterInstallerVersion))
                    { BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime PrerequisiteInstallCondition true"); }
                    if (!SCUtils.CheckServiceInSCM("CodeMeter.exe"))
                    { BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: No CodeMeter.exe service detected"); }
                    if (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe already running");
                    }
                    else
                    {
                        StartCodeMeterRuntimeSetup();
                        // The following loop only waits while the setup process is visible. If the
                        // setup has not appeared within this pause, that loop ends at once.
                        Thread.Sleep(1000);
                    }
                }
            }

            d = 0;
            // The limit is checked with <=, so this waits up to 91 one-second sleeps for the setup
            // process to exit.
            while (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") && d <= 90000)
            {
                System.Threading.Thread.Sleep(1000);
                d = d + 1000;
            }

            if (SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntime64.exe still running after 60 secs while trying to run Code");
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterRuntime end");
        }

        private void StartCodeMeterRuntimeSetup()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterRuntimeSetup");

            int d = 0;
            // Runs the same kill wait as ExecuteCodeMeterRuntime, so old versions are not removed
            // while the CodeMeter processes are still being stopped.
            while (m_bExecutingKillCodeMeter && d < MAXWAITFORCODEMETERKILL)
            {
                System.Threading.Thread.Sleep(1000);
                d = d + 1000;
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Removing all previous CodeMeter versions");

            // only remove old CodeMeter if Admin
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            // Old versions are removed through SPM only when the current user is in the
            // Administrators role. Otherwise the setup runs over whatever is already installed.
            bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);

            if (isAdmin)
            {
                int counter = SPM.RemoveCodeMeter(true);
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleted CodeMeterRuntime items: " + counter.ToString());
            }
            string mylogFileandPath = string.Empty;
            DateTime timestamp = DateTime.Now;

            mylogFileandPath = System.Environment.GetEnvironmentVariable("temp") + "\\" + m_CMRuntimeLogfile +  "_" + timestamp.ToString("yyyyMMddHHmmss") + ".log";

            // An existing dotNetInstallerLog.txt in the temp folder is renamed with a 14-digit
            // timestamp suffix, so the log from this run does not mix with an older one.
            if (SCUtils.MyFileExists(System.Environment.GetEnvironmentVariable("temp") + "\\dotNetInstallerLog.txt"))
            {
                System.IO.File.Move(System.Environment.GetEnvironmentVariable("temp") + "\\dotNetInstallerLog.txt", System.Environment.GetEnvironmentVariable("temp") + "\\dotNetInstallerLog_before_" + timestamp.ToString("yyyyMMddHHmmss") + ".txt");
            }

            string rtpath = TrailingBackslash(GetRedistExecutablePath("\\Redist\\CodeMeterRuntime64.exe")) + "Redist\\CodeMeterRuntime64.exe";

            // The setup starts without waiting for it to finish. Callers track its end by polling
            // for the CodeMeterRuntime64.exe process.
            ExecuteProcessInstantly(rtpath, "/q /Log /ComponentArgs \"*\":\"/qn\"");
        }


        private void CodeMeterRuntimeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntimeCompleted");

            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeterRuntimeCompleted was called with error: " + e.Error.Message);

            // Records whether the detected version now reports as installed.
            // ExecuteCodeMeterInstalledCheck stops waiting as soon as this is true.
            m_bCodeMeterInstallCompleted = IsCodeMeterInstalled(m_CodeMeterInstallerVersion);
            // The service start runs on a thread-pool thread after a two-second pause, so this
            // handler does not block on the waits inside StartCodeMeterService.
            ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(2000);
                StartCodeMeterService();
            });
        }

        public void ExecuteCodeMeterInstalledCheck(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterInstalledCheck");
            // Clearing this flag lets a later BackgroundStart("CodeMeterRuntime64") attach the
            // setup again.
            m_bExecutingCodeMeterRuntime = false;
            int d = 0;
            // Polls until the install is marked complete or the version reports as installed, for
            // about 91 seconds at most. After the timeout it still goes on to start the service.
            while (!m_bCodeMeterInstallCompleted && (!IsCodeMeterInstalled(m_CodeMeterInstallerVersion)))
            {
                if (d > 90000)
                {
                    break;
                }
                // prevent loop if failed silent installation
                System.Threading.Thread.Sleep(1000);
                d = d + 1000;
            }

            // This call may overlap with the one queued by CodeMeterRuntimeCompleted. The
            // m_bStartCodeMeterServiceExecuting guard sends the later call back at once.
            StartCodeMeterService();

        }

        private void ExecuteCodeMeterInstalledCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterInstalledCheckCompleted");

            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteCodeMeterInstalledCheckCompleted was called with error: " + e.Error.Message);
            // The Next click is raised through Dispatcher.Invoke, which runs it synchronously on
            // the window's UI thread.
            m_bCheckCodeMeterNow = false;

                Action updatevaluethreadsafe = () =>
                {
                    Next.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                };
                //Automatically click at Next button
                Dispatcher.Invoke(updatevaluethreadsafe);
        }

        public void ExecuteKillCodeMeter(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteKillCodeMeter");
            // While this flag is set, the runtime setup and the service start wait in their kill
            // loops. It is cleared only in ExecuteKillCodeMeterCompleted, after this method and
            // its three-second pause have returned.
            m_bExecutingKillCodeMeter = true;

            try
            {
                if (SCUtils.IsProcessOpen("CodeMeter.exe"))
                {
                    // kill CodeMeter.exe
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Terminating CodeMeter process");
                    // A failed kill is only logged, and the method goes on to the next process.
                    if (!SCUtils.KillProcess("CodeMeter.exe"))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Could not terminate CodeMeter.exe");
                    }
                }
                if (SCUtils.IsProcessOpen("CodeMeterCC.exe"))
                {
                    // kill CodeMeterCC.exe
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Terminating CodeMeterCC process");
                    if (!SCUtils.KillProcess("CodeMeterCC.exe"))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Could not terminate CodeMeterCC.exe");
                    }
                }
                // The pause after the kills gives the processes time to exit before the completion
                // handler clears the kill flag.
                System.Threading.Thread.Sleep(3000);
            }
            catch (Exception ex)
            {
                // Exceptions are caught and logged here, so this worker completes without e.Error
                // and its completion handler still clears the kill flag.
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while trying to kill CodeMeter processes");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception: " + ex.Message);  
            }

        
        }

        private void ExecuteKillCodeMeterCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteKillCodeMeterCompleted");
            // Clearing this flag releases every wait loop that polls m_bExecutingKillCodeMeter.
            m_bExecutingKillCodeMeter = false;

            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteKillCodeMeterCompleted was called with error: " + e.Error.Message);
        }

        public void ExecuteStartCodeMeter(object sender, DoWorkEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteStartCodeMeter");
            // now start CodeMeter.exe and CodeMeterCC.exe again and check is running
            StartCodeMeterService();
        }

        private void ExecuteStartCodeMeterCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteStartCodeMeterCompleted");

            if (e.Error != null)
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExecuteStartCodeMeterCompleted was called with error: " + e.Error.Message);
        }

        /// <summary>
        /// Starts the CodeMeter service and then CodeMeterCC.exe. Every return clears
        /// m_bStartCodeMeterServiceExecuting again, so only overlapping calls are refused.
        /// </summary>
        private void StartCodeMeterService()
        {
            // avoid starting new instance if executed extra times
            if (m_bStartCodeMeterServiceExecuting)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService already executing");
                return;
            }
            m_bStartCodeMeterServiceExecuting = true;

            // A running CodeMeterCC.exe ends the method at once, without checking whether
            // CodeMeter.exe is running.
            if (SCUtils.IsProcessOpen("CodeMeterCC.exe"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeterCC.exe already running");               
                m_bStartCodeMeterServiceExecuting = false;
                return;
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService before wait");
            if (m_bUninstallmode)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Uninstall mode, no CodeMeter start");
                m_bStartCodeMeterServiceExecuting = false;
                return;
            }

            int d = 0;
            // wait until CodeMeterRuntime install completes
            while ((SCUtils.IsProcessOpen("CodeMeterRuntime64.exe") || m_bExecutingKillCodeMeter) && d <= 90000)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeterRuntime64.exe still running");
                // prevent loop if failed silent installation
                System.Threading.Thread.Sleep(1000);
                d = d + 1000;
            }

            // The SCM check result is only logged. The start attempt below happens whether the
            // service is registered or not.
            bool coder = SCUtils.CheckServiceInSCM("CodeMeter.exe");
            if (coder)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe service exists in SCM");
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe service not in SCM");
            }

            if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe process not running");
                // The service is not started while setup is still running.
                if (!SCUtils.IsProcessOpen("CodeMeterRuntime64.exe"))
                {
                    // start CodeMeter.exe
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Starting CodeMeter service");

                    // try starting CodeMeter service via SCM
                    bool bCodeMeterStarted = SCUtils.StartService("CodeMeter.exe");
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartService returned: " + bCodeMeterStarted.ToString());

                    d = 0;
                    // The limit is checked at the top of the loop, so this allows up to six
                    // one-second sleeps for CodeMeter.exe to appear.
                    while (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                    {
                        // prevent loop if failed silent installation
                        if (d > 5000) break;
                        System.Threading.Thread.Sleep(1000);
                        d = d + 1000;
                    }

                    if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe service was not started");
                    }
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeterRuntime64 is still running");
                }
                // double check it is running 
                if (SCUtils.IsProcessOpen("CodeMeter.exe"))
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is running now");
                }
                else
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is still not running");
                }
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CodeMeter.exe is running already");
            }

            if (!SCUtils.IsProcessOpen("CodeMeterCC.exe"))
            {
                // start CodeMeterCC.exe
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Starting CodeMeter Control Center");

                // CodeMeterCC.exe is looked for under the CodeMeter runtime folder in
                // ProgramFiles86. If the file is missing, nothing is started.
                string tempapath = TrailingBackslash(ProgramFiles86) + "CodeMeter\\Runtime\\bin\\CodeMeterCC.exe";
                if (SCUtils.MyFileExists(tempapath))
                {
                    d = 0;
                    // Waits up to about six seconds for CodeMeter.exe, then two more seconds. The
                    // control center starts only if CodeMeter.exe is running by then.
                    while (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                    {
                        // prevent loop if failed silent installation
                        if (d > 5000) break;
                        System.Threading.Thread.Sleep(1000);
                        d = d + 1000;
                    }
                    System.Threading.Thread.Sleep(2000);

                    if (!SCUtils.IsProcessOpen("CodeMeter.exe"))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is still not running before CodeMeterCC.exe start");
                    }
                    else
                    {

                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService CodeMeter.exe is running, starting CodeMeterCC.exe");
                        // let it continue in the background with WaitFroResult = false, otherwise it will hang this executable with a small grey window 
                        ExecuteProcessInstantly(tempapath, "");
                    }
                }
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: StartCodeMeterService end");
            m_bStartCodeMeterServiceExecuting = false;
        }
    }
}
