using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperCore
{
    /// <summary>
    /// What the window reads of the running bundle: the Burn engine, the command it was started
    /// with, and the exit code handed to Engine.Quit.
    /// </summary>
    public class Model
    {
        public Model(BootstrapperApplication bootstrapper)
        {
            Bootstrapper = bootstrapper;
        }

        public BootstrapperApplication Bootstrapper { get; private set; }

        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine Engine => Bootstrapper.Engine;

        public Command Command => Bootstrapper.Command;

        /// <summary>The exit code of the setup (an HRESULT from apply, or the window's own codes).</summary>
        public int Result { get; set; }

        /// <summary>Parent window of the engine's elevation and apply.</summary>
        public IntPtr WindowHandle { get; set; }
    }
}

namespace BootstrapperApp.Model
{
    /// <summary>The engine calls that files import as BootstrapperApp.Model.Engine.</summary>
    public static class Engine
    {
        public static void Log(LogLevel level, string message)
        {
            SyreFen.BootstrapperApp.Model.Engine.Log(level, message);
        }

        public static void CloseSplashScreen()
        {
            SyreFen.BootstrapperApp.Model.Engine.CloseSplashScreen();
        }
    }
}
