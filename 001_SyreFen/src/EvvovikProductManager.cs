using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;

namespace SyreFen
{
    /// <summary>
    /// Knows the products from the embedded ProductDefinitions.xml and finds them installed by
    /// their uninstall entries (HKLM ...\Uninstall\&lt;product code&gt; with InstallLocation, the
    /// application folder &lt;InstallRoot&gt;\CADCAM\&lt;AppDirName&gt;\). Removes products, their
    /// registry entries, the bundles' uninstall entries, dependency keys and package caches.
    /// </summary>
    public class EvvovikProductManager
    {
        public delegate void ProgressUpdate(int step, string message);

        /// <summary>
        /// Raised for every removal step, with the step's share of the progress.
        /// </summary>
        public event ProgressUpdate OnProgressUpdate;

        public const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string DependenciesKey = @"SOFTWARE\Classes\Installer\Dependencies";
        const string CompanyKey = @"SOFTWARE\Evvovik Dental Systems";
        const int RemovalStep = 10;

        static readonly XmlElement[] Definitions = ReadDefinitions();

        /// <summary>
        /// The products' base names (AppBaseName, used as folder and display name).
        /// </summary>
        public static readonly string[] ProductNames = Definitions.Select(d => d.GetAttribute("AppBaseName")).Distinct().ToArray();

        /// <summary>
        /// The products' registered names (AppProductName).
        /// </summary>
        public static readonly string[] AppProductNames = Definitions.Select(d => d.GetAttribute("AppProductName")).Distinct().ToArray();

        /// <summary>
        /// An uninstall entry that no delete removes: the running bundle's own.
        /// </summary>
        public string IgnoreUninstallCode { get; set; } = string.Empty;

        /// <summary>
        /// The application folder being installed; a removal never deletes it.
        /// </summary>
        public string InstallDir { get; set; } = string.Empty;

        /// <summary>
        /// Set by the installer; the removals go by InstallDir and InstallRootCADCAM.
        /// </summary>
        public string InstallRoot { get; set; } = string.Empty;

        /// <summary>
        /// Emptied folders below it are deleted after a removal that deleted an application folder.
        /// </summary>
        public string InstallRootCADCAM { get; set; } = string.Empty;

        /// <summary>
        /// No other application of the company stays installed, so shared entries may go.
        /// </summary>
        public bool NoOtherEvvovikApps { get; set; }

        /// <summary>
        /// A product removal also deletes the shared device registry (HKLM and HKCU), when no other
        /// application stays installed.
        /// </summary>
        public bool AddEvvovikRegistry { get; set; }

        /// <summary>
        /// A product removal also deletes the product's application folder.
        /// </summary>
        public bool DeleteAppDataFolders { get; set; }

        /// <summary>
        /// Set by the installer (to false); RemoveObsoleteLicenseManager works without it.
        /// </summary>
        public bool AddLicenseManager { get; set; }

        /// <summary>
        /// Every removed item is appended to %TEMP%\EvvovikProductManager_Items.log.
        /// </summary>
        public bool SaveItemListLog { get; set; }

        static XmlElement[] ReadDefinitions()
        {
            XmlDocument definitionsDoc = new XmlDocument();
            definitionsDoc.XmlResolver = null;
            definitionsDoc.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream("SyreFen.ProductDefinitions.xml"));
            return definitionsDoc.SelectNodes("ProductDefinitions/Product").Cast<XmlElement>().ToArray();
        }

        static XmlElement FindDefinition(string productcode)
        {
            return Definitions.FirstOrDefault(d => string.Equals(d.GetAttribute("Code"), productcode, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when this product code has a definition.
        /// </summary>
        public bool CheckProductDefinitions(string productcode)
        {
            return FindDefinition(productcode) != null;
        }

        /// <summary>
        /// The application folder from the product's uninstall entry, or an empty string when the
        /// product is not installed.
        /// </summary>
        public string GetProductDefinitionApplicationPath(string productcode)
        {
            if (string.IsNullOrEmpty(productcode))
            {
                return string.Empty;
            }
            return GetRegvalueContent("HKLM", UninstallKey + "\\" + productcode, "InstallLocation");
        }

        static string GetInstallRoot(string applicationpath)
        {
            // <InstallRoot>\CADCAM\<AppDirName>\
            string cadcamdir = Path.GetDirectoryName(applicationpath.TrimEnd('\\', '/'));
            return SCUtils.TrailingBackslash(Path.GetDirectoryName(cadcamdir ?? string.Empty) ?? string.Empty);
        }

        bool IsInstalled(XmlElement definition)
        {
            return !string.IsNullOrEmpty(GetProductDefinitionApplicationPath(definition.GetAttribute("Code")));
        }

        /// <summary>
        /// True when the defined product is installed; then the references get its names, versions
        /// and folders. Otherwise they stay as they are.
        /// </summary>
        public bool IsProductInstalled(string productcode, ref string appproductname, ref string appbasename, ref string installroot, ref string applicationpath, ref string appdirname, ref string appfullname, ref string basefullversion, ref string buildversion)
        {
            XmlElement definition = FindDefinition(productcode);
            if (definition == null || !IsInstalled(definition))
            {
                return false;
            }
            applicationpath = GetProductDefinitionApplicationPath(productcode);
            installroot = GetInstallRoot(applicationpath);
            appproductname = definition.GetAttribute("AppProductName");
            appbasename = definition.GetAttribute("AppBaseName");
            appdirname = definition.GetAttribute("AppDirName");
            appfullname = definition.GetAttribute("AppFullName");
            basefullversion = definition.GetAttribute("BaseFullVersion");
            buildversion = definition.GetAttribute("BuildVersion");
            return true;
        }

        /// <summary>
        /// False when the product code has no definition. Otherwise the references get the
        /// definition's values, and the folders too when the product is installed.
        /// </summary>
        public bool GetProductDefinitionValues(string productcode, ref string appproductname, ref string appname, ref string appbasename, ref string appdirname, ref string appfullname, ref string baseversion, ref string basefullversion, ref string buildversion, ref string upgradecode, ref string creationdate, ref string installroot, ref string applicationpath)
        {
            XmlElement definition = FindDefinition(productcode);
            if (definition == null)
            {
                return false;
            }
            appproductname = definition.GetAttribute("AppProductName");
            appname = definition.GetAttribute("AppName");
            appbasename = definition.GetAttribute("AppBaseName");
            appdirname = definition.GetAttribute("AppDirName");
            appfullname = definition.GetAttribute("AppFullName");
            baseversion = definition.GetAttribute("BaseVersion");
            basefullversion = definition.GetAttribute("BaseFullVersion");
            buildversion = definition.GetAttribute("BuildVersion");
            upgradecode = definition.GetAttribute("UpgradeCode");
            creationdate = definition.GetAttribute("CreationDate");
            if (IsInstalled(definition))
            {
                applicationpath = GetProductDefinitionApplicationPath(productcode);
                installroot = GetInstallRoot(applicationpath);
            }
            return true;
        }

        /// <summary>
        /// Adds the installed previous products of this product to the list, in the order of its
        /// definition, and returns the policy of the first one; an empty string when none is
        /// installed.
        /// </summary>
        public string FindInstalledPreviousProducts(string productcode, ref ArrayList previousproducts)
        {
            string policy = string.Empty;
            XmlElement definition = FindDefinition(productcode);
            if (definition == null)
            {
                return policy;
            }
            foreach (XmlElement previous in definition.SelectNodes("Previous"))
            {
                XmlElement previousdefinition = FindDefinition(previous.GetAttribute("Code"));
                if (previousdefinition != null && IsInstalled(previousdefinition))
                {
                    previousproducts.Add(previous.GetAttribute("Code"));
                    if (string.IsNullOrEmpty(policy))
                    {
                        policy = previous.GetAttribute("Policy");
                    }
                }
            }
            return policy;
        }

        IEnumerable<XmlElement> FindInstalledDefinitions(string appproductname, string type)
        {
            return Definitions.Where(d => (string.IsNullOrEmpty(type) || d.GetAttribute("Type") == type)
                && (string.IsNullOrEmpty(appproductname) || string.Equals(d.GetAttribute("AppProductName"), appproductname, StringComparison.OrdinalIgnoreCase))
                && IsInstalled(d));
        }

        /// <summary>
        /// The number of installed products of this type with this registered name; an empty name
        /// counts all of the type.
        /// </summary>
        public int FindInstalledProducts(string appproductname, string type)
        {
            return FindInstalledDefinitions(appproductname, type).Count();
        }

        /// <summary>
        /// The highest BaseFullVersion among the installed products with this registered name, or
        /// an empty string.
        /// </summary>
        public string GetLatestInstalledProductVersion(string appproductname)
        {
            string latest = string.Empty;
            foreach (XmlElement definition in FindInstalledDefinitions(appproductname, string.Empty))
            {
                string version = definition.GetAttribute("BaseFullVersion");
                if (string.IsNullOrEmpty(latest) || new Version(version) > new Version(latest))
                {
                    latest = version;
                }
            }
            return latest;
        }

        static Version ParseVersion(string version)
        {
            Version parsed;
            return Version.TryParse(version, out parsed) ? parsed : null;
        }

        /// <summary>
        /// True when the product's uninstall entry holds a DisplayVersion equal to or higher than
        /// the given version. A product not installed, or a version that is no version, gives false.
        /// </summary>
        public bool IsHigherOrEqualProductVersionInstalled(string productcode, string version)
        {
            Version installed = ParseVersion(GetRegvalueContent("HKLM", UninstallKey + "\\" + productcode, "DisplayVersion"));
            Version wanted = ParseVersion(version);
            return installed != null && wanted != null && installed >= wanted;
        }

        /// <summary>
        /// The ProductVersion of an executable, or an empty string when the file is missing.
        /// </summary>
        public string GetExecutableProductVersion(string executablepath)
        {
            if (!SCUtils.MyFileExists(executablepath))
            {
                return string.Empty;
            }
            return FileVersionInfo.GetVersionInfo(executablepath).ProductVersion ?? string.Empty;
        }

        /// <summary>
        /// Uninstalls a Windows Installer product quietly and returns msiexec's exit code, or -1
        /// when msiexec cannot be started.
        /// </summary>
        public int RemoveProduct(string productcode)
        {
            return RunMsiexec("/x " + productcode + " /qn /norestart", productcode);
        }

        int RunMsiexec(string arguments, string item)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("msiexec.exe", arguments);
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                using (Process msiexec = Process.Start(startInfo))
                {
                    msiexec.WaitForExit();
                    Removed("Product " + item + " exit code " + msiexec.ExitCode);
                    return msiexec.ExitCode;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// The uninstall entries whose DisplayName starts with the given text: key name and entry.
        /// </summary>
        static List<KeyValuePair<string, string>> FindUninstallEntries(string displaynamestart)
        {
            List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                {
                    return entries;
                }
                foreach (string code in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey entry = uninstall.OpenSubKey(code))
                    {
                        string displayname = entry?.GetValue("DisplayName") as string;
                        if (displayname != null && displayname.StartsWith(displaynamestart, StringComparison.OrdinalIgnoreCase))
                        {
                            entries.Add(new KeyValuePair<string, string>(code, displayname));
                        }
                    }
                }
            }
            return entries;
        }

        /// <summary>
        /// Uninstalls every installed CodeMeter runtime ("CodeMeter Runtime ..." entries); quiet, or
        /// with a progress bar only. Returns how many were removed.
        /// </summary>
        public int RemoveCodeMeter(bool quiet)
        {
            int removed = 0;
            foreach (KeyValuePair<string, string> entry in FindUninstallEntries("CodeMeter Runtime"))
            {
                if (RunMsiexec("/x " + entry.Key + (quiet ? " /qn" : " /passive") + " /norestart", entry.Value) == 0)
                {
                    removed++;
                }
            }
            return removed;
        }

        /// <summary>
        /// Uninstalls the installed LicenseManager products older than the given package version.
        /// Returns -1 when a LicenseManager of the same or a higher version is installed, -2 for a
        /// LicenseManager Standalone; nothing is removed then. Otherwise the number removed.
        /// </summary>
        public int RemoveObsoleteLicenseManager(string packageversion)
        {
            List<KeyValuePair<string, string>> entries = FindUninstallEntries("LicenseManager");
            Version package = ParseVersion(packageversion);
            foreach (KeyValuePair<string, string> entry in entries)
            {
                Version installed = ParseVersion(GetRegvalueContent("HKLM", UninstallKey + "\\" + entry.Key, "DisplayVersion"));
                if (package == null || (installed != null && installed >= package))
                {
                    return entry.Value.IndexOf("Standalone", StringComparison.OrdinalIgnoreCase) >= 0 ? -2 : -1;
                }
            }
            int removed = 0;
            foreach (KeyValuePair<string, string> entry in entries)
            {
                if (RemoveProduct(entry.Key) == 0)
                {
                    removed++;
                }
            }
            return removed;
        }

        void Removed(string item)
        {
            OnProgressUpdate?.Invoke(RemovalStep, item);
            if (SaveItemListLog)
            {
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "EvvovikProductManager_Items.log"), item + Environment.NewLine);
            }
        }

        bool DeleteRegkey(string root, string key)
        {
            if (!RegkeyExists(root, key))
            {
                return false;
            }
            GetBaseKey(root).DeleteSubKeyTree(key);
            Removed(root + "\\" + key);
            return true;
        }

        /// <summary>
        /// Deletes the product's uninstall entry and dependency key, the uninstall entry of the
        /// given bundle (unless empty), and as set by the options its application folder and the
        /// shared device registry. False when the product has no definition of this type.
        /// </summary>
        public bool DeleteProductRegistryByProductDefinition(string productcode, string bundleid, string type)
        {
            XmlElement definition = FindDefinition(productcode);
            if (definition == null || definition.GetAttribute("Type") != type)
            {
                return false;
            }
            string applicationpath = GetProductDefinitionApplicationPath(productcode);
            DeleteBAUninstallEntry(productcode);
            DeleteDependencies(productcode);
            if (!string.IsNullOrEmpty(bundleid))
            {
                DeleteBAUninstallEntry(bundleid);
            }
            if (AddEvvovikRegistry && NoOtherEvvovikApps)
            {
                DeleteRegkey("HKLM", CompanyKey + @"\CADCAM\Device");
                DeleteRegkey("HKCU", CompanyKey + @"\CADCAM\Device");
            }
            if (DeleteAppDataFolders && SCUtils.MyDirExists(applicationpath) && SCUtils.TrailingBackslash(applicationpath).ToUpper() != SCUtils.TrailingBackslash(InstallDir).ToUpper())
            {
                DeleteDirectory(applicationpath, true);
                Removed(applicationpath);
                if (SCUtils.MyDirExists(InstallRootCADCAM))
                {
                    DeleteEmptySubDirectories(InstallRootCADCAM);
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes one uninstall entry, unless it is IgnoreUninstallCode.
        /// </summary>
        public bool DeleteBAUninstallEntry(string code)
        {
            if (string.IsNullOrEmpty(code) || string.Equals(code, IgnoreUninstallCode, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return DeleteRegkey("HKLM", UninstallKey + "\\" + code);
        }

        /// <summary>
        /// Deletes the bundle's uninstall entry and those of all bundles registered with the same
        /// bundle upgrade code, except ignorecode and IgnoreUninstallCode. Returns how many went.
        /// </summary>
        public int DeleteBAUninstallEntries(string bundleid, string ignorecode, string bundleupgradecode)
        {
            List<string> codes = new List<string>();
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                {
                    return 0;
                }
                foreach (string code in uninstall.GetSubKeyNames())
                {
                    bool bSameBundle = string.Equals(code, bundleid, StringComparison.OrdinalIgnoreCase);
                    if (!bSameBundle && !string.IsNullOrEmpty(bundleupgradecode))
                    {
                        using (RegistryKey entry = uninstall.OpenSubKey(code))
                        {
                            object upgradecodes = entry?.GetValue("BundleUpgradeCode");
                            IEnumerable<string> values = upgradecodes as string[] ?? new[] { upgradecodes as string };
                            bSameBundle = values.Any(v => string.Equals(v, bundleupgradecode, StringComparison.OrdinalIgnoreCase));
                        }
                    }
                    if (bSameBundle && !string.Equals(code, ignorecode, StringComparison.OrdinalIgnoreCase))
                    {
                        codes.Add(code);
                    }
                }
            }
            return codes.Count(code => DeleteBAUninstallEntry(code));
        }

        /// <summary>
        /// Deletes the provider's dependency key and removes it as a dependent from every other
        /// provider.
        /// </summary>
        public void DeleteDependencies(string providerkey)
        {
            if (string.IsNullOrEmpty(providerkey))
            {
                return;
            }
            DeleteRegkey("HKLM", DependenciesKey + "\\" + providerkey);
            using (RegistryKey dependencies = Registry.LocalMachine.OpenSubKey(DependenciesKey))
            {
                if (dependencies == null)
                {
                    return;
                }
                foreach (string provider in dependencies.GetSubKeyNames())
                {
                    DeleteRegkey("HKLM", DependenciesKey + "\\" + provider + "\\Dependents\\" + providerkey);
                }
            }
        }

        /// <summary>
        /// Removes the bundle as a dependent of the product.
        /// </summary>
        public void DeleteProductDependentsBA(string productcode, string bundleid)
        {
            if (!string.IsNullOrEmpty(productcode) && !string.IsNullOrEmpty(bundleid))
            {
                DeleteRegkey("HKLM", DependenciesKey + "\\" + productcode + "\\Dependents\\" + bundleid);
            }
        }

        /// <summary>
        /// Deletes the cached packages of this code from the machine's and the user's package cache.
        /// </summary>
        public void DeletePackageCache(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolder.LocalApplicationData })
            {
                string cachefolder = Path.Combine(Environment.GetFolderPath(folder), "Package Cache", code);
                if (SCUtils.MyDirExists(cachefolder))
                {
                    DeleteDirectory(cachefolder, true);
                    Removed(cachefolder);
                }
            }
        }

        /// <summary>
        /// Deletes the application's Connect Portal settings of the current user.
        /// </summary>
        public void DeleteConnectPortalRegkey(string appbasename)
        {
            if (!string.IsNullOrEmpty(appbasename))
            {
                DeleteRegkey("HKCU", CompanyKey + @"\CADCAM\" + appbasename + @"\Settings\ConnectPortal");
            }
        }

        /// <summary>
        /// Deletes the company's start menu folder when no shortcut is left in it.
        /// </summary>
        public void DeleteEmptyEvvovikShortcutFolder()
        {
            string programs = Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms);
            string shortcutfolder = Path.Combine(programs, "Evvovik Dental Systems");
            if (!string.IsNullOrEmpty(programs) && SCUtils.MyDirExists(shortcutfolder))
            {
                DeleteEmptySubDirectories(shortcutfolder);
                if (!Directory.EnumerateFileSystemEntries(shortcutfolder).Any())
                {
                    Directory.Delete(shortcutfolder);
                    Removed(shortcutfolder);
                }
            }
        }

        static RegistryKey GetBaseKey(string root)
        {
            switch (root.ToUpper())
            {
                case "HKLM":
                    return Registry.LocalMachine;
                case "HKCU":
                    return Registry.CurrentUser;
                case "HKCR":
                    return Registry.ClassesRoot;
                case "HKU":
                    return Registry.Users;
                default:
                    throw new ArgumentException("Unknown registry root: " + root);
            }
        }

        public static bool RegkeyExists(string root, string key)
        {
            using (RegistryKey subkey = GetBaseKey(root).OpenSubKey(key))
            {
                return subkey != null;
            }
        }

        /// <summary>
        /// True when the value exists and, unless content is empty, holds that content (case
        /// ignored).
        /// </summary>
        public static bool RegvalueExists(string root, string key, string valuename, string content)
        {
            using (RegistryKey subkey = GetBaseKey(root).OpenSubKey(key))
            {
                object value = subkey?.GetValue(valuename);
                return value != null && (string.IsNullOrEmpty(content) || string.Equals(value.ToString(), content, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// The value as text, or an empty string when the key or value is missing.
        /// </summary>
        public static string GetRegvalueContent(string root, string key, string valuename)
        {
            using (RegistryKey subkey = GetBaseKey(root).OpenSubKey(key))
            {
                return subkey?.GetValue(valuename)?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// Writes a string value, creating the key when needed.
        /// </summary>
        public static void AddRegkeyEntry(string root, string key, string valuename, string value)
        {
            using (RegistryKey subkey = GetBaseKey(root).CreateSubKey(key))
            {
                subkey.SetValue(valuename, value);
            }
        }

        /// <summary>
        /// Deletes the folder, with its content when recursive; a missing folder is no error.
        /// </summary>
        public static void DeleteDirectory(string path, bool recursive)
        {
            if (SCUtils.MyDirExists(path))
            {
                Directory.Delete(path, recursive);
            }
        }

        /// <summary>
        /// Deletes every folder below startLocation that is empty, or becomes empty once its own
        /// empty subfolders are gone. startLocation itself stays.
        /// </summary>
        public static void DeleteEmptySubDirectories(string startLocation)
        {
            foreach (string directory in Directory.GetDirectories(startLocation))
            {
                DeleteEmptySubDirectories(directory);
                if (!Directory.EnumerateFileSystemEntries(directory).Any())
                {
                    Directory.Delete(directory);
                }
            }
        }
    }
}
