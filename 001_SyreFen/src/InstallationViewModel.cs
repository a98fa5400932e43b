/*
 * Wraps the Burn engine for the installer window and turns its callbacks into property changes the
 * window can watch. A detect resets and then counts the installed MSI features and collects the
 * ids of related bundles. A plan overrides chosen features with the Is...Required flags, and an
 * apply reports the current package, the messages and the final outcome. StartApply and
 * OnPlanComplete share planCompleted and applyRequested under a lock on this object, so Apply is
 * called once, by whichever of the two runs second. Every outcome is written to
 * BootstrapperApp.Model.Result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    public enum InstallationState
    {
        Initializing,
        Detecting,
        Waiting,
        Planning,
        Applying,
        Applied,
        Failed
    }

    /// <summary>
    /// Drives the engine for the window: Refresh detects, the install and uninstall commands plan,
    /// StartApply applies once the plan is complete. The window's final cleanup waits for the
    /// property changes "IsApplying" and "InstallCompleted" or "Failed".
    /// </summary>
    public class InstallationViewModel : PropertyNotifyBase
    {
        private readonly RootViewModel root;
        private readonly BootstrapperApplication bootstrapper;
        private readonly List<string> relatedBAUninstallIDs = new List<string>();
        private InstallationState installationState;
        private bool isApplying;
        private bool planCompleted;
        private bool applyRequested;
        private string title;
        private string message;

        public InstallationViewModel(RootViewModel root, BootstrapperApplication bootstrapper)
        {
            this.root = root;
            this.bootstrapper = bootstrapper;
            // Clearing both collections at the start of each detect keeps a repeated Refresh from
            // counting features or related bundles twice.
            bootstrapper.DetectBegin += (sender, e) => { LocalFeatures = 0; relatedBAUninstallIDs.Clear(); };
            // Each related bundle adds one entry, and duplicates are not filtered out.
            bootstrapper.DetectRelatedBundle += (sender, e) => relatedBAUninstallIDs.Add(e.ProductCode);
            // Only features in the Local state are counted; for example, three detected features
            // of which two are Local give LocalFeatures = 2.
            bootstrapper.DetectMsiFeature += (sender, e) => { if (e.State == FeatureState.Local) LocalFeatures++; };
            // Waiting and DetectCompleted are set whatever status the detect ended with.
            bootstrapper.DetectComplete += (sender, e) => { InstallationState = InstallationState.Waiting; DetectCompleted = true; };
            bootstrapper.PlanMsiFeature += OnPlanMsiFeature;
            bootstrapper.PlanComplete += OnPlanComplete;
            bootstrapper.ApplyBegin += (sender, e) => { InstallationState = InstallationState.Applying; IsApplying = true; };
            // Title receives the package id, not a display name.
            bootstrapper.ExecutePackageBegin += (sender, e) => Title = e.PackageId;
            // An empty MSI message leaves the previous Message in place.
            bootstrapper.ExecuteMsiMessage += (sender, e) => { if (!string.IsNullOrEmpty(e.Message)) Message = e.Message; };
            bootstrapper.Error += (sender, e) => Message = e.ErrorMessage;
            bootstrapper.ApplyComplete += OnApplyComplete;

            // The install and uninstall commands only plan; nothing is applied until StartApply is
            // called.
            InstallCommand = new RelayCommand(() => Plan(LaunchAction.Install));
            UninstallCommand = new RelayCommand(() => Plan(LaunchAction.Uninstall));
            CancelCommand = new RelayCommand(Cancel);
            // The lambda reads CloseView when the command runs, so a value assigned after
            // construction is the one used. CloseView must be set by then, or invoking it fails.
            CloseCommand = new RelayCommand(() => CloseView());
        }

        /// <summary>Closes the installer window; set by BootstrapperApp.Run.</summary>
        public Action CloseView { get; set; }

        public string BundleUniqueID { get; set; }

        public bool ForceUninstall { get; set; }

        /// <summary>Planned as local when set, absent when cleared (see OnPlanMsiFeature).</summary>
        public bool IsTLibRequired { get; set; }
        public bool IsTLibBioRequired { get; set; }
        public bool IsDataRequired { get; set; }
        public bool IsCommonDataRequired { get; set; }
        public bool IsCAMdataRequired { get; set; }
        public bool IsServiceRequired { get; set; }
        public bool IsOmnicamHeaterRequired { get; set; }
        public bool IsDrOmniRequired { get; set; }
        public bool EvvovikConnectCenterInLabColor { get; set; }
        public bool EvvovikConnectCenterCERECColor { get; set; }

        /// <summary>Number of MSI features found installed by the last detect.</summary>
        public int LocalFeatures { get; private set; }

        /// <summary>Bundle ids of the related bundles found by the last detect.</summary>
        public IEnumerable<string> RelatedBAUninstallIDs => relatedBAUninstallIDs;

        public bool DetectCompleted { get; set; }

        public bool IsRestartRequired { get; set; }

        /// <summary>Culture the packages install for; handed on as the APP_LANGUAGE variable.</summary>
        public string AppLanguage
        {
            // There is no backing field: the engine variable APP_LANGUAGE is the only store for
            // this value.
            get { return BootstrapperApp.Model.Engine.StringVariables["APP_LANGUAGE"]; }
            set { BootstrapperApp.Model.Engine.StringVariables["APP_LANGUAGE"] = value; }
        }

        /// <summary>The package being executed.</summary>
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>The last message of the engine or a package.</summary>
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged("Message"); }
        }

        public InstallationState InstallationState
        {
            get { return installationState; }
            set { installationState = value; OnPropertyChanged("InstallationState"); }
        }

        public bool IsApplying
        {
            get { return isApplying; }
            set { isApplying = value; OnPropertyChanged("IsApplying"); }
        }

        public ICommand InstallCommand { get; private set; }
        public ICommand UninstallCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        /// <summary>Starts a detect; DetectCompleted turns true when it is done.</summary>
        public void Refresh()
        {
            DetectCompleted = false;
            InstallationState = InstallationState.Detecting;
            // Detect returns before detection ends; the handlers wired in the constructor report
            // its progress, and DetectComplete sets DetectCompleted.
            bootstrapper.Engine.Detect();
        }

        /// <summary>Applies the plan made by the install or uninstall command, at once or as soon as planning completes.</summary>
        public void StartApply()
        {
            // Trace of the handshake: if planning is still running, applyRequested stays true and
            // OnPlanComplete calls Apply. If planning is already complete, the request is cleared
            // here and Apply runs below.
            lock (this)
            {
                applyRequested = true;
                if (!planCompleted)
                {
                    return;
                }
                applyRequested = false;
            }
            // Apply is called outside the lock.
            bootstrapper.Engine.Apply(BootstrapperApp.Model.WindowHandle);
        }

        private void Plan(LaunchAction action)
        {
            lock (this)
            {
                // Resetting planCompleted makes a StartApply that comes during the new plan wait
                // for it. applyRequested is not cleared here, so a request still pending from
                // before carries over to this plan.
                planCompleted = false;
            }
            InstallationState = InstallationState.Planning;
            bootstrapper.Engine.Plan(action);
        }

        private void OnPlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
        {
            bool? required = FeatureRequired(e.FeatureId);
            // A feature the engine already planned as Absent stays Absent. Otherwise the flag
            // decides: TLibFeature planned Local with IsTLibRequired false becomes Absent, and
            // with the flag true it becomes Local.
            if (required.HasValue && e.State != FeatureState.Absent)
            {
                e.State = required.Value ? FeatureState.Local : FeatureState.Absent;
            }
        }

        /// <summary>The flag that decides a feature, found by its id; null for features the bundle plans alone.</summary>
        private bool? FeatureRequired(string featureId)
        {
            switch (featureId)
            {
                case "TLibFeature": return IsTLibRequired;
                case "TLibBioFeature": return IsTLibBioRequired;
                case "DataFeature": return IsDataRequired;
                case "CommonDataFeature": return IsCommonDataRequired;
                case "CAMdataFeature": return IsCAMdataRequired;
                case "ServiceFeature": return IsServiceRequired;
                case "OmnicamHeaterFeature": return IsOmnicamHeaterRequired;
                case "DrOmniFeature": return IsDrOmniRequired;
                case "EvvovikConnectCenterFeatureInLabColor": return EvvovikConnectCenterInLabColor;
                case "EvvovikConnectCenterFeatureCERECColor": return EvvovikConnectCenterCERECColor;
                // For a null result OnPlanMsiFeature leaves e.State as the engine planned it.
                default: return null;
            }
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            bool apply;
            lock (this)
            {
                planCompleted = true;
                // Apply runs only when it was requested and the plan status is not negative, that
                // is, not a failing HRESULT.
                apply = applyRequested && e.Status >= 0;
                // The request is used up even when planning fails, so a later plan needs a new
                // StartApply.
                applyRequested = false;
            }
            if (e.Status < 0)
            {
                BootstrapperApp.Model.Result = e.Status;
                InstallationState = InstallationState.Failed;
                // This raises a notification under the name "Failed", which this class has no
                // property for; listeners have to match on the name string.
                OnPropertyChanged("Failed");
            }
            else if (apply)
            {
                bootstrapper.Engine.Apply(BootstrapperApp.Model.WindowHandle);
            }
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            BootstrapperApp.Model.Result = e.Status;
            // Any restart value other than None counts as a required restart.
            IsRestartRequired = e.Restart != ApplyRestart.None;
            bool succeeded = e.Status >= 0;
            InstallationState = succeeded ? InstallationState.Applied : InstallationState.Failed;
            OnPropertyChanged(succeeded ? "InstallCompleted" : "Failed");
            // IsApplying is cleared last, so a listener reacting to it already sees the final
            // Result, InstallationState and IsRestartRequired.
            IsApplying = false;
        }

        /// <summary>Engine callbacks answer Cancel from now on; with nothing applying the window closes at once.</summary>
        private void Cancel()
        {
            root.Canceled = true;
            if (!IsApplying)
            {
                // This result is set only when nothing is applying. During an apply,
                // OnApplyComplete writes the engine's status to Result instead.
                BootstrapperApp.Model.Result = unchecked((int)0x80070642); // HRESULT of ERROR_INSTALL_USEREXIT, Burn's code for a run the user ended
                // Goes through CloseCommand, which runs CloseView.
                CloseCommand.Execute(null);
            }
        }

        private class RelayCommand : ICommand
        {
            private readonly Action execute;

            public RelayCommand(Action execute)
            {
                this.execute = execute;
            }

            /// <summary>
            /// CanExecute always returns true, so the event is never raised and its add and remove
            /// accessors are empty.
            /// </summary>
            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter) => execute();
        }
    }
}
