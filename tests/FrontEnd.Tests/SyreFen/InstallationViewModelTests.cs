/*
 * Drives SyreFen's installation view model against a fake Burn bundle instead of a real engine.
 * Bundle derives from BootstrapperApplication. It wraps the recording BurnFacade in an Engine
 * built by reflection and sets BootstrapperApp.Model, which is static, so each test starts from a
 * new bundle. The tests raise Burn's plan, apply and progress events themselves through Bundle's
 * helpers. They then check the engine calls BurnFacade recorded, the view model's state and the
 * names of the changed properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FrontEnd.Tests.SyreFen
{
    /// <summary>
    /// The install job of the bootstrapper from the view models to the engine: the install
    /// command plans, StartApply applies once the plan is complete, and the apply's completion
    /// reaches the window as the property changes its final cleanup waits for.
    /// </summary>
    public class InstallationViewModelTests
    {
        [Fact]
        public void InstallPlansThenAppliesAndReportsCompletion()
        {
            Bundle bundle = new Bundle();
            global::SyreFen.InstallationViewModel ivm = new global::SyreFen.RootViewModel(bundle).InstallationViewModel;
            List<string> changes = new List<string>();
            ivm.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            ivm.InstallCommand.Execute(null);
            // StartApply before the plan has completed must not apply yet; only the plan call is
            // recorded.
            ivm.StartApply();
            Assert.Equal(new[] { "Plan Install" }, bundle.Burn.Calls);

            // A plan status of 0 counts as success, and since StartApply was already asked for,
            // Apply follows at once.
            bundle.Complete(0);
            Assert.Equal(new[] { "Plan Install", "Apply" }, bundle.Burn.Calls);

            bundle.Begin();
            Assert.True(ivm.IsApplying);
            // RestartRequired here is what turns IsRestartRequired on; status 0 gives Applied and
            // ends up in Model.Result.
            bundle.Finish(0, ApplyRestart.RestartRequired);

            Assert.Equal(global::SyreFen.InstallationState.Applied, ivm.InstallationState);
            Assert.True(ivm.IsRestartRequired);
            Assert.False(ivm.IsApplying);
            Assert.Equal(0, global::SyreFen.BootstrapperApp.Model.Result);
            Assert.Contains("InstallCompleted", changes);
            // IsApplying going false is the last change raised, after InstallCompleted.
            Assert.Equal("IsApplying", changes[changes.Count - 1]);
        }

        [Fact]
        public void FailedPlanOrApplyEndsWithFailedAndItsStatus()
        {
            Bundle bundle = new Bundle();
            global::SyreFen.RootViewModel root = new global::SyreFen.RootViewModel(bundle);
            List<string> changes = new List<string>();
            root.InstallationViewModel.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            root.InstallationViewModel.UninstallCommand.Execute(null);
            root.InstallationViewModel.StartApply();
            // A nonzero plan status is a failure: no Apply follows, "Failed" is raised and the
            // status is kept as Model.Result.
            bundle.Complete(unchecked((int)0x80070005));
            Assert.Equal(new[] { "Plan Uninstall" }, bundle.Burn.Calls);
            Assert.Contains("Failed", changes);
            Assert.Equal(unchecked((int)0x80070005), global::SyreFen.BootstrapperApp.Model.Result);

            root.InstallationViewModel.InstallCommand.Execute(null);
            bundle.Complete(0);
            // This time the plan completes first and StartApply comes after, which also leads to
            // Apply.
            root.InstallationViewModel.StartApply();
            Assert.Equal("Apply", bundle.Burn.Calls[bundle.Burn.Calls.Count - 1]);
            root.Canceled = true;
            // With the root's Canceled set, the progress handler answers Cancel, which tells Burn
            // to stop.
            Assert.Equal(Result.Cancel, bundle.Progress(50));
            bundle.Finish(unchecked((int)0x800704C7), ApplyRestart.None);
            Assert.Equal(global::SyreFen.InstallationState.Failed, root.InstallationViewModel.InstallationState);
            Assert.Equal(unchecked((int)0x800704C7), global::SyreFen.BootstrapperApp.Model.Result);
        }

        /// <summary>The bundle as Burn would load it, on the engine facade below; raises the engine's events.</summary>
        private class Bundle : BootstrapperApplication
        {
            public readonly BurnFacade Burn = new BurnFacade();

            public Bundle()
            {
                // Engine has only a non-public constructor taking the engine interface, so it is
                // made by reflection around BurnFacade.
                Engine engine = (Engine)Activator.CreateInstance(typeof(Engine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { Burn }, null);
                // Burn normally supplies the engine; it is set here by reflection so the view
                // models' engine calls land in BurnFacade.
                typeof(BootstrapperApplication).GetProperty("Engine").SetValue(this, engine);
                typeof(global::SyreFen.BootstrapperApp).GetProperty("Model").SetValue(null, new global::BootstrapperCore.Model(this));
            }

            /// <summary>
            /// Nothing runs a message loop; the tests raise the engine's events directly.
            /// </summary>
            protected override void Run()
            {
            }

            public void Complete(int status) => OnPlanComplete(new PlanCompleteEventArgs(status));

            public void Begin() => OnApplyBegin(new ApplyBeginEventArgs());

            public void Finish(int status, ApplyRestart restart) => OnApplyComplete(new ApplyCompleteEventArgs(status, restart));

            public Result Progress(int percent)
            {
                ExecuteProgressEventArgs e = new ExecuteProgressEventArgs("package", percent, percent);
                OnExecuteProgress(e);
                // Handlers answer through e.Result, which is read back after they have run.
                return e.Result;
            }
        }

        /// <summary>Test facade of the Burn engine (its Engine class wraps this interface): records the calls.</summary>
        private class BurnFacade : IBootstrapperEngine
        {
            public readonly List<string> Calls = new List<string>();

            public void Detect(IntPtr hwndParent) => Calls.Add("Detect");
            /// <summary>
            /// The action's enum name makes entries such as "Plan Install" or "Plan Uninstall".
            /// </summary>
            public void Plan(LaunchAction action) => Calls.Add("Plan " + action);
            public void Apply(IntPtr hwndParent) => Calls.Add("Apply");
            public void Log(LogLevel level, string wzMessage) { }
            public void GetPackageCount(out int pcPackages) => pcPackages = 0;
            /// <summary>
            /// All three variable getters report failure with the same fixed nonzero code and give
            /// zero values.
            /// </summary>
            public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return unchecked((int)0x80070490); }
            public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) => unchecked((int)0x80070490);
            public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return unchecked((int)0x80070490); }
            public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => 0;
            public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => 0;
            public void EvaluateCondition(string wzCondition, out bool pf) => pf = false;
            public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => pnResult = 0;
            public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => pnResult = 0;
            public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
            public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
            public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
            public void SetVariableNumeric(string wzVariable, long llValue) { }
            public void SetVariableString(string wzVariable, IntPtr wzValue) { }
            public void SetVariableVersion(string wzVariable, long qwValue) { }
            public void CloseSplashScreen() { }
            public int Elevate(IntPtr hwndParent) => 0;
            public void Quit(int dwExitCode) => Calls.Add("Quit " + dwExitCode);
            public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
        }
    }
}
