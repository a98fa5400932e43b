using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    /// <summary>
    /// What this run of the installer does and where the application goes: the engine's launch
    /// action and the application folder chosen on the folder page.
    /// </summary>
    public class ProductConfigurationInfo
    {
        public LaunchAction Action { get; set; }

        public string MainInstallDir { get; set; }
    }
}
