/*
 * Startup checks and folder setup for the installer window. The checks look at the Windows
 * version, screen resolution and DPI, other running applications, an active MSI install and a
 * pending reboot. Each one either logs and carries on, asks the user to retry, ignore or abort, or
 * ends the process; in silent mode the blocking checks exit at once with their own negative exit
 * code. The folder methods fill the shared m_InstallRoot and m_*Dir fields. SetPredefinedFolders
 * runs first, then either the default layout or ComposeApplicationFolders derives every subfolder
 * from the root. Earlier detected values come from the uninstall registry key or the installed
 * config file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using System.Globalization;
using System.Management;
using System.Security.Authentication.ExtendedProtection;
using System.ServiceProcess;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Packaging;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SyreFen
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : Window
    {
        /// <summary>
        /// Adds one radio button per language to LanguageOptions and checks the one whose position
        /// matches the selected language index. The buttons share a parent panel and have no
        /// GroupName, so WPF treats them as one group and only one stays checked.
        /// </summary>
        public void LoadInstallerLanguageTextBox()
        {
            var langsb = LanguageManager.GetLangs();
            var codesb = string.Empty;
            var langcode = string.Empty;
            for (var i = 0; i < langsb.Length; i++)
            {
                var newRadioButton = new RadioButton();
                if (i == LanguageManager.GetSelLang().languageIndex)
                {
                    newRadioButton.IsChecked = true;
                }

                newRadioButton.Foreground = new SolidColorBrush(Colors.White);
                codesb = langsb[i];
                // Each entry from GetLangs is turned into a culture code, and that code is used to
                // look up the culture's own name. For a code such as "de-DE" the button shows
                // "Deutsch (Deutschland)".
                langcode = LanguageManager.GetLangCodeFromNativeName(codesb);
                // Scans every known culture for an exact name match. The first match wins, and a
                // code with no match leaves Content null.
                foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
                {
                    if (culture.Name == langcode)
                    {
                        newRadioButton.Content = culture.NativeName;
                        break;
                    }
                }

                // Content is null when no culture matched, so this cast to string is valid and the
                // button falls back to the literal label.
                if (string.IsNullOrEmpty((string)newRadioButton.Content))
                {
                    newRadioButton.Content = "Unknown";
                }

                newRadioButton.Click += InstallerLanguageChanged;
                newRadioButton.Margin = new Thickness(60, 0, 0, 10);
                LanguageOptions.Children.Add(newRadioButton);
                LanguageOptions.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns physical pixel height divided by WPF logical height. For example, a
        /// 2160-pixel-high desktop reported as 1440 logical units gives 1.5, meaning 150% scaling.
        /// </summary>
        private double getScalingFactor()
        {
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();
            double LogicalScreenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            double LogicalScreenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LogicalScreenWidth: " + LogicalScreenWidth.ToString());
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LogicalScreenHeight: " + LogicalScreenHeight.ToString());
            // GetDeviceCaps with the DESKTOP*RES indexes reports the real desktop resolution in
            // pixels, unlike SystemParameters, which is in device-independent units.
            double PhysicalScreenWidth = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPHORZRES);
            double PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: PhysicalScreenWidth: " + PhysicalScreenWidth.ToString());
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: PhysicalScreenHeight: " + PhysicalScreenHeight.ToString());
            // Only the heights are used for the ratio; the widths are logged but play no part in
            // the result.
            double ScreenScalingFactor = (float)PhysicalScreenHeight / (float)LogicalScreenHeight;
            return ScreenScalingFactor; // 1.25 = 125%
        }

        /// <summary>
        /// Marks the process DPI-aware and logs the scaling factor. The factor is only written to
        /// the log and nothing else reads it here. Any exception is logged and swallowed, so this
        /// check can never stop setup.
        /// </summary>
        private void CheckScreenDPI()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CheckScreenDPI");
            try
            {
                if (SetProcessDPIAware())
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: SetProcessDPIAware succeeded");
                }
                double ScreenScalingFactor = getScalingFactor();
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ScreenScalingFactor is: " + ScreenScalingFactor.ToString());
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CheckScreenDPI Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Compares the physical desktop size against m_iMinimumScreenWidth and
        /// m_iMinimumScreenHeight. A failure on either axis triggers the log entry and the message.
        /// After the user presses OK the method returns normally, so setup continues.
        /// </summary>
        private void CheckScreenSizeRequirement()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CheckScreenSizeRequirement");
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Logical ScreenSize is Width=" + System.Windows.SystemParameters.PrimaryScreenWidth.ToString() + " Height=" + System.Windows.SystemParameters.PrimaryScreenHeight.ToString());
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();
            int PhysicalScreenWidth = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPHORZRES);
            int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            // Both axes must reach the minimum. For example, 1920 x 1000 fails a 1920 x 1080
            // requirement because of the height alone.
            if ((PhysicalScreenWidth < m_iMinimumScreenWidth) || (PhysicalScreenHeight < m_iMinimumScreenHeight))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Error: Physical screen resolution is only: "
                    + PhysicalScreenWidth.ToString() + " x " + PhysicalScreenHeight.ToString() + " pixels. This setup program requires a screen resolution of at least "
                    + m_iMinimumScreenWidth.ToString() + " x " + m_iMinimumScreenHeight.ToString()
                    + " to show all dialogs correctly." + Environment.NewLine + Environment.NewLine
                    + "It is always possible to execute the Setup in silent mode by using a comandline parameter like this:" + Environment.NewLine + Environment.NewLine
                    + "Setup.exe /noui");
                CloseEvvovikSplash();
                MessageBox.Show("Error: the physical screen resolution is only: " + PhysicalScreenWidth.ToString()
                    + " x " + PhysicalScreenHeight.ToString() + " pixels. This setup program requires a screen resolution of at least "
                    + m_iMinimumScreenWidth.ToString() + " x " + m_iMinimumScreenHeight.ToString()
                    + " pixels to show all dialogs correctly." + Environment.NewLine + Environment.NewLine
                    + "It is always possible to execute the Setup in silent mode by using a comandline parameter like this:"
                    + Environment.NewLine + Environment.NewLine
                    + "Setup.exe /noui",
                    "Evvovik Dental Systems Setup",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Only writes a log entry; it performs no check of its own.
        /// </summary>
        private void CheckScreenSize()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CheckScreenSize");
        }

        /// <summary>
        /// Ends setup on anything older than Windows NT 6.1 build 7601. Silent mode exits with -101
        /// before any UI is touched. Interactive mode shows the localized message and then exits
        /// with 0.
        /// </summary>
        private void CheckOSVersion()
        {
            OperatingSystem osinfo = System.Environment.OSVersion;
            Version version = osinfo.Version;
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: OS version: " + osinfo);
            bool bErrorCondition = false;
            // A non-NT platform or a major version below 6 fails outright.
            bErrorCondition = (osinfo.Platform != PlatformID.Win32NT || version.Major < 6);
            // Within major version 6, minor versions 0 and 1 also fail when the build is below
            // 7601. So 6.1.7600 and 6.0.6002 are rejected, while 6.1.7601 and 6.2.9200 pass
            // because the minor version is above 1.
            bErrorCondition = bErrorCondition || (version.Major == 6 && version.Minor <= 1 && version.Build < 7601);
            if (bErrorCondition)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Error: OS version does not meet requirement Windows 7 (x64) with Service Pack 1");
                if (BootstrapperApp.IsSilentMode)
                {
                    Environment.Exit(-101);
                }
                CloseEvvovikSplash();
                MessageBox.Show(LanguageManager.ResolveText("SetupCheckOSVersion"), "Evvovik Dental Systems Setup", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Copies the content of C:\Imageversion.txt into the setup log line by line, between two
        /// dashed separator lines. A missing file is logged and skipped. A read failure is logged
        /// with its message and does not stop setup.
        /// </summary>
        private void ReadImageVersionFile()
        {
            if (!SCUtils.MyFileExists("C:\\Imageversion.txt"))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: C:\\Imageversion.txt does not exist");
                return;
            }

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: C:\\Imageversion.txt exists with content:");
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "--------------------------------------------------------------------------------");
            try
            {
                string[] lines = System.IO.File.ReadAllLines(@"C:\Imageversion.txt");
 
                foreach (var line in lines)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, line);
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "--------------------------------------------------------------------------------");
            }
            catch (Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception trying Readlines from C:\\Imageversion.txt");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: "+ ex.Message);
            }
        }
        /// <summary>
        /// Repeats the check until AnyApplicationsRunning returns an empty string. Each round lists
        /// the blocking executables to the user: OK checks again, Cancel ends setup with exit code
        /// 0. Silent mode exits with -102 on the first hit.
        /// </summary>
        private void CheckRunningApplications()
        {
            string RunningExecutables = "";
            while (true)
            {
                RunningExecutables = AnyApplicationsRunning();
                if (string.IsNullOrEmpty(RunningExecutables))
                {
                    break;
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Application still running: " + RunningExecutables);
                if (BootstrapperApp.IsSilentMode)
                {
                    Environment.Exit(-102);
                }
                CloseEvvovikSplash();
                MessageBoxResult tResult = MessageBox.Show(LanguageManager.ResolveText("SetupCheckRunningExecutables") + "\n\n" + RunningExecutables, "Evvovik Dental Systems Setup", MessageBoxButton.OKCancel, MessageBoxImage.Error);
                if (tResult == MessageBoxResult.Cancel)
                {
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Waits up to one second per attempt for the Windows Installer mutex to be free. If it
        /// stays busy, the user gets Abort, Retry and Ignore: Abort exits with 0, Ignore continues
        /// despite the active install, and Retry loops. Silent mode exits with -102, the same code
        /// the running-application check uses.
        /// </summary>
        private void CheckMSIActive()
        {
            TimeSpan span = new TimeSpan(0, 0, 1);
            while (true)
            {
                if (IsMsiExecFree(span))
                {
                    break;
                }
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CheckMSIActive found an active MSI install");
                if (BootstrapperApp.IsSilentMode)
                {
                    Environment.Exit(-102);
                }
                // Falls back to a built-in English text when the language resources have no entry
                // for this key.
                var TextString = LanguageManager.ResolveText("SetupCheckRunningMSI");
                if (string.IsNullOrEmpty(TextString))
                {
                    TextString = "Another MSI setup process is still active. Please complete that other setup first before continuing.";
                }
                CloseEvvovikSplash();
                System.Windows.Forms.DialogResult YesOrNo = FlexibleMessageBox.Show(TextString,
                    "Evvovik Dental Systems Setup",
                    FlexibleMessageBoxButtons.AbortRetryIgnore,
                    System.Windows.Forms.MessageBoxIcon.Error);
                // The DialogResult is compared by its upper-cased enum name. Any result other than
                // Abort or Ignore, such as Retry, falls through and loops again.
                if (YesOrNo.ToString().ToUpper() == "ABORT")
                {
                    Environment.Exit(0);
                }
                else if (YesOrNo.ToString().ToUpper() == "IGNORE")
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Probes whether the Windows Installer execution mutex can be taken within maxWaitTime. It
        /// returns true when the wait succeeds and also when the mutex does not exist, since then
        /// no install is running. A timed-out wait returns false.
        /// </summary>
        public static bool IsMsiExecFree(TimeSpan maxWaitTime)
        {
            Mutex mutex = null;
            bool success = false;
            try
            {
                // Opens the global named mutex with only Synchronize rights, which is enough to
                // wait on it.
                mutex = Mutex.OpenExisting(@"Global\_MSIExecute",
                    MutexRights.Synchronize);
                success = mutex.WaitOne(maxWaitTime, false);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // The named mutex doesn't exist
                success = true;
            }
            catch (ObjectDisposedException)
            {
                // Mutex was disposed between opening it and attempting to wait on it
                success = true;
            }
            finally
            {
                // When the wait succeeded this process owns the mutex, so it is released right
                // away; the method only tests and never keeps the lock.
                if (mutex != null)
                {
                    if (success)
                        mutex.ReleaseMutex();
                }
            }
            return success;
        }

        /// <summary>
        /// Looks for a pending Windows reboot unless m_bIgnoreRebootPending or m_bSilentInstall is
        /// set. A reboot counts as pending when the Component Based Servicing RebootPending key
        /// exists, or when HKCU RunOnce holds a value named after AppProductName. If so, silent
        /// mode exits with -103; otherwise the user may ignore it, and any other answer exits with
        /// 0.
        /// </summary>
        private void CheckSystemRebootPending()
        {
            if (!m_bIgnoreRebootPending)
            {
                if (!m_bSilentInstall)
                {
                    if (EvvovikProductManager.RegkeyExists("HKLM", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Component Based Servicing\\RebootPending")
                        || EvvovikProductManager.RegvalueExists("HKCU", "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce", AppProductName, string.Empty))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Windows reboot is still pending due to CBS or RunOnce");
                        if (BootstrapperApp.IsSilentMode)
                        {
                            Environment.Exit(-103);
                        }
                        CloseEvvovikSplash();
                        System.Windows.Forms.DialogResult YesOrNo = FlexibleMessageBox.Show(LanguageManager.ResolveText("RebootPendingQuestion"), "Evvovik Dental Systems Setup", FlexibleMessageBoxButtons.AbortIgnore, System.Windows.Forms.MessageBoxIcon.Error);
                        if (YesOrNo.ToString().ToUpper() != "IGNORE")
                            Environment.Exit(0);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the content of the LicenseAgreement rich-text box with the RTF file for the
        /// current language from the lng folder beside the assembly. The named mutex from
        /// GetMutexName is held for the whole load, so this and the disclaimer load never run
        /// inside it at the same time. Errors are logged and leave the box as it was.
        /// </summary>
        public void LoadLicenseAgreement()
        {
            var MyMutexName = GetMutexName();
            Mutex MyLangMutex = new Mutex(false, MyMutexName);
            try
            {
                // The mutex is taken inside the try so that the finally block releases it on every
                // path, including the early return below.
                MyLangMutex.WaitOne();
                string fileCurPath = BootstrapperApp.AssemblyDirectory + "\\lng\\license-" + GetCurrentLang() + ".rtf";
 
                if (!SCUtils.MyFileExists(fileCurPath))
                {
                    // We assume English is always present and pre-filled in this case
                    return;
                }
                // The range spans the whole document, so Load replaces all existing content rather
                // than appending to it.
                TextRange tr = new TextRange(LicenseAgreement.Document.ContentStart, LicenseAgreement.Document.ContentEnd);
                FileStream fileOpen = new FileStream(fileCurPath, FileMode.Open, FileAccess.Read);
                tr.Load(fileOpen, DataFormats.Rtf);
                fileOpen.Close();
            }
            catch (System.Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LoadLicenseAgreement Exception: " + ex.Message);
            }
            finally
            {
                MyLangMutex.ReleaseMutex();
            }
        }


        /// <summary>
        /// Loads Disclaimer_&lt;language&gt;.rtf from the current working directory into
        /// DisclaimerAgreement under the same named mutex as the license load. If that file is
        /// missing it tries Disclaimer_en-US.rtf. If neither exists it logs the directory and
        /// leaves the box unchanged.
        /// </summary>
        public void LoadDisclaimerDocument()
        {
            var MyMutexName = GetMutexName();
            Mutex MyLangMutex = new Mutex(false, MyMutexName);
            try
            {
                MyLangMutex.WaitOne();
                // This path is built from the process's working directory rather than the assembly
                // directory that the license load uses.
                var disclaimerPath = TrailingBackslash(System.IO.Directory.GetCurrentDirectory()) + "Disclaimer_" + GetCurrentLang() + ".rtf";
                if (!SCUtils.MyFileExists(disclaimerPath))
                {
                    disclaimerPath = TrailingBackslash(System.IO.Directory.GetCurrentDirectory()) + "Disclaimer_en-US.rtf";
                    if (!SCUtils.MyFileExists(disclaimerPath))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LoadDisclaimerDocument found no file in: " + System.IO.Directory.GetCurrentDirectory());
                        return;
                    }
                }
                TextRange tr = new TextRange(DisclaimerAgreement.Document.ContentStart, DisclaimerAgreement.Document.ContentEnd);
                FileStream fileOpen = new FileStream(disclaimerPath, FileMode.Open, FileAccess.Read);
                tr.Load(fileOpen, DataFormats.Rtf);
                fileOpen.Close();
            }
            catch (System.Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LoadDisclaimerDocument Exception: " + ex.Message);
            }
            finally
            {
                MyLangMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Fills all install folder fields. SetPredefinedFolders may first take the root and data
        /// folders from BootstrapperApp or from registry defaults. If no root came from there, the
        /// default layout is built under ProgramFiles64 and ShortCompanyName; otherwise
        /// ComposeApplicationFolders normalizes the given root.
        /// </summary>
        private void SetupApplicationFolders()
        {
            SetPredefinedFolders();
            if (string.IsNullOrEmpty(m_InstallRoot))
            {
                m_InstallRoot = ProgramFiles64 + ShortCompanyName;
                if (m_bBetaProduct)
                {
                    // The check is case-insensitive so an existing " beta" suffix is not appended
                    // twice. Root "X" becomes "X Beta", and "X beta" stays as it is.
                    if (!m_InstallRoot.ToUpper().Contains(" BETA"))
                    {
                        m_InstallRoot += " Beta";
                    }
                }
                m_InstallRoot = TrailingBackslash(m_InstallRoot);
                // Default layout for root R: R\CADCAM\ holds <AppDirName>\ (with LicenseManager\
                // and Service\ below it), plus Logs\, TLib\, TLibBio\ and StackData\.
                m_InstallRootCADCAM = TrailingBackslash(m_InstallRoot) + "CADCAM\\";

                m_InstallDir = TrailingBackslash(m_InstallRootCADCAM) + AppDirName + "\\";
                m_LicenseManagerDir = TrailingBackslash(m_InstallDir) + "LicenseManager\\";
                m_ServiceDir = TrailingBackslash(m_InstallDir) + "Service\\";
                m_LogsDir = TrailingBackslash(m_InstallRootCADCAM) + "Logs\\";
                m_TLibDir = TrailingBackslash(m_InstallRootCADCAM) + "TLib\\";
                m_TLibBioDir = TrailingBackslash(m_InstallRootCADCAM) + "TLibBio\\";
                m_StackDataDir = TrailingBackslash(m_InstallRootCADCAM) + "StackData\\";
                // A data folder is replaced only when it is still empty, or when
                // m_bDataFoldersDependent says it should follow the install root. A folder that
                // SetPredefinedFolders took from BootstrapperApp or the registry clears that flag
                // and is therefore kept.
                if (string.IsNullOrEmpty(m_DataDir) || m_bDataFoldersDependent)
                {
                    m_DataDir = TrailingBackslash(m_InstallRootCADCAM) + "Data\\";
                }
                if (string.IsNullOrEmpty(m_CommonDataDir) || m_bDataFoldersDependent)
                {
                    m_CommonDataDir = TrailingBackslash(m_InstallRootCADCAM) + "CommonData\\";
                }
                if (string.IsNullOrEmpty(m_CAMdataDir) || m_bDataFoldersDependent)
                {
                    m_CAMdataDir = TrailingBackslash(m_InstallRootCADCAM) + "CAMdata\\";
                }

            }
            else
            {
                ComposeApplicationFolders(m_InstallRoot);
            }
        }

        /// <summary>
        /// Turns a supplied root into the base install root and rebuilds every folder from it. The
        /// root may point at the CADCAM folder or the application folder, and those segments are
        /// removed first. Unlike the default layout in SetupApplicationFolders, Logs\ goes under
        /// the application folder here, not under CADCAM.
        /// </summary>
        private void ComposeApplicationFolders(string installroot)
        {
            if (!string.IsNullOrEmpty(installroot))
            {
                m_InstallRoot = TrailingBackslash(installroot);
            }
            // An empty root only produces a log entry and a message box; the method does not
            // return here and goes on composing paths.
            if (string.IsNullOrEmpty(m_InstallRoot))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ComposeApplicationFolders fatal error, InstallRoot is undefined");
                CloseEvvovikSplash();
                System.Windows.MessageBox.Show(this, "Fatal error: InstallRoot undefined!");
            }

            // The upper-cased test finds "\CADCAM\" in any case, but Replace matches exactly, so
            // only the exact upper-case spelling is removed.
            if (m_InstallRoot.ToUpper().Contains("\\CADCAM\\"))
            {	
		        m_InstallRoot = m_InstallRoot.Replace("\\CADCAM\\", "\\");
            }
             
            // Trace with AppDirName "App": "D:\Root\CADCAM\App\" becomes "D:\Root\App\" after the
            // line above. Then pos1 points at "\App\" and AppLen is 5, so Remove cuts 4
            // characters, "\App", and leaves "D:\Root\".
            if (m_InstallRoot.ToUpper().Contains("\\" + AppDirName.ToUpper() + "\\"))
            {
                var pos1 = m_InstallRoot.ToUpper().IndexOf("\\" + AppDirName.ToUpper() + "\\");
                var AppLen = AppDirName.Length + 2;
                // remove something like: \Sidexis\ from the input path
                m_InstallRoot = m_InstallRoot.Remove(pos1, AppLen - 1);

            }

            m_InstallRoot = TrailingBackslash(m_InstallRoot);
            m_InstallRootCADCAM = TrailingBackslash(m_InstallRoot) + "CADCAM\\";
            
            m_InstallDir = TrailingBackslash(m_InstallRootCADCAM) + AppDirName + "\\";
            m_LicenseManagerDir = TrailingBackslash(m_InstallDir) + "LicenseManager\\";
            m_ServiceDir = TrailingBackslash(m_InstallDir) + "Service\\";
            m_LogsDir = TrailingBackslash(m_InstallDir) + "Logs\\";
            m_TLibDir = TrailingBackslash(m_InstallRootCADCAM) + "TLib\\";
            m_StackDataDir = TrailingBackslash(m_InstallRootCADCAM) + "StackData\\";
            m_TLibBioDir = TrailingBackslash(m_InstallRootCADCAM) + "TLibBio\\";

            // Same rule as in SetupApplicationFolders: only empty or root-dependent data folders
            // are rebuilt under the CADCAM folder.
            if (string.IsNullOrEmpty(m_DataDir) || m_bDataFoldersDependent)
            {
                m_DataDir = TrailingBackslash(m_InstallRootCADCAM) + "Data\\";
            }
            if (string.IsNullOrEmpty(m_CommonDataDir) || m_bDataFoldersDependent)
            {
                m_CommonDataDir = TrailingBackslash(m_InstallRootCADCAM) + "CommonData\\";
            }
            if (string.IsNullOrEmpty(m_CAMdataDir) || m_bDataFoldersDependent)
            {
                m_CAMdataDir = TrailingBackslash(m_InstallRootCADCAM) + "CAMdata\\";
            }

        }

        /// <summary>
        /// Seeds the root and the three data folders, each only while it is still empty. A
        /// non-empty BootstrapperApp value takes priority over the matching registry default. Every
        /// value taken gets a trailing backslash.
        /// </summary>
        private void SetPredefinedFolders()
        {
            if (string.IsNullOrEmpty(m_InstallRoot))
            {
                if (!string.IsNullOrEmpty(BootstrapperApp.InstallRoot))
                {
                    m_InstallRoot = BootstrapperApp.InstallRoot;
                    m_InstallRoot = TrailingBackslash(m_InstallRoot);
                }
                else if (!string.IsNullOrEmpty(RegistryDefaultInstallRoot))
                {
                    m_InstallRoot = RegistryDefaultInstallRoot;
                    m_InstallRoot = TrailingBackslash(m_InstallRoot);
                }
            }
            // A data folder taken here clears m_bDataFoldersDependent, so the later folder
            // composition keeps it. The leaf name is appended unless it is already there, compared
            // case-insensitively: "E:\Store" becomes "E:\Store\Data\", while "E:\Store\data\" is
            // left alone.
            if (string.IsNullOrEmpty(m_DataDir))
            {
                if (!string.IsNullOrEmpty(BootstrapperApp.DataDir))
                {
                    m_DataDir = BootstrapperApp.DataDir;
                    m_DataDir = TrailingBackslash(m_DataDir);
                    m_bDataFoldersDependent = false;
                    if (!m_DataDir.ToUpper().EndsWith("\\DATA\\"))
                    {
                        m_DataDir = m_DataDir + "Data\\";
                    }
                }
                else if (!string.IsNullOrEmpty(RegistryDefaultDataDir))
                {
                    m_DataDir = RegistryDefaultDataDir;
                    m_DataDir = TrailingBackslash(m_DataDir);
                    m_bDataFoldersDependent = false;
                    if (!m_DataDir.ToUpper().EndsWith("\\DATA\\"))
                    {
                        m_DataDir = m_DataDir + "Data\\";
                    }
                }
            }
            if (string.IsNullOrEmpty(m_CommonDataDir))
            {
                if (!string.IsNullOrEmpty(BootstrapperApp.CommonDataDir))
                {
                    m_CommonDataDir = BootstrapperApp.CommonDataDir;
                    m_CommonDataDir = TrailingBackslash(m_CommonDataDir);
                    m_bDataFoldersDependent = false;
                    if (!m_CommonDataDir.ToUpper().EndsWith("\\COMMONDATA\\"))
                    {
                        m_CommonDataDir = m_CommonDataDir + "CommonData\\";
                    }
                }
                else if (!string.IsNullOrEmpty(RegistryDefaultCommonDataDir))
                {
                    m_CommonDataDir = RegistryDefaultCommonDataDir;
                    m_CommonDataDir = TrailingBackslash(m_CommonDataDir);
                    m_bDataFoldersDependent = false;
                    if (!m_CommonDataDir.ToUpper().EndsWith("\\COMMONDATA\\"))
                    {
                        m_CommonDataDir = m_CommonDataDir + "CommonData\\";
                    }
                }

            }
            // The appended leaf here is spelled "CAMData\", while the composed default uses
            // "CAMdata\"; Windows treats both spellings as the same folder.
            if (string.IsNullOrEmpty(m_CAMdataDir))
            {
                if (!string.IsNullOrEmpty(BootstrapperApp.CAMdataDir))
                {
                    m_CAMdataDir = BootstrapperApp.CAMdataDir;
                    m_CAMdataDir = TrailingBackslash(m_CAMdataDir);
                    m_bDataFoldersDependent = false;
                    if (!m_CAMdataDir.ToUpper().EndsWith("\\CAMDATA\\"))
                    {
                        m_CAMdataDir = m_CAMdataDir + "CAMData\\";
                    }
                }
                else if (!string.IsNullOrEmpty(RegistryDefaultCAMDataDir))
                {
                    m_CAMdataDir = RegistryDefaultCAMDataDir;
                    m_CAMdataDir = TrailingBackslash(m_CAMdataDir);
                    m_bDataFoldersDependent = false;
                    if (!m_CAMdataDir.ToUpper().EndsWith("\\CAMDATA\\"))
                    {
                        m_CAMdataDir = m_CAMdataDir + "CAMData\\";
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a path longer than two characters that contains a backslash. "C:\" passes and
        /// "C:" fails. When updating a previous install is not allowed, the path must also differ
        /// from the detected root, CAM data folder and application path. Those comparisons are
        /// exact, so case or a missing trailing backslash makes a path count as different.
        /// </summary>
        private bool CheckPathValidity(string inputpath)
        {
            bool bIsValid = false;
            bIsValid = (inputpath.Length > 2 && inputpath.Contains("\\"));
            if (!m_bUpdatePreviousAllowed)
            {
                bIsValid = bIsValid && (inputpath != m_DetectedInstallRoot && inputpath != m_DetectedCAMdataDir && inputpath != m_DetectedApplicationPath);
            }
            return bIsValid;
        }

        /// <summary>
        /// Finds an existing folder for a data kind, for example dataname "Data" reads the
        /// uninstall value "DataLocation". The first choice is the 64-bit uninstall registry key of
        /// m_DetectedProductCode; the second is &lt;detected root&gt;\CADCAM\&lt;dataname&gt;\.
        /// Either must exist on disk to be returned with a trailing backslash. Otherwise the raw
        /// registry string is returned, which is empty when there was none.
        /// </summary>
        public string DetermineFolderLocation(string dataname)
        {
            string MyLocation = string.Empty;
            try
            {
                RegistryKey localKey64;
                // Opening the 64-bit registry view reads the real HKLM\SOFTWARE key even when the
                // process runs as 32-bit.
                localKey64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                localKey64 = localKey64.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + m_DetectedProductCode);
                if (localKey64 != null && localKey64.GetValue(dataname + "Location") != null)
                {
                    MyLocation = localKey64.GetValue(dataname + "Location").ToString();
                    localKey64.Close();
                    if (!string.IsNullOrEmpty(MyLocation) && SCUtils.MyDirExists(MyLocation))
                    {
                        return TrailingBackslash(MyLocation);
                    }
                }
            }
            catch (System.Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetermineFolderLocation Exception: " + ex.Message);
            }
            if (!string.IsNullOrEmpty(m_DetectedInstallRoot) && SCUtils.MyDirExists(m_DetectedInstallRoot))
            {
                var RootCADCAM = m_DetectedInstallRoot;
                RootCADCAM = TrailingBackslash(RootCADCAM) + "CADCAM\\";
                var tentativeLocation = RootCADCAM + dataname + "\\";
                if (SCUtils.MyDirExists(tentativeLocation))
                {
                    return TrailingBackslash(tentativeLocation);
                }
            }
            // At this point MyLocation is either empty or a registry value whose directory did not
            // exist.
            return MyLocation;
        }

        /// <summary>
        /// Copies the top-level files in sourcedir that match filemask into destinationdir and
        /// overwrites existing files. A missing source directory copies nothing. A failing file is
        /// logged and skipped, so the remaining files are still tried. File.Copy does not create
        /// destinationdir, so it must already exist.
        /// </summary>
        private void CopyFilesWithFilemask(string sourcedir, string destinationdir, string filemask)
        {
            DirectoryInfo dir = new DirectoryInfo(sourcedir);
            if (dir.Exists)
            {
                FileInfo[] files = dir.GetFiles(filemask);
                foreach (FileInfo file in files)
                {
                    try
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Copying file: " + file.Name + " from " + sourcedir + " to: " + destinationdir);
                        System.IO.File.Copy(System.IO.Path.Combine(sourcedir, file.Name), System.IO.Path.Combine(destinationdir, file.Name), true);
                    }
                    catch (Exception ex)
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in CopyFilesWithFilemask from: " + sourcedir + " to: " + destinationdir + " with: " + filemask);
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads three path keys from ConfigAndGroupParameters.cfg in an installed application
        /// folder: ExternalDataPath, ExternalStackDataPath and CommonDataPath. They set
        /// m_DetectedDataDir, m_DetectedCAMdataDir and m_DetectedCommonDataDir. myapplicationpath
        /// is joined directly to the file name, so it must already end with a backslash.
        /// </summary>
        private void GetConfigPathValues(string myapplicationpath)
        {
            string PathAndFilename = myapplicationpath + "ConfigAndGroupParameters.cfg";
            if (!string.IsNullOrEmpty(myapplicationpath) && SCUtils.MyFileExists(PathAndFilename))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ConfigAndGroupParameters.cfg does exist in: " + myapplicationpath);
                try
                {
                    // Each key is read in its own try, so a failing key does not stop the others.
                    // A detected field is overwritten only when the configured directory exists,
                    // and its previous value is logged first.
                    var tentativeDir = TrailingBackslash(ZLibCfg.ZLibCfg.GetCfgValue(PathAndFilename, "ExternalDataPath"));
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExternalDataPath in Cfg:  " + tentativeDir);
                    if (!SCUtils.MyDirExists(tentativeDir))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExternalDataPath does not exist:  " + tentativeDir);
                    }
                    else if (!string.IsNullOrEmpty(tentativeDir))
                    {
                        if (!string.IsNullOrEmpty(m_DetectedDataDir))
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedDataDir was set before to: " + m_DetectedDataDir);
                        }
                        m_DetectedDataDir = SCUtils.TrailingBackslash(tentativeDir);
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in GetCfgValue ExternalDataPath from: " + PathAndFilename);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
                try
                {
                    var tentativeDir = TrailingBackslash(ZLibCfg.ZLibCfg.GetCfgValue(PathAndFilename, "ExternalStackDataPath"));
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExternalStackDataPath in Cfg:  " + tentativeDir);
                    if (!SCUtils.MyDirExists(tentativeDir))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ExternalStackDataPath does not exist:  " + tentativeDir);
                    }
                    else if (!string.IsNullOrEmpty(tentativeDir))
                    {
                        if (!string.IsNullOrEmpty(m_DetectedCAMdataDir))
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedCAMdataDir was set before to: " + m_DetectedCAMdataDir);
                        }
                        m_DetectedCAMdataDir = TrailingBackslash(tentativeDir);
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in GetCfgValue ExternalStackDataPath from: " + PathAndFilename);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
                try
                {
                    var tentativeDir = TrailingBackslash(ZLibCfg.ZLibCfg.GetCfgValue(PathAndFilename, "CommonDataPath"));
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CommonDataPath in Cfg:  " + tentativeDir);
                    if (!SCUtils.MyDirExists(tentativeDir))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: CommonDataPath does not exist:  " + tentativeDir);
                    }
                    else if (!string.IsNullOrEmpty(tentativeDir))
                    {
                        if (!string.IsNullOrEmpty(m_DetectedCommonDataDir))
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DetectedCommonDataDir was set before to: " + m_DetectedCommonDataDir);
                        }
                        m_DetectedCommonDataDir = TrailingBackslash(tentativeDir);
                    }
                }
                catch (Exception ex)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in GetCfgValue CommonDataPath from: " + PathAndFilename);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the *.cfg and *.sets files directly in installdir; subfolders are not searched.
        /// A missing folder does nothing. There is no try here, so a file that cannot be deleted
        /// throws to the caller and leaves the rest in place.
        /// </summary>
        private void DeleteConfigFiles(string installdir)
        {
            DirectoryInfo dir = new DirectoryInfo(installdir);
            if (dir.Exists)
            {
                FileInfo[] files = dir.GetFiles("*.cfg");
                foreach (FileInfo file in files)
                {
                    file.Delete();
                }
                FileInfo[] filessets = dir.GetFiles("*.sets");
                foreach (FileInfo file in filessets)
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// An empty name or a folder that does not exist is a no-op; otherwise the folder is handed
        /// to DeleteDirectory with true as its second argument.
        /// </summary>
        private void DeleteAppDir(string dirname)
        {
            if (string.IsNullOrEmpty(dirname))
            {
                return;
            }
            DirectoryInfo dirToDelete = new DirectoryInfo(dirname);
            if (dirToDelete.Exists)
            {
                DeleteDirectory(dirname, true);
            }
        }

    }
}
