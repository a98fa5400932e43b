// Stand-in for the ShellLink helper library: writes a shortcut (.lnk) with the members the
// installer sets, through the Windows Script Host's "WScript.Shell" object. Windows only.
using System;
using System.Runtime.InteropServices;

namespace ShellComponents
{
    public class ShellLink : IDisposable
    {
        /// <summary>Window state of the started program, as the shortcut stores it.</summary>
        public enum LinkDisplayMode
        {
            edmNormal = 1
        }

        private dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));

        public string ShortCutFile { get; set; }
        public string Target { get; set; }
        public string IconPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }
        public LinkDisplayMode DisplayMode { get; set; } = LinkDisplayMode.edmNormal;

        /// <summary>Writes the shortcut to linkFile; ".lnk" is added when missing.</summary>
        public void Save(string linkFile)
        {
            if (!linkFile.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase))
            {
                linkFile += ".lnk";
            }
            dynamic link = shell.CreateShortcut(linkFile);
            link.TargetPath = Target;
            link.IconLocation = IconPath;
            link.WorkingDirectory = WorkingDirectory;
            link.Description = Description;
            link.WindowStyle = (int)DisplayMode;
            link.Save();
            Marshal.FinalReleaseComObject(link);
        }

        public void Dispose()
        {
            if (shell != null)
            {
                Marshal.FinalReleaseComObject(shell);
                shell = null;
            }
        }
    }
}
