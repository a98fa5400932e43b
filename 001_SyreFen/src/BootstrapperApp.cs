using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(SyreFen.BootstrapperApp))]

namespace SyreFen
{
    /// <summary>
    /// The managed bootstrapper application: the Burn engine loads this assembly (named in
    /// BootstrapperCore.config) and calls Run on its own thread.
    /// </summary>
    public class BootstrapperApp : BootstrapperApplication
    {
        /// <summary>Engine, command line and exit code of this run.</summary>
        public static BootstrapperCore.Model Model { get; private set; }

        /// <summary>True for /quiet or /passive (Burn's display level) and for /noui.</summary>
        public static bool IsSilentMode { get; set; }

        /// <summary>Folders handed in on the command line as InstallRoot=, DataDir=, CommonDataDir=, CAMdataDir=.</summary>
        public static string InstallRoot { get; private set; }
        public static string DataDir { get; private set; }
        public static string CommonDataDir { get; private set; }
        public static string CAMdataDir { get; private set; }

        /// <summary>The bundle's provider key, which Burn defaults to the bundle id: the key of its uninstall entry and package cache folder.</summary>
        public static string UninstallGUID => Model.Engine.StringVariables["WixBundleProviderKey"];

        /// <summary>Folder of the running setup program.</summary>
        public static string InstallerDirectory => Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);

        /// <summary>Folder the setup was started from, beside which the loose payloads (Redist\...) lie.</summary>
        public static string PayloadDirectory => Model.Engine.StringVariables["WixBundleOriginalSourceFolder"];

        /// <summary>Folder this assembly was extracted to, with its payloads (lng\, resources).</summary>
        public static string AssemblyDirectory => Path.GetDirectoryName(typeof(BootstrapperApp).Assembly.Location);

        /// <summary>Sets a Burn string variable that the packages read.</summary>
        public static void AddStringVariable(string name, string value)
        {
            Model.Engine.StringVariables[name] = value;
        }

        protected override void Run()
        {
            Model = new BootstrapperCore.Model(this);
            string[] args = Command.GetCommandLineArgs();
            IsSilentMode = Command.Display != Display.Full || Array.Exists(args, a => a.Equals("/noui", StringComparison.OrdinalIgnoreCase));
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq < 1) continue;
                string name = arg.Substring(0, eq).ToUpperInvariant();
                string value = arg.Substring(eq + 1).Trim('"');
                if (name == "INSTALLROOT") InstallRoot = value;
                else if (name == "DATADIR") DataDir = value;
                else if (name == "COMMONDATADIR") CommonDataDir = value;
                else if (name == "CAMDATADIR") CAMdataDir = value;
            }
            Engine.Log(LogLevel.Verbose, "BA: Run, action=" + Command.Action + ", display=" + Command.Display);

            // No WPF Application runs in the Burn host: relative pack URIs (the window's resources/*.png) resolve against this assembly.
            System.Windows.Application.ResourceAssembly = typeof(BootstrapperApp).Assembly;

            RootViewModel viewModel = new RootViewModel(this);
            // The window's constructor reads the detected features and related bundles.
            viewModel.InstallationViewModel.Refresh();
            SpinWait.SpinUntil(() => viewModel.InstallationViewModel.DetectCompleted, 4000);

            InstallationView view = new InstallationView(viewModel);
            // Closing the window ends the dispatcher (see the window's constructor).
            viewModel.InstallationViewModel.CloseView = () => view.Dispatcher.Invoke(new Action(view.Close));
            Model.WindowHandle = new WindowInteropHelper(view).EnsureHandle();
            view.Show();
            Dispatcher.Run();

            Engine.Log(LogLevel.Verbose, "BA: Quit with " + Model.Result);
            Engine.Quit(Model.Result);
        }
    }
}
