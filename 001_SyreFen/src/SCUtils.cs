using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace SyreFen
{
    /// <summary>
    /// File, process and service helpers of the installer. Process names are given with their
    /// ".exe" extension, as the installer calls them ("CodeMeter.exe"); service names as the
    /// service control manager knows them.
    /// </summary>
    public static class SCUtils
    {
        /// <summary>
        /// False for a null or empty path.
        /// </summary>
        public static bool MyDirExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        public static bool MyFileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        static Process[] GetProcesses(string processname)
        {
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processname));
        }

        public static bool IsProcessOpen(string processname)
        {
            return GetProcesses(processname).Length > 0;
        }

        /// <summary>
        /// Kills every process of that name and waits up to 10 s for each. True when none is left,
        /// also when none was running.
        /// </summary>
        public static bool KillProcess(string processname)
        {
            foreach (Process process in GetProcesses(processname))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(10000);
                }
                catch (Exception)
                {
                    // The process may have ended by itself, or may not be ours to kill; the
                    // final check tells.
                }
            }
            return !IsProcessOpen(processname);
        }

        /// <summary>
        /// True when the service control manager holds a service of that name (case ignored). A
        /// service manager that cannot be read counts as not holding it.
        /// </summary>
        public static bool CheckServiceInSCM(string servicename)
        {
            try
            {
                foreach (ServiceController service in ServiceController.GetServices())
                {
                    if (string.Equals(service.ServiceName, servicename, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Starts the service unless it runs already and waits up to 30 s for it to run. False when
        /// it is not installed or does not start in that time.
        /// </summary>
        public static bool StartService(string servicename)
        {
            try
            {
                using (ServiceController service = new ServiceController(servicename))
                {
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The executable path of the first running process of that name, or an empty string.
        /// </summary>
        public static string GetOpenProcessPath(string processname)
        {
            foreach (Process process in GetProcesses(processname))
            {
                try
                {
                    return process.MainModule.FileName;
                }
                catch (Exception)
                {
                    // No access to this process's modules; try the next one.
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The main window of the first process of that name that has one, or IntPtr.Zero.
        /// </summary>
        public static IntPtr GetProcessWindowHandle(string processname)
        {
            foreach (Process process in GetProcesses(processname))
            {
                if (process.MainWindowHandle != IntPtr.Zero)
                {
                    return process.MainWindowHandle;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Appends a backslash unless the string ends with one; null or empty stays as it is.
        /// </summary>
        public static string TrailingBackslash(string inputstring)
        {
            if (!string.IsNullOrEmpty(inputstring) && !inputstring.EndsWith("\\"))
            {
                return inputstring + "\\";
            }
            return inputstring;
        }
    }
}
