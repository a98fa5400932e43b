using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    /// <summary>The window's DataContext: the install view model, the progress view model and the cancel flag the engine callbacks answer with.</summary>
    public class RootViewModel : PropertyNotifyBase
    {
        private bool canceled;

        public RootViewModel(BootstrapperApplication bootstrapper)
        {
            InstallationViewModel = new InstallationViewModel(this, bootstrapper);
            ProgressViewModel = new ProgressViewModel(this, bootstrapper);
        }

        public InstallationViewModel InstallationViewModel { get; private set; }

        public ProgressViewModel ProgressViewModel { get; private set; }

        public bool Canceled
        {
            get { return canceled; }
            set
            {
                if (canceled != value)
                {
                    canceled = value;
                    OnPropertyChanged("Canceled");
                }
            }
        }
    }
}
