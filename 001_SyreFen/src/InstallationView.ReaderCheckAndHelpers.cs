/*
 * Runs the installer window's pre-install and maintenance helpers: a hardware reader check that
 * can stop setup, reading default folders from the registry, removing older helper components,
 * writing the application-init file as XML or text, and window and tray handling.
 * ExecuteACReaderCheck sets m_bOmnicamSystem and copies it into the view model's two
 * required-feature flags, which RemoveOmnicamHeater later reads. The appinit writers both need
 * m_InstallDir and m_AppinitFileName set and the install folder present. WriteAppinitTextFile also
 * overwrites the data-directory fields before writing them, so later readers see the restored or
 * detected paths.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    public partial class InstallationView
    {
        private void ExecuteACReaderCheck()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Before executing ACReader");
            // Runs the reader tool bundled with the setup and keeps its raw standard output in
            // m_ACReaderResult. The tool is expected to print either an integer or text containing
            // "Error".
            m_ACReaderResult = ExecuteProcessAndWaitForResult("\\LicenseManager\\ACReader.exe", string.Empty);
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ACReaderResult=" + m_ACReaderResult);
            // Stays 0 when the output is empty or contains "Error". Zero lies outside 1..254, so
            // every later range test treats that case as "no device found".
            Int32 iResult = 0;
            // When the output contains "Error", m_bOmnicamSystem is not touched here and keeps
            // whatever value it already had. That value still flows into the two view-model flags
            // below.
            if (!m_ACReaderResult.Contains("Error"))
            {
                if (!string.IsNullOrEmpty(m_ACReaderResult))
                {
                    // Parses the whole output as a decimal integer. For example, "5" gives 5,
                    // which is one of the three codes that set m_bOmnicamSystem.
                    iResult = System.Convert.ToInt32(m_ACReaderResult);
                }
                if ((iResult == 4) || (iResult == 5) || (iResult == 6))
                {
                    m_bOmnicamSystem = true;
                }
                else
                {
                    m_bOmnicamSystem = false;
                }
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: OmnicamSystem=" + m_bOmnicamSystem.ToString());

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: OmnicamHeaterFeature required set to: " + m_bOmnicamSystem.ToString());
            // Both feature flags mirror the same detection result. Turning one on or off
            // separately would need a different source value.
            IVM.IsOmnicamHeaterRequired = m_bOmnicamSystem;

            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: DrOmniFeature required set to: " + m_bOmnicamSystem.ToString());
            IVM.IsDrOmniRequired = m_bOmnicamSystem;

            // Check if in install mode
            if (ACReaderCheck != "Nocheck")
            {
                // The device gate runs only outside uninstall mode and only when ACReaderCheck is
                // not exactly "Nocheck". Removal is never blocked by a missing or wrong device.
                if (!m_bUninstallmode)
                {
                    // Check error
                    if (!m_ACReaderResult.Contains("Error"))
                    {
                        // ACReaderCheck works as a mode word plus a comma list of codes, matched
                        // as substrings. Containing "None" means setup must stop if any device
                        // code from 1 to 254 is reported.
                        if (ACReaderCheck.Contains("None"))
                        {
                            if ((iResult > 0) && (iResult < 255))
                            {
                                // Each rejection follows the same order: set the error code, log
                                // it, close the splash so the message box is not hidden behind it,
                                // show the localized text with the code appended, then end the
                                // process with exit code 0.
                                m_ErrorCode = "ACReader103";
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ACReaderErrorKBDetected: " + m_ErrorCode);
                                CloseEvvovikSplash();
                                System.Windows.MessageBox.Show(LanguageManager.ResolveText("ACReaderErrorKBDetected") + " " + m_ErrorCode, "Evvovik Dental Systems Setup", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                System.Environment.Exit(0);
                            }
                        }
                        else
                        {
                            // Exit if device is missing
                            if (!ACReaderCheck.Contains("Anyexcept"))
                            {
                                // Without "Anyexcept", a result outside 1..254 counts as missing
                                // hardware. This covers 0 from empty output, so modes such as
                                // "Only,..." also stop here before the list is checked.
                                if ((iResult < 1) || (iResult > 254))
                                {
                                    m_ErrorCode = "ACReader100";
                                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ACReaderErrorNotFound: " + m_ErrorCode);
                                    CloseEvvovikSplash();
                                    System.Windows.MessageBox.Show(LanguageManager.ResolveText("ACReaderErrorNotFound") + " " + m_ErrorCode, "Evvovik Dental Systems Setup", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                    System.Environment.Exit(0);
                                }
                            }

                            // Looks for the comma-prefixed code in the setting. With "Anyexcept,3"
                            // and a reported 3, ",3" is found and setup stops with ACReader101.
                            if (ACReaderCheck.Contains("Anyexcept") && ACReaderCheck.Contains("," + iResult.ToString()))
                            {
                                m_ErrorCode = "ACReader101";
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ACReaderErrorFoundWrongDevice: " + m_ErrorCode);
                                CloseEvvovikSplash();
                                System.Windows.MessageBox.Show(LanguageManager.ResolveText("ACReaderErrorFoundWrongDevice") + " " + m_ErrorCode, "Evvovik Dental Systems Setup", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                System.Environment.Exit(0);
                            }

                            // With "Only,4,5" and a reported 4, ",4" is found and setup continues.
                            // A reported 7 gives ",7", which is absent, so setup stops with
                            // ACReader102.
                            if (ACReaderCheck.Contains("Only") && !ACReaderCheck.Contains("," + iResult.ToString()))
                            {
                                m_ErrorCode = "ACReader102";
                                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ACReaderErrorNotFound: " + m_ErrorCode);
                                CloseEvvovikSplash();
                                System.Windows.MessageBox.Show(LanguageManager.ResolveText("ACReaderErrorNotFound") + " " + m_ErrorCode, "Evvovik Dental Systems Setup", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                System.Environment.Exit(0);
                            }
                        }
                    }
                    else
                    {
                        // A tool error is only logged, and setup continues without enforcing any
                        // mode.
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Error executing ACReader");
                    }
                }
            }
            return;
        }

        private void GetRegistryDefaultInstallFolders()
        {
            // Each of the four defaults is read from the same per-product registry key. The value
            // gets a trailing backslash and then goes through ValidateFilename, so a rejected or
            // too-short value ends up as an empty string.
            RegistryDefaultInstallRoot = ValidateFilename(TrailingBackslash(EvvovikProductManager.GetRegvalueContent("HKLM", "Software\\Evvovik Dental Systems\\SetupDefaults\\" + AppProductName, "InstallRoot")));
            // Only accepted values are logged. An empty property means "no registry default" for
            // whoever reads these four properties later.
            if (!string.IsNullOrEmpty(RegistryDefaultInstallRoot))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RegistryDefaultInstallRoot=" + RegistryDefaultInstallRoot);
            }

            RegistryDefaultDataDir = ValidateFilename(TrailingBackslash(EvvovikProductManager.GetRegvalueContent("HKLM", "Software\\Evvovik Dental Systems\\SetupDefaults\\" + AppProductName, "Data")));
            if (!string.IsNullOrEmpty(RegistryDefaultDataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RegistryDefaultDataDir=" + RegistryDefaultDataDir);
            }

            RegistryDefaultCAMDataDir = ValidateFilename(TrailingBackslash(EvvovikProductManager.GetRegvalueContent("HKLM", "Software\\Evvovik Dental Systems\\SetupDefaults\\" + AppProductName, "CAMData")));
            if (!string.IsNullOrEmpty(RegistryDefaultCAMDataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RegistryDefaultCAMDataDir=" + RegistryDefaultCAMDataDir);
            }

            RegistryDefaultCommonDataDir = ValidateFilename(TrailingBackslash(EvvovikProductManager.GetRegvalueContent("HKLM", "Software\\Evvovik Dental Systems\\SetupDefaults\\" + AppProductName, "CommonData")));
            if (!string.IsNullOrEmpty(RegistryDefaultCommonDataDir))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RegistryDefaultCommonDataDir=" + RegistryDefaultCommonDataDir);
            }
        }

        /// <summary>
        /// Check a filename for invalid chars and length.
        /// </summary>
        private string ValidateFilename(string testName)
        {
            // create invalid regex characters to check
            // https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
            string regexSearch = string.Format("[{0}]", System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidPathChars())));
            // The pattern is one character class built from the escaped result of
            // Path.GetInvalidPathChars. A single invalid character anywhere rejects the whole
            // path, and a null argument makes IsMatch throw ArgumentNullException.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(regexSearch);
            // Rejection returns string.Empty rather than throwing, so callers can test the result
            // with IsNullOrEmpty.
            if (r.IsMatch(testName))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ValidateFilename path contains invalid chars: " + testName);
                return string.Empty;
            }
            // minimum allowed path in file system
            if (testName.Length < 5)
            {
                // The limit is 5 characters. "C:\" (3) is rejected, while "D:\Data\" (8) passes.
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: ValidateFilename path is too short: " + testName);
                return string.Empty;
            }

            return testName; // is OK
        }

        private void RemoveOmnicamHeater()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveOmnicamHeater");
            // Detection only adds a log line. The removal below runs whether or not the flag is
            // set.
            if (m_bOmnicamSystem)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: OmnicamSystem detected");
            }
            string strSetupOmnicamHeaterPath = TrailingBackslash(CommonProgramFiles86) + "OmnicamHeater\\";
            string strInstallOmnicamHeaterPath = TrailingBackslash(System.IO.Directory.GetCurrentDirectory()) + "EvvovikTools\\OmnicamHeater\\";

            // The outer try covers the process lookup and kill. The two deletions each have their
            // own try, so a failed file delete does not stop the shortcut delete.
            try
            {
                string windirpath = TrailingBackslash(System.Environment.GetEnvironmentVariable("windir"));
                if (SCUtils.IsProcessOpen("chtr01.exe"))
                {
                    // The path test is case-insensitive through ToUpper on both sides. It kills
                    // the process only when its executable lies under the Windows directory, so a
                    // same-named process elsewhere is left running.
                    if( SCUtils.GetOpenProcessPath("chtr01.exe").ToUpper().Contains(windirpath.ToUpper()))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Killing chtr01.exe process");
                        SCUtils.KillProcess("chtr01.exe");
                    }
                }

                // The process is stopped first because a running executable's file generally
                // cannot be deleted on Windows.
                string destFile = TrailingBackslash(windirpath) + "SysWOW64\\chtr01.exe";
                try
                {
                    if (!string.IsNullOrEmpty(destFile) && SCUtils.MyFileExists(destFile))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleting heater file: " + destFile);
                        System.IO.File.Delete(destFile);
                    }
                }
                catch (System.Exception en)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception trying to delete OmnicamHeater file: " + destFile);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + en.Message);
                }

                // delete the heater shortcut
                string pathToLnk = string.Empty;
                string valueCommonStartup = string.Empty;
                try
                {
                    // "Common Startup" under Explorer's Shell Folders key gives the all-users
                    // startup folder, where the shortcut is looked for.
                    if (EvvovikProductManager.RegkeyExists("HKLM", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders"))
                    {
                        valueCommonStartup = EvvovikProductManager.GetRegvalueContent("HKLM", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Common Startup");
                    }
                    // When the key or value is missing, valueCommonStartup stays empty and the
                    // existence check decides whether anything is deleted.
                    pathToLnk = TrailingBackslash(valueCommonStartup) + "chtr01.lnk";
                    if (!string.IsNullOrEmpty(pathToLnk) && SCUtils.MyFileExists(pathToLnk))
                    {
                        BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Deleting heater shortcut: " + pathToLnk);
                        System.IO.File.Delete(pathToLnk);
                    }
                }
                catch (System.Exception em)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception trying to delete OmnicamHeater shortcut: " + pathToLnk);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + em.Message);
                }
            }
            catch (System.Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception trying to install OmnicamHeater");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            return;
        }

        private void RemoveSiConfig()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveSiConfig");

            // local admin or domain admin ?
            bool isUserInAdminGroup = (new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent())).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
            if (isUserInAdminGroup)
            {
                bool bServiceExists = SCUtils.CheckServiceInSCM("SiConfig");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Service SiConfig exists in SCM: " + bServiceExists.ToString());
                // Removal needs three things together: a non-empty SiConfigVersion, the service
                // registered in the service control manager, and the condition below.
                if (!string.IsNullOrEmpty(SiConfigVersion))
                {
                    if (bServiceExists)
                    {
                        // upgrade from older version?
                        if (!SPM.IsHigherOrEqualProductVersionInstalled(SiConfigProductCode, SiConfigVersion) && EvvovikProductManager.RegvalueExists("HKLM", "SYSTEM\\CurrentControlSet\\services\\SiConfig", "ImagePath", TrailingBackslash(ProgramFiles86) + "Common Files\\SiConfig\\SiConfig.exe"))
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Removing SiConfig");
                            // The flag is set before RemoveProduct runs, so it records that
                            // removal was attempted even if the removal itself does not complete.
                            m_bSiConfigRemoved = true;
                            SPM.RemoveProduct(SiConfigProductCode);
                        }
                        else
                        {
                            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: not necessary to remove SiConfig");
                        }
                    }
                }
            }
            return;
        }

        private void RemoveLicenseManager()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveLicenseManager");
            // Get LicenseManager version from setup-package
            string strLicenseManagerPackageFileVersion = SPM.GetExecutableProductVersion(TrailingBackslash(GetRedistExecutablePath("\\LicenseManager\\LicenseManager.exe")) + "LicenseManager\\LicenseManager.exe");
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Version of LicenseManager included in Setup: " + strLicenseManagerPackageFileVersion);
            Int32 intLicenseManagerProductCount = SPM.RemoveObsoleteLicenseManager(strLicenseManagerPackageFileVersion);
            // Negative results are status codes, not counts. Both -1 and -2 mean the installed
            // copy was the same or newer and was kept, and they differ only in the variant named
            // in the log.
            if (intLicenseManagerProductCount == -1)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseManager not removed because version is same or higher");
                return;
            }

            if (intLicenseManagerProductCount == -2)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: LicenseManager Standalone not removed because version is same or higher");
                return;
            }
            // Any other value is logged as the number of items that were removed.
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Removed LicenseManager items: " + intLicenseManagerProductCount);
            return;
        }

        private void RemoveEvvovikCert()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RemoveEvvovikCert");
            // GetRedistExecutablePath is given the package's relative path, and the same relative
            // part is appended again after the trailing backslash to form the full path to the
            // .msi.
            string EvvovikCertPath = TrailingBackslash(GetRedistExecutablePath("\\Packages\\EvvovikCert.msi")) + "Packages\\EvvovikCert.msi";
            // The installed product is removed only when the package carries its own
            // EvvovikCert.msi; otherwise it is left in place.
            if (SCUtils.MyFileExists(EvvovikCertPath))
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Removing EvvovikCert");
                SPM.RemoveProduct(EvvovikCertProductCode);
            }
            else
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: EvvovikCert.msi not present");
            }
            return;
        }

        /// <summary>
        /// Set the value of the node whose key matches keyname in an XML file
        /// </summary>
        public static bool WriteValueToXMLFile(string xmlFile, string nodename, string keyname, string newValue)
        {
            // Returns true only when a node matched and its value was replaced and the file was
            // saved. It returns false on no match and on any exception.
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WriteValueToXMLFile: " + xmlFile + " node: " + nodename + " keyname: " + keyname + " newvalue: " + newValue);
            bool bReturn = false;
            try
            {
                System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                // Setting XmlResolver to null stops Load from fetching external DTDs or entities
                // that the file refers to.
                xdoc.XmlResolver = null;
                xdoc.Load(xmlFile);
                // nodename is an XPath expression evaluated from the document root. For example,
                // "//appSettings/add" selects every such element, and each one is tested in
                // document order.
                System.Collections.IEnumerator xEnum = xdoc.SelectNodes(nodename).GetEnumerator();
                while (xEnum.MoveNext())
                {
                    // Matches the "key" attribute case-insensitively through ToUpper and changes
                    // only the first matching node. A selected node without "key" or "value"
                    // attributes causes a NullReferenceException, which the catch below turns into
                    // false.
                    if ((xEnum.Current as System.Xml.XmlNode).Attributes["key"].Value.ToUpper() == keyname.ToUpper())
                    {
                        (xEnum.Current as System.Xml.XmlNode).Attributes["value"].Value = newValue;
                        bReturn = true;
                        break;
                    }
                }
                // Save runs even when nothing matched, so the file is rewritten in XmlDocument's
                // output form either way.
                xdoc.Save(xmlFile);
                return bReturn;
            }
            catch (System.Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception while WriteCultureToConfig");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: WriteValueToXMLFile failed");
            return false;
        }

        public bool WriteAppinitXMLFile()
        {
            // preflight checks
            if (string.IsNullOrEmpty(m_InstallDir))
            {
                // Each failed precondition returns false before any file is opened.
                return false;
            }
            if (!SCUtils.MyDirExists(m_InstallDir))
            {
                return false;
            }
            if (string.IsNullOrEmpty(m_AppinitFileName))
            {
                return false;
            }
            System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.NewLineOnAttributes = false;
            // The file path is m_InstallDir concatenated directly with m_AppinitFileName, so
            // m_InstallDir must already end in a separator. XmlWriter.Create replaces any existing
            // file.
            System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(m_InstallDir + m_AppinitFileName, xmlWriterSettings);
            xmlWriter.WriteStartDocument();
            // Everything is written as attributes of one ApplicationInit root element, in a fixed
            // order.
            xmlWriter.WriteStartElement("ApplicationInit");
            xmlWriter.WriteAttributeString("InstallRoot", m_InstallRoot);
            xmlWriter.WriteAttributeString("InstallRootCADCAM", m_InstallRootCADCAM);
            xmlWriter.WriteAttributeString("InstallDir", m_InstallDir);
            xmlWriter.WriteAttributeString("DataDir", m_DataDir);
            // The four optional folders appear only when their matching Show flag is set, so a
            // reader of this file must treat those attributes as optional.
            if (m_bTLibDirShow)
            {
                xmlWriter.WriteAttributeString("TLibDir", m_TLibDir);
            }
            if (m_bTLibBioDirShow)
            {
                xmlWriter.WriteAttributeString("TLibBioDir", m_TLibBioDir);
            }
            if (m_bCommonDataDirShow)
            {
                xmlWriter.WriteAttributeString("CommonDataDir", m_CommonDataDir);
            }
            if (m_bCAMdataDirShow)
            {
                xmlWriter.WriteAttributeString("CAMdataDir", m_CAMdataDir);
            }
            xmlWriter.WriteAttributeString("Culture", m_AppLanguageCode);
            xmlWriter.WriteAttributeString("Region", m_AppRegionCode);
            xmlWriter.WriteAttributeString("Sidexis", m_SidexisOption);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Close flushes the writer and releases the file. Returning true means the file was
            // written.
            xmlWriter.Close();
            return true;
        }

        public bool WriteAppinitTextFile()
        {
            // preflight checks
            if (string.IsNullOrEmpty(m_InstallDir))
            {
                return false;
            }
            if (!SCUtils.MyDirExists(m_InstallDir))
            {
                return false;
            }
            if (string.IsNullOrEmpty(m_AppinitFileName))
            {
                return false;
            }

            // Stored values replace the current data-directory fields first. The detected values
            // below can then override them, so a detected path wins over a stored one.
            if (!string.IsNullOrEmpty(m_StoredDataDir))
            {
                // These assignments change the shared fields for good, not just for this file, so
                // anything reading m_DataDir afterwards sees the written value.
                m_DataDir = m_StoredDataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Restored UNC DataPath for Appinit File: " + m_DataDir);
            }

            if (!string.IsNullOrEmpty(m_StoredCAMdataDir))
            {
                m_CAMdataDir = m_StoredCAMdataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Restored UNC CAMdataPath for Appinit File: " + m_CAMdataDir);
            }

            if (!string.IsNullOrEmpty(m_StoredCommonDataDir))
            {
                m_CommonDataDir = m_StoredCommonDataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Restored UNC CommonDataPath for Appinit File: " + m_CommonDataDir);
            }

            // Overrides only when a detected value exists and differs. With a stored "\\srv\data\"
            // and a detected "D:\Data\", DataDir is written as "D:\Data\".
            if (!string.Equals(m_DataDir, m_DetectedDataDir) && !string.IsNullOrEmpty(m_DetectedDataDir))
            {
                m_DataDir = m_DetectedDataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using DetectedDataDir for Appinit File: " + m_DataDir);
            }

            if (!string.Equals(m_CAMdataDir, m_DetectedCAMdataDir) && !string.IsNullOrEmpty(m_DetectedCAMdataDir))
            {
                m_CAMdataDir = m_DetectedCAMdataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using DetectedCAMdataDir for Appinit File: " + m_CAMdataDir);
            }

            if (!string.Equals(m_CommonDataDir, m_DetectedCommonDataDir) && !string.IsNullOrEmpty(m_DetectedCommonDataDir))
            {
                m_CommonDataDir = m_DetectedCommonDataDir;
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Using DetectedCommonDataDir for Appinit File: " + m_CommonDataDir);
            }

            string txt = string.Empty;
            // encoding: utf16, Sidexis uses asciiencoding because original file has no encoding-line at beginning
            using (System.IO.StreamWriter outfile = new System.IO.StreamWriter(m_InstallDir + m_AppinitFileName, true, System.Text.Encoding.Unicode))
            {
                txt = "[Setup]";
                // Each line is trimmed at the start, and any bare "\n" inside a value is expanded
                // to the platform newline before WriteLine adds its own line end.
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));
                
                // Only InstallRoot gets a trailing backslash here. The other paths are written
                // exactly as stored, and TLibDir and TLibBioDir are never written in this text
                // form.
                txt = "InstallRoot=" + TrailingBackslash(m_InstallRoot);
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));

                txt = "InstallRootCADCAM=" + m_InstallRootCADCAM;
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));

                txt = "InstallDir=" + m_InstallDir;
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));

                txt = "DataDir=" + m_DataDir;
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));

                if (m_bCommonDataDirShow)
                {
                    txt = "CommonDataDir=" + m_CommonDataDir;
                    outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));
                }

                if (m_bCAMdataDirShow)
                {
                    txt = "CAMdataDir=" + m_CAMdataDir;
                    outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));
                }

                txt = "Culture=" + m_AppLanguageCode;
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));

                txt = "Region=" + m_AppRegionCode;
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));

                txt = "Sidexis=" + m_SidexisOption;
                outfile.WriteLine(txt.TrimStart().Replace("\n", System.Environment.NewLine));
            }

            return true;
        } // WriteAppinitTextFile

        private void RegistrationURL_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The URL is carried in the TextBlock's Uid property rather than in the displayed
            // text, so the sender must be a TextBlock.
            String url = (sender as System.Windows.Controls.TextBlock).Uid;
            // Starts the URL through the shell so it opens in the associated handler, normally the
            // default browser.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url));
            // Marking the event handled stops it from bubbling further up the visual tree.
            e.Handled = true;
        }

        private void NavigateURL_Click(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Uses the absolute form of the hyperlink's Uri, so a relative NavigateUri would need
            // a base for this to work.
            var url = e.Uri.AbsoluteUri;
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url));
            e.Handled = true;
        }

        private static void CreateShortcut(string ExecutablePath, string ShortcutName, string ShortcutGroup, string ShortcutDescription)
        {
            // The using block disposes the ShellLink once the .lnk file has been saved.
            using (ShellComponents.ShellLink shellLink = new ShellComponents.ShellLink())
            {
                shellLink.ShortCutFile = ShortcutName;
                shellLink.Target = ExecutablePath;
                // The icon comes from the target executable, and the working directory is that
                // executable's folder.
                shellLink.IconPath = ExecutablePath;
                shellLink.WorkingDirectory = System.IO.Path.GetDirectoryName(ExecutablePath);
                shellLink.Description = ShortcutDescription;
                shellLink.DisplayMode = ShellComponents.ShellLink.LinkDisplayMode.edmNormal;
                // ShortcutGroup is the folder that receives the .lnk. The file name is
                // ShortcutName, which is also stored as the link's ShortCutFile.
                shellLink.Save(TrailingBackslash(ShortcutGroup) + ShortcutName);
            }
        }

        private bool IsCodeMeterInstalled()
        {
            // minimum required CodeMeter version is pre-set here
            string strMinCodeMeterVersion = "5.20";
            // Delegates to the overload with the fixed minimum version "5.20".
            return IsCodeMeterInstalled(strMinCodeMeterVersion);
        }

        private bool IsCodeMeterInstalled(string requiredversion)
        {
            // An empty or null version falls back to the parameterless overload, which passes a
            // non-empty value, so the two calls cannot loop.
            if (string.IsNullOrEmpty(requiredversion))
            {
                // no version given, check against the minimum required version
                return IsCodeMeterInstalled();
            }

            bool IsInstalled = false;
            string strAssemblyGACPath = System.Environment.GetEnvironmentVariable("windir") + "\\assembly\\GAC\\WibuCMNet\\";
            // The policy folder name embeds the required version, for example "policy.5.20..." for
            // "5.20". A different required version therefore checks a different GAC folder.
            string strPolicyAssemblyGACPath = System.Environment.GetEnvironmentVariable("windir") + "\\assembly\\GAC\\policy." + requiredversion + ".WibuCmNET";
            
            string strProgramFiles86 = TrailingBackslash(System.Environment.GetEnvironmentVariable("ProgramFiles(x86)"));
            string executablePath = strProgramFiles86 + "CodeMeter\\Runtime\\bin\\CodeMeter.exe";
            if (SCUtils.MyFileExists(executablePath))
            {
                try
                {
                    string strFileProductVersion = GetExecutableFileVersion(executablePath);
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Version of detected CodeMeter.exe is: " + strFileProductVersion);
                    System.Version detectedCheckVersion = new System.Version(strFileProductVersion);
                    System.Version requiredCheckVersion = new System.Version(requiredversion);
                    // detectedCheckVersion.CompareTo(requiredCheckVersion) < 0 means strFileProductVersion is a lower version than strVersion.
                    // detectedCheckVersion.CompareTo(requiredCheckVersion) = 0 means they are the same.
                    // detectedCheckVersion.CompareTo(requiredCheckVersion) > 0 means strFileProductVersion is higher than strVersion.
                    int intVersionCheck = detectedCheckVersion.CompareTo(requiredCheckVersion);
                    if (intVersionCheck >= 0)
                    {
                        IsInstalled = true;
                    }
                }
                catch (System.Exception ex)
                {
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in IsCodeMeterInstalled");
                    BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
            }

            // we need CodeMeter and both folders to be present
            IsInstalled = IsInstalled && System.IO.Directory.Exists(strAssemblyGACPath) && !IsDirectoryEmpty(strAssemblyGACPath) && System.IO.Directory.Exists(strPolicyAssemblyGACPath) && !IsDirectoryEmpty(strPolicyAssemblyGACPath);
            return IsInstalled;
        } // IsCodeMeterInstalled

        /// <summary>
        /// Refreshing task tray icons
        /// </summary>
        public void RefreshTrayArea()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RefreshTrayArea start");
            //Gets the main system notification area window
            System.IntPtr systemTrayContainerHandle = System.IntPtr.Zero;
            // Walks the window class chain from the taskbar down to the toolbar that hosts the
            // visible notification icons. Each step searches among the children of the previous
            // handle.
            FindNestedWindow(ref systemTrayContainerHandle, "Shell_TrayWnd");
            FindNestedWindow(ref systemTrayContainerHandle, "TrayNotifyWnd");
            FindNestedWindow(ref systemTrayContainerHandle, "SysPager");
            FindNestedWindow(ref systemTrayContainerHandle, "ToolbarWindow32");
            // A zero handle means the chain could not be resolved, and that area is skipped.
            if (systemTrayContainerHandle != System.IntPtr.Zero)
            {
                RefreshTrayArea(systemTrayContainerHandle);
            }

            //Gets the overflow notification area window
            systemTrayContainerHandle = System.IntPtr.Zero;
            FindNestedWindow(ref systemTrayContainerHandle, "NotifyIconOverflowWindow");
            FindNestedWindow(ref systemTrayContainerHandle, "ToolbarWindow32");
            if (systemTrayContainerHandle != System.IntPtr.Zero)
            {
                RefreshTrayArea(systemTrayContainerHandle);
            }
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: RefreshTrayArea finish");
        } // RefreshTrayArea

        ///<summary>Redraws a window by sending WM_MOUSEMOVE across its client area.</summary>
        ///<param name="windowHandle">Handle of the window that will get refreshed</param>
        private static void RefreshTrayArea(System.IntPtr windowHandle)
        {
            RECT rect;
            // Only the right and bottom edges bound the loops, because a client rectangle starts
            // at 0,0.
            GetClientRect(windowHandle, out rect);
            // Steps every 5 pixels in both directions, which sends about (width/5) × (height/5)
            // messages.
            for (int x = 0; x < rect.right; x += 5)
            {
                for (int y = 0; y < rect.bottom; y += 5)
                {
                    // lParam packs y into the high word and x into the low word. For x=10 and y=5
                    // it is (5<<16)+10 = 327690.
                    SendMessage(windowHandle, 0x200 /*WM_MOUSEMOVE*/, 0, (y << 16) + x);
                }
            }
        } //// RefreshTrayArea

        private static void FindNestedWindow(ref System.IntPtr hWnd, string name)
        {
            // A zero handle means no parent yet, so the search is among top-level windows.
            // Otherwise it finds the first child with that class name, and the result replaces
            // hWnd in place.
            if (hWnd == System.IntPtr.Zero)
            {
                hWnd = FindWindow(name, null);
            }
            else
            {
                hWnd = FindWindowEx(hWnd, System.IntPtr.Zero, name, null);
            }
        } //// FindNestedWindow

        /// <summary>
        /// Return Window title of foreground Window
        /// </summary>
        private string GetActiveWindowTitle()
        {
            // Window titles longer than 255 characters are cut off. The 256 includes the
            // terminating null.
            System.Text.StringBuilder Buff = new System.Text.StringBuilder(256);
            System.IntPtr hWnd = GetForegroundWindow();

            // GetWindowText returns the number of characters copied. Zero covers both an empty
            // title and failure, and both give null.
            if (GetWindowText(hWnd, Buff, 256) > 0)
            {
                return Buff.ToString();
            }

            return null;
        }

        /// <summary>
        /// Bring Bootstrapper-Window to top
        /// </summary>
        private void BringBAWindowToFront()
        {
            // In silent mode the window is hidden from the taskbar and minimized instead of being
            // raised.
            if (!BootstrapperApp.IsSilentMode)
            {
                // A known password dialog takes priority. If it could be brought forward, the
                // installer window is not raised over it.
                if (m_CodeMeterCCPasswordDialogHandle != System.IntPtr.Zero)
                {
                    // Show the CodeMeter password dialog if CodeMeter use requires user's approval
                    bool bSuccess = BringCodeMeterCCWindowToFront();
                    if (bSuccess)
                    {
                        return;
                    }
                }

                // Otherwise the window is made topmost and activated only when maximized or on the
                // result tab. In any other state the method does nothing.
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    this.Topmost = true;
                    this.Activate();
                    return;
                }

                if (this.ResultTab.IsSelected)
                {
                    this.Topmost = true;
                    this.Activate();
                    return;
                }
            }
            else
            {
                this.ShowInTaskbar = false;
                this.WindowState = System.Windows.WindowState.Minimized;
            }
        }

        /// <summary>
        /// Called to bring the license manager to the optical attention of the user
        /// </summary>
        /// <returns>bool: Success (False if error, otherwise true)</returns>
        private bool BringLMWindowToFront()
        {
            // Acts only while the license-manager tab is selected, so the external window is not
            // raised during other steps.
            if (this.LicenseManagerExecutionTab.IsSelected)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: BringLMWindowToFront");
                if (SCUtils.IsProcessOpen("LicenseManager.exe"))
                {
                    // Topmost is cleared first so the installer window cannot stay above the
                    // external one. This also happens when no window handle is found and false is
                    // returned.
                    this.Topmost = false;
                    System.IntPtr hWnd = SCUtils.GetProcessWindowHandle("LicenseManager.exe");
                    if (hWnd != System.IntPtr.Zero)
                    {
                        SetForegroundWindow(hWnd);
                        return true;
                    }
                }
            }
            return false;
        } // BringLMWindowToFront

        /// <summary>
        /// Called to bring the CodeMeter Password dialog to the optical attention of the user
        /// </summary>
        private bool BringCodeMeterCCWindowToFront()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: BringCodeMeterCCWindowToFront");

            try
            {
                if (SCUtils.IsProcessOpen("CodeMeterCC.exe"))
                {
                    // m_CodeMeterCCPasswordDialogHandle contains handle to password input dialog window reported by LM
                    // Show the window if CodeMeter use requires user's approval
                    if (m_CodeMeterCCPasswordDialogHandle != System.IntPtr.Zero)
                    {
                        // The dialog is raised only while its stored handle is visible. A hidden
                        // or closed dialog gives false, and the caller then falls back to its own
                        // window handling.
                        if (IsWindowVisible(m_CodeMeterCCPasswordDialogHandle))
                        {
                            this.Topmost = false;
                            SetForegroundWindow(m_CodeMeterCCPasswordDialogHandle);
                            return true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception in BringCodeMeterCCWindowToFront");
                BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }

            return false;
        } // BringCodeMeterCCWindowToFront

        /// <summary>
        /// Force window to handle focus
        /// </summary>
        private void WindowLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Forwards to the deactivation handler with null event arguments, so WindowDeactivated
            // must not rely on its second parameter.
            WindowDeactivated(sender, null);
        }
    } // partial class InstallationView : System.Windows.Window, System.Windows.Markup.IComponentConnector
} // namespace SyreFen
