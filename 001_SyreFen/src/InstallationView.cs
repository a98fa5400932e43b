/*
 * Backs up and restores application data folders through temporary folders during uninstall and
 * upgrade, moves demo data into the data folders the user already has, and removes shared folders
 * once no other product folder remains. BackupCADCAMSubdirsTemp and RestoreCADCAMSubdirsTemp form
 * a pair: both hand each folder to RenameAppDirTemp, which picks a temp location from the folder's
 * parent, so a restore finds what the backup moved. The m_Detected* paths, the m_bUninstallKeep*
 * flags and m_bRestoredTempBackup are class state shared with the rest of the partial class.
 * FindEvvovikAppsInFolder scans the install root for other product folders and, as a side effect,
 * sets the keep flags that later uninstall steps read. Failures are mostly logged and swallowed,
 * so callers go on after a partial backup or restore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows.Shell;
using Microsoft.Win32;
using System.Windows.Threading;
using Ionic.Zip;
using System.ServiceProcess;
using System.Management;
using System.Windows.Media.Animation;
using Engine = BootstrapperApp.Model.Engine;

namespace SyreFen
{
    /// <summary>
    /// Interaction Installationview
    /// </summary>
    public partial class InstallationView : Window
    {
        #region Uninstall remaining data
        /// <summary>
        /// Moves each direct subfolder of the detected root aside, except folders that belong to a
        /// product or match the excluded name fragments. It then does the same for the seven
        /// detected system folders that lie outside that root. Folders inside the root were already
        /// covered by the subfolder loop.
        /// </summary>
        private void BackupCADCAMSubdirsTemp(string detectedcadcamdir)
        {
            Engine.Log(LogLevel.Verbose, "IV: BackupCADCAMSubdirsTemp: " + detectedcadcamdir);

            // An empty root means there is nothing to enumerate, and the system folders are
            // skipped too.
            if (string.IsNullOrEmpty(detectedcadcamdir)) { return; }

            foreach (string localdir in Directory.GetDirectories(detectedcadcamdir))
            {
                bool bIgnore = false;
                string foldername = new DirectoryInfo(localdir).Name;
                // Case is ignored by upper-casing both sides. A folder is kept in place if its
                // name contains either fixed fragment, or starts with any name in ProductNames or
                // AppProductNames.
                if (foldername.ToUpper().Contains("CONNECT CENTER") || foldername.ToUpper().Contains("LICENSE")) { bIgnore = true; }
                foreach (string s in EvvovikProductManager.ProductNames)
                {
                    if (foldername.ToUpper().StartsWith(s.ToUpper())) { bIgnore = true; break; }
                }

                foreach (string s in EvvovikProductManager.AppProductNames)
                {
                    if (foldername.ToUpper().StartsWith(s.ToUpper())) { bIgnore = true; break; }
                }
                // The true flag makes RenameAppDirTemp move the folder into its temp location.
                if (!bIgnore) { RenameAppDirTemp(localdir, true); }
            }
            //systemdirs
            if (!string.IsNullOrEmpty(detectedcadcamdir))
            {
                // A case-insensitive prefix test decides whether a folder is outside the root. For
                // example, with root C:\Apps\CADCAM, a data folder at E:\Data is moved aside here,
                // but C:\Apps\CADCAM\Data is not.
                if (!m_DetectedDataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedDataDir, true); }
                if (!m_DetectedCommonDataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedCommonDataDir, true); }
                if (!m_DetectedTLibDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedTLibDir, true); }
                if (!m_DetectedStackdataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedStackdataDir, true); }
                if (!m_DetectedTLibBioDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedTLibBioDir, true); }
                if (!m_DetectedCAMdataDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedCAMdataDir, true); }
                if (!m_DetectedLogsDir.ToUpper().StartsWith(detectedcadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedLogsDir, true); }
            }
        }

        /// <summary>
        /// Runs at most once per instance. It recomputes whether other product folders are
        /// installed, makes sure the backup target exists, and then moves every temp copy back.
        /// </summary>
        private void RestoreTempBackup()
        {
            // The flag is set before any work is done, so a second call returns at once even if
            // the first one failed part way.
            if (m_bRestoredTempBackup) { return; }

            m_bRestoredTempBackup = true;
            Engine.Log(LogLevel.Verbose, "IV: RestoreTempBackup");

            // Besides returning a result, FindEvvovikAppsInFolder can set the m_bUninstallKeep*
            // flags. The detected application folder is passed as the ignore path, so it does not
            // count as another product.
            m_bNoOtherEvvovikApps = !FindEvvovikAppsInFolder(TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\", m_DetectedApplicationPath);

            var restorefolder = m_BackupCADCAMDir;
            Engine.Log(LogLevel.Verbose, "IV: Before RestoreCADCAMSubdirsTemp: " + restorefolder);

            // The folder is created first because the restore writes folders back beneath it. A
            // failure to create it is only logged, and the existence check below then skips the
            // restore.
            if (!SCUtils.MyDirExists(restorefolder))
            {
                Engine.Log(LogLevel.Verbose, "IV: InstallRootCADCAM does not exist, creating it now: " + restorefolder);
                try
                {
                    Directory.CreateDirectory(restorefolder);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + ex.Message);
                }
            }
            // RestoreCADCAMSubdirsTemp throws if the temp backup folder cannot be enumerated. That
            // exception is caught and logged here.
            if (SCUtils.MyDirExists(restorefolder))
            {
                try
                {
                    RestoreCADCAMSubdirsTemp(restorefolder);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: Exception in RestoreCADCAMSubdirsTemp: " + restorefolder);
                    Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Picks a file pattern from the product key and moves the matching demo files from the
        /// freshly installed data folders into the user's stored or detected folders. A source
        /// folder left empty is deleted afterwards.
        /// </summary>
        private void MoveDemoData()
        {
            Engine.Log(LogLevel.Verbose, "IV: MoveDemoData");
            string fileextensionfilter = "*.*";

            // Each key maps to one pattern, or to two patterns joined by '|'. The three-argument
            // MoveFolderRecursively splits on '|' and runs once per pattern. An unknown key keeps
            // "*.*".
            switch (AppProductName.ToUpper())
            {
                case "CEREC":
                    fileextensionfilter = "*.rst";
                    break;
                case "CERECPREMIUM":
                    fileextensionfilter = "*.clab";
                    break;
                case "CERECPREMIUMCAM":
                    fileextensionfilter = "*.cblc|*.ccam";
                    break;
                case "ORTHO":
                    fileextensionfilter = "*.ortho";
                    break;
                case "CONNECT":
                    fileextensionfilter = "*.con";
                    break;
                case "INLAB":
                    fileextensionfilter = "*.lab";
                    break;
                case "INLABCAM":
                    fileextensionfilter = "*.blc|*.cam"; 
                    break;
                default:
                    break;
            }

            Engine.Log(LogLevel.Verbose, "IV: MoveDemoData Extensionfilter: " + fileextensionfilter);

            // This first target is the stored data folder, used only when it differs from the
            // install-time folder. The move is limited to the five non-CAM product keys.
            if (!string.IsNullOrEmpty(m_StoredDataDir) && !string.Equals(m_StoredDataDir, m_DataDir))
            {
                if (string.Equals(AppProductName, "CEREC", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "CERECPREMIUM", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "ORTHO", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "CONNECT", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    Engine.Log(LogLevel.Verbose, "IV: Data directory found! Move demo data to: " + m_StoredDataDir);
                    MoveFolderRecursively(m_DataDir, m_StoredDataDir, fileextensionfilter);
                    if (IsDirectoryEmpty(m_DataDir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Delete empty source DataDir: " + m_DataDir);
                        DeleteDirectory(m_DataDir, true);
                    }
                }
            }
            // This second target checks that m_DataDir still exists. The block above may already
            // have emptied and deleted it, and MoveFolderRecursively throws
            // DirectoryNotFoundException for a missing source.
            if (!string.IsNullOrEmpty(m_DetectedDataDir) && !string.Equals(m_DetectedDataDir, m_DataDir) && SCUtils.MyDirExists(m_DataDir))
            {
                if (string.Equals(AppProductName, "CEREC", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "CERECPREMIUM", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "ORTHO", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "CONNECT", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase)
                    )
                {
                    Engine.Log(LogLevel.Verbose, "IV: Data directory found! Move demo data to: " + m_DetectedDataDir);
                    MoveFolderRecursively(m_DataDir, m_DetectedDataDir, fileextensionfilter);
                    if (IsDirectoryEmpty(m_DataDir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Delete empty source DataDir: " + m_DataDir);
                        DeleteDirectory(m_DataDir, true);
                    }
                }
            }
            // CAM demo data follows the same stored-then-detected pattern, but only for the two
            // CAM product keys. It uses their two-pattern filters.
            if (!string.IsNullOrEmpty(m_StoredCAMdataDir) && !string.Equals(m_StoredCAMdataDir, m_CAMdataDir))
            {
                if (string.Equals(AppProductName, "CERECPREMIUMCAM", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "INLABCAM", StringComparison.InvariantCultureIgnoreCase))
                {
                    Engine.Log(LogLevel.Verbose, "IV: CAMdata directory found! Move demo data to: " + m_StoredCAMdataDir);
                    MoveFolderRecursively(m_CAMdataDir, m_StoredCAMdataDir, fileextensionfilter);
                    if (IsDirectoryEmpty(m_CAMdataDir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Delete empyt Source CAMdataDir: " + m_CAMdataDir);
                        DeleteDirectory(m_CAMdataDir, true);
                    }
                }
            }
            if (!string.IsNullOrEmpty(m_DetectedCAMdataDir) && !string.Equals(m_DetectedCAMdataDir, m_CAMdataDir) && SCUtils.MyDirExists(m_CAMdataDir))
            {
                if (string.Equals(AppProductName, "CERECPREMIUMCAM", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(AppProductName, "INLABCAM", StringComparison.InvariantCultureIgnoreCase))
                {
                    Engine.Log(LogLevel.Verbose, "IV: CAMdata directory found! Move demo data to: " + m_DetectedCAMdataDir);
                    MoveFolderRecursively(m_CAMdataDir, m_DetectedCAMdataDir, fileextensionfilter);
                    if (IsDirectoryEmpty(m_CAMdataDir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Delete empyt Source CAMdataDir: " + m_CAMdataDir);
                        DeleteDirectory(m_CAMdataDir, true);
                    }
                }
            }
            // Common data is moved for a single product key and always uses "*.ini", regardless of
            // the filter chosen above.
            if (!string.IsNullOrEmpty(m_StoredCommonDataDir) && !string.Equals(m_StoredCommonDataDir, m_CommonDataDir) && string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase))
            {
                Engine.Log(LogLevel.Verbose, "IV: CommonData directory found! Move generic maschine info to: " + m_StoredCommonDataDir);
                MoveFolderRecursively(m_CommonDataDir, m_StoredCommonDataDir, "*.ini");
                if (IsDirectoryEmpty(m_CommonDataDir))
                {
                    Engine.Log(LogLevel.Verbose, "IV: Delete empty Source CommonDataDir: " + m_CommonDataDir);
                    DeleteDirectory(m_CommonDataDir, true);
                }
            }
            if (!string.IsNullOrEmpty(m_DetectedCommonDataDir) && !string.Equals(m_DetectedCommonDataDir, m_CommonDataDir) && string.Equals(AppProductName, "INLAB", StringComparison.InvariantCultureIgnoreCase) && SCUtils.MyDirExists(m_CommonDataDir))
            {
                Engine.Log(LogLevel.Verbose, "IV: CommonData directory found! Move generic maschine info to: " + m_DetectedCommonDataDir);
                MoveFolderRecursively(m_CommonDataDir, m_DetectedCommonDataDir, "*.ini");
                if (IsDirectoryEmpty(m_CommonDataDir))
                {
                    Engine.Log(LogLevel.Verbose, "IV: Delete empty Source CommonDataDir: " + m_CommonDataDir);
                    DeleteDirectory(m_CommonDataDir, true);
                }
            }
        }

        /// <summary>
        /// Deletes the detected TLib and Stackdata folders. This happens only when the new install
        /// root matches the detected one, an old version is being replaced, and no other product
        /// folder is found under the root's CADCAM folder.
        /// </summary>
        private void RemoveObsoleteDataFolder()
        {
            Engine.Log(LogLevel.Verbose, "IV: RemoveObsoleteDataFolder");
            var installrootcadcam = SCUtils.TrailingBackslash(m_DetectedInstallRoot) + "CADCAM\\";

            try
            {
                // A null root makes ToUpper throw. That exception is caught below and only logged.
                if (m_InstallRoot.ToUpper() == m_DetectedInstallRoot.ToUpper() && m_bReplaceOldversion)
                {
                    if (!string.IsNullOrEmpty(m_DetectedTLibDir)  && SCUtils.MyDirExists(m_DetectedTLibDir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: TLib folder exists");
                        // m_InstallDir is ignored, so the product being installed does not block
                        // the deletion. The call can also set the keep flags as a side effect.
                        if (!FindEvvovikAppsInFolder(installrootcadcam, m_InstallDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Removing obsolete TLib folder");
                            DeleteDirectory(m_DetectedTLibDir, true);
                        }
                    }
                    if (!string.IsNullOrEmpty(m_DetectedStackdataDir) && SCUtils.MyDirExists(m_DetectedStackdataDir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Stackdata folder exists");
                        if (!FindEvvovikAppsInFolder(installrootcadcam, m_InstallDir))
                        {
                            Engine.Log(LogLevel.Verbose, "IV: Removing obsolete Stackdata folder");
                            DeleteDirectory(m_DetectedStackdataDir, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in RemoveObsoleteDataFolder: " + installrootcadcam);
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Reverses BackupCADCAMSubdirsTemp. It first brings back the system folders outside the
        /// root, then every folder found in the root's temp backup location.
        /// </summary>
        private void RestoreCADCAMSubdirsTemp(string cadcamdir)
        {
            Engine.Log(LogLevel.Verbose, "IV: RestoreCADCAMSubdirsTemp: " + cadcamdir);
            cadcamdir = TrailingBackslash(cadcamdir);
            // The normalised path with a trailing backslash is passed here, and cadcamdir + name
            // below relies on that backslash.
            var TempCADCAMBackupDir = TrailingBackslash(FindSameDriveTempPath(cadcamdir));

            if (!string.IsNullOrEmpty(cadcamdir))
            {
                // This uses the same outside-the-root prefix test as the backup, so the same set
                // of system folders is restored.
                if (!m_DetectedDataDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedDataDir, false); }
                if (!m_DetectedCommonDataDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedCommonDataDir, false); }
                if (!m_DetectedTLibDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedTLibDir, false); }
                if (!m_DetectedStackdataDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedStackdataDir, false); }
                if (!m_DetectedTLibBioDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedTLibBioDir, false); }
                if (!m_DetectedCAMdataDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedCAMdataDir, false); }
                if (!m_DetectedLogsDir.ToUpper().StartsWith(cadcamdir.ToUpper())) { RenameAppDirTemp(m_DetectedLogsDir, false); }
            }
            // Directory.GetDirectories throws if this temp folder does not exist. The caller
            // catches that.
            foreach (string templocaldir in Directory.GetDirectories(TempCADCAMBackupDir))
            {
                string localdirname = new DirectoryInfo(templocaldir).Name;
                // Folders whose names contain "_ConfigfilesTemp" are left in the temp location and
                // are not restored into the root.
                if (!localdirname.Contains("_ConfigfilesTemp"))
                {
                    RenameAppDirTemp(cadcamdir + localdirname, false);
                }
            }
        }

        /// <summary>
        /// Moves a folder to its temp location when backup is true, and back from it when false.
        /// The temp path is FindSameDriveTempPath of the folder's parent plus the folder's own
        /// name, so both directions compute the same location.
        /// </summary>
        private void RenameAppDirTemp(string dirname, bool backup)
        {
            if (string.IsNullOrEmpty(dirname)) { return; }

            // A backup of a missing folder is skipped. A restore goes ahead even if the folder is
            // missing, because it is recreated from the temp copy.
            if (backup && !SCUtils.MyDirExists(dirname)) { return; }

            Engine.Log(LogLevel.Verbose, "IV: RenameAppDirTemp: " + dirname + " Backup: " + backup);

            string dircad = Directory.GetParent(dirname).FullName;
            // For a path with a trailing backslash, Directory.GetParent returns the folder itself,
            // so one more step up is needed. For example, D:\Root\Data\ gives D:\Root\ here, while
            // D:\Root\Data gives D:\Root.
            if (dirname[dirname.Length - 1] == '\\') { dircad = TrailingBackslash(Directory.GetParent(dircad).FullName); }

            string dirname2 = new DirectoryInfo(dirname).Name;

            // DirectoryInfo.Name ignores a trailing backslash, so both spellings of the same
            // folder map to the same temp folder name.
            string newtempdir = TrailingBackslash(FindSameDriveTempPath(dircad) + dirname2);

            try
            {
                if (backup)
                {
                    Engine.Log(LogLevel.Verbose, "IV: RenameAppDirTemp move from: " + dirname + " to: " + newtempdir);
                    // An older temp copy is cleared first. That way no file is skipped as already
                    // existing, and deleting the source after a true result loses nothing.
                    if (SCUtils.MyDirExists(newtempdir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: Destdir exists already: " + newtempdir);
                        DeleteDirectory(newtempdir, true);
                    }
                    // The source is deleted only if every level of the move reported success.
                    // Otherwise both copies stay in place.
                    if (MoveFolderRecursively(dirname, newtempdir, "*.*", false, true))
                    {
                        DeleteDirectory(dirname, true);
                    }
                }
                else
                {
                    // A restore with no temp copy does nothing.
                    if (SCUtils.MyDirExists(newtempdir))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: RenameAppDirTemp copy from: " + newtempdir + " to: " + dirname);
                        if (MoveFolderRecursively(newtempdir, dirname, "*.*", false, true))
                        {
                            DeleteDirectory(newtempdir, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in RenameAppDirTemp from: " + dirname + " to: " + newtempdir);
                Engine.Log(LogLevel.Verbose, "IV: Exception message: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the files of one folder level and, if recursive is set, each subfolder in turn.
        /// It returns false only if this level's destination cannot be created or an exception
        /// occurs here. filemask is only logged and passed down, because the file listing takes no
        /// pattern.
        /// </summary>
        public static bool CopyFolderRecursively(string sourceFolder, string destFolder, string filemask, bool overwriteexisting, bool recursive)
        {
            Engine.Log(LogLevel.Verbose, "IV: CopyFolderRecursively: " + filemask + " from " + sourceFolder + " to: " + destFolder);

            bool bIsSucceeded = true;

            if (!SCUtils.MyDirExists(destFolder))
            {
                try
                {
                    Directory.CreateDirectory(destFolder);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + ex.Message);
                    return false;
                }
            }

            try
            {
                string[] files = Directory.GetFiles(sourceFolder);
                foreach (string file in files)
                {
                    string name = Path.GetFileName(file);
                    string dest = Path.Combine(destFolder, name);
                    string filename = new FileInfo(file).Name;
                    // Existing destination files are skipped and logged, so File.Copy only runs
                    // for names not yet present.
                    if (!SCUtils.MyFileExists(dest))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CopyFile: " + name + " from: " + sourceFolder + " to: " + destFolder);
                        File.Copy(file, dest, overwriteexisting);
                    }
                    else
                    {
                        Engine.Log(LogLevel.Verbose, "IV: CopyFile exists already: " + dest);
                    }
                }

                // Each nested call logs its own failures. Their results are not combined into this
                // level's return value.
                if (recursive)
                {
                    string[] folders = Directory.GetDirectories(sourceFolder);
                    foreach (string folder in folders)
                    {
                        string name = Path.GetFileName(folder);
                        string dest = Path.Combine(destFolder, name);
                        CopyFolderRecursively(folder, dest, filemask, overwriteexisting, recursive);
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in CopyFolderRecursively: " + ex.Message);
                return false;
            }

            return bIsSucceeded;
        }

        /// <summary>
        /// Moves matching files into destFolder, keeping only the last two folder levels above each
        /// file. If a file with the same name already exists, the existing middle folder is renamed
        /// to a timestamped backup first. The first failed copy stops the whole move and returns
        /// false.
        /// </summary>
        public static bool MoveFolderRecursively(string sourceFolder, string destFolder, string filemask)
        {
            bool bIsSucceeded = false;
            Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively(string sourceFolder, string destFolder, string filemask): " + filemask + " from " + sourceFolder + " to: " + destFolder);
            if (sourceFolder == null)
                throw new ArgumentNullException("sourceFolder", "The sourceFolder can not be null.");

            if (destFolder == null)
                throw new ArgumentNullException("destFolder", "The destFolder can not be null.");

            if (filemask == null)
                throw new ArgumentNullException("filemask", "The filemask can not be null.");


            var sourceDirectory = new DirectoryInfo(sourceFolder);

            if (!sourceDirectory.Exists)
                throw new DirectoryNotFoundException("The path specified as src is invalid: " + sourceFolder);

            var destDirectory = new DirectoryInfo(destFolder);

            // A blank mask becomes "*.*". A null mask throws above.
            if (String.IsNullOrWhiteSpace(filemask))
            {
                filemask = "*.*";
                Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - No valid filemask found! Using: " + filemask);
            }

            // Each '|'-separated pattern gets its own pass. The value returned is the result of
            // the last pass.
            if (filemask.Contains("|"))
            {
                string[] multiplefileextensions = filemask.Split('|');
                Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Multiple relvant fileextensions found!");
                foreach (string extension in multiplefileextensions)
                {
                    bIsSucceeded = MoveFolderRecursively(sourceFolder, destFolder, extension);
                }
                return bIsSucceeded;
            }

            // Matching files are collected at every depth before any are moved, so folders deleted
            // during the loop do not change the list.
            string[] files = Directory.GetFiles(sourceFolder, filemask, SearchOption.AllDirectories);
            foreach (string file in files)
            {


                // For a file at C:\Src\A\B\f.x, these are C:\Src\A\B, C:\Src\A and C:\Src, named
                // by the code's own levels.
                string FileName = Path.GetFileName(file);
                string patientfolder = Path.GetDirectoryName(file);
                string casefolder = Path.GetDirectoryName(patientfolder);
                string doctorfolder = Path.GetDirectoryName(casefolder);


                // Continuing the example with destFolder D:\Dst, destfile is D:\Dst\A\B\f.x, and
                // destfile1, destfile2 and destfile3 are D:\Dst\A\B, D:\Dst\A and D:\Dst. A deeper
                // file such as C:\Src\X\A\B\f.x also lands at D:\Dst\A\B\f.x.
                string destfile = file.Replace(doctorfolder, destFolder);
                string destfile1 = Path.GetDirectoryName(destfile);
                string destfile2 = Path.GetDirectoryName(destfile1);
                string destfile3 = Path.GetDirectoryName(destfile2);

                var destfileinfo = new FileInfo(destfile);
                // On a name clash, destfile2 (D:\Dst\A in the example) is moved aside under
                // destfile3 as "na,na,," + time in yyMMdd-HHmmss + ",Backup,". The new file then
                // goes into a freshly created folder.
                if (destfileinfo.Exists)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Target file already exists: " + destfile);
                    DateTime dateTime = System.DateTime.Now;
                    string sDateTime = dateTime.ToString("yyMMdd-HHmmss");
                    string patientname = "na,na,," + sDateTime + ",Backup,";
                    // The time is advanced one second at a time until the name is free, so two
                    // clashes within the same second still get distinct folders.
                    string newpatientfolder = Path.Combine(destfile3, patientname);
                    while (Directory.Exists(newpatientfolder))
                    {
                        dateTime = dateTime.AddSeconds(1);
                        newpatientfolder = Path.Combine(destfile3, "na,na,," + dateTime.ToString("yyMMdd-HHmmss") + ",Backup,");
                    }
                    Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Creating Backup @: " + newpatientfolder);
                    //rename existing patient folder
                    DirectoryInfo Dir = new DirectoryInfo(destfile2);
                    // This moves the whole existing folder, including files not in the current
                    // file list.
                    Dir.MoveTo(newpatientfolder);
                }

                // The levels are created from the outside in, because destfile2 may have just been
                // renamed away.
                if (!Directory.Exists(destfile3))
                {
                    Directory.CreateDirectory(destfile3);
                }
                if (!Directory.Exists(destfile2))
                {
                    Directory.CreateDirectory(destfile2);
                }
                if (!Directory.Exists(destfile1))
                {
                    Directory.CreateDirectory(destfile1);
                }

                // CopyTo without an overwrite flag throws if the file is present. Any copy error
                // aborts the remaining files, and earlier files stay moved.
                try
                {
                    FileInfo file1 = new FileInfo(file);
                    file1.CopyTo(destfile);
                }
                catch (Exception)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Aborting ... Copy Exception!");
                    return false;
                }
                // Only the copied file is removed. The source patient folder is deleted once
                // nothing is left in it.
                File.Delete(file);
                // The folder holding the file is removed only when nothing is left in it. Its
                // parent folders stay in place.
                if (Directory.GetFileSystemEntries(patientfolder).Length == 0)
                {
                    Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively - Deleting source patient: " + patientfolder);
                    Directory.Delete(patientfolder, true);
                }
            }
            // This is also true when no file matched the mask.
            return true;
        }

        /// <summary>
        /// Moves files level by level with File.Move, skipping any name that already exists at the
        /// destination, and recurses into subfolders if recursive is set. It returns false if any
        /// level fails. filemask and overwriteexisting are only passed along. Skipped files stay in
        /// the source folder.
        /// </summary>
        public static bool MoveFolderRecursively(string sourceFolder, string destFolder, string filemask, bool overwriteexisting, bool recursive)
        {
            Engine.Log(LogLevel.Verbose, "IV: MoveFolderRecursively: " + filemask + " from " + sourceFolder + " to: " + destFolder);

            bool bIsSucceeded = true;

            if (!SCUtils.MyDirExists(destFolder))
            {
                try
                {
                    Directory.CreateDirectory(destFolder);
                }
                catch (Exception ex)
                {
                    Engine.Log(LogLevel.Verbose, "IV: CreateDirectory Exception: " + ex.Message);
                    return false;
                }
            }

            try
            {
                string[] files = Directory.GetFiles(sourceFolder);
                foreach (string file in files)
                {
                    string name = Path.GetFileName(file);
                    string dest = Path.Combine(destFolder, name);
                    string filename = new FileInfo(file).Name;

                    // An existing destination file is left untouched, and its source file remains
                    // behind.
                    if (!SCUtils.MyFileExists(dest))
                    {
                        Engine.Log(LogLevel.Verbose, "IV: MoveFile: " + name + " from: " + sourceFolder + " to: " + destFolder);
                        File.Move(file, dest);
                    }
                    else
                    {
                        Engine.Log(LogLevel.Verbose, "IV: MoveFile exists already: " + dest);
                    }
                }

                if (recursive)
                {
                    string[] folders = Directory.GetDirectories(sourceFolder);
                    foreach (string folder in folders)
                    {
                        string name = Path.GetFileName(folder);
                        string dest = Path.Combine(destFolder, name);
                        // Unlike CopyFolderRecursively, a failed nested move makes this level
                        // return false. RenameAppDirTemp then keeps the source folder.
                        if (!MoveFolderRecursively(folder, dest, filemask, overwriteexisting, recursive)) { bIsSucceeded = false; }
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Verbose, "IV: Exception in MoveFolderRecursively: " + ex.Message);
                return false;
            }

            return bIsSucceeded;
        }

        /// <summary>
        /// Returns true if any subfolder of the given folder, other than ignorepath, is named after
        /// or starts with a name in ProductNames or AppProductNames. On a match it also sets the
        /// m_bUninstallKeep* flags to true, and this method never clears them. A missing folder
        /// returns false and leaves the flags unchanged.
        /// </summary>
        private bool FindEvvovikAppsInFolder(string installrootcadcam, string ignorepath)
        {
            bool bFoundothersirona = false;
            string foldername = string.Empty;
            string appfolder = string.Empty;

            if (!SCUtils.MyDirExists(installrootcadcam)) { return false; }

            foreach (string localdir in Directory.GetDirectories(installrootcadcam))
            {
                appfolder = new DirectoryInfo(localdir).FullName;
                appfolder = TrailingBackslash(appfolder);
                // The folder path gets a trailing backslash before a case-insensitive comparison,
                // so ignorepath only matches if it also ends with a backslash. An empty ignorepath
                // excludes nothing.
                if (string.IsNullOrEmpty(ignorepath) || appfolder.ToUpper() != ignorepath.ToUpper())
                {
                    foldername = new DirectoryInfo(localdir).Name;
                    foreach (string appname in EvvovikProductManager.ProductNames)
                    {
                        // A folder counts if its name equals a product name, or starts with one,
                        // unless it is EVVOVIK CONNECT CENTER or CONNECT CENTER.
                        if (foldername.ToUpper() == appname.ToUpper() || (foldername.ToUpper().StartsWith(appname.ToUpper()) && foldername.ToUpper() != "EVVOVIK CONNECT CENTER" && foldername.ToUpper() != "CONNECT CENTER"))
                        {
                            bFoundothersirona = true;
                            // CAM data is kept only when the matching product name contains either
                            // of the two substrings tested here, upper-cased.
                            if (appname.ToUpper().Contains("INLAB") || appname.ToUpper().Contains("PREMIUM")) { m_bUninstallKeepCAMdata = true; }
                        }
                    }
                    foreach (string appname in EvvovikProductManager.AppProductNames)
                    {
                        if (foldername.ToUpper() == appname.ToUpper() || (foldername.ToUpper().StartsWith(appname.ToUpper()) && foldername.ToUpper() != "EVVOVIK CONNECT CENTER" && foldername.ToUpper() != "CONNECT CENTER"))
                        {
                            bFoundothersirona = true;
                            if (appname.ToUpper().Contains("INLAB") || appname.ToUpper().Contains("PREMIUM")) { m_bUninstallKeepCAMdata = true; }
                        }
                    }
                }
            }
            // A match in either list sets the six general keep flags together.
            if (bFoundothersirona)
            {
                //General Keep all if any other is installed
                m_bUninstallKeepData = true;
                m_bUninstallKeepTLib = true;
                m_bUninstallKeepTLibBio = true;
                m_bUninstallKeepCommonData = true;
                m_bUninstallKeepLogs = true;
                m_bUninstallKeepStackdata = true;
            }
            return bFoundothersirona;
        }

        /// <summary>
        /// Returns true for a missing or empty folder. It returns false as soon as a subfolder is
        /// found that is not the detected application folder, not AppDirName and not CADCAM. Only
        /// subfolders are checked; loose files do not change the result.
        /// </summary>
        private bool NoUnknownFilesOrFolders(string dirnanme)
        {
            bool retval = true;
            string foldername = string.Empty;
            if (!SCUtils.MyDirExists(dirnanme)) { return true; }
            if (IsDirectoryEmpty(dirnanme)) { return true; }
            foreach (string localdir in Directory.GetDirectories(dirnanme))
            {
                foldername = new DirectoryInfo(localdir).Name;
                // The application path is compared with a trailing backslash on both sides, while
                // the other two checks compare folder names only, ignoring case.
                if (TrailingBackslash(localdir).ToUpper() != TrailingBackslash(m_DetectedApplicationPath).ToUpper() &&
                    foldername.ToUpper() != AppDirName.ToUpper() &&
                    foldername.ToUpper() != "CADCAM")
                {
                    retval = false;
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// DirectoryInfo.Parent is null for a root path, so calling this with a drive root throws.
        /// </summary>
        private string GetParentDir(string myfilename)
        {
            var file = new DirectoryInfo(myfilename);
            return file.Parent.FullName;
        }
        #endregion
    }
}
