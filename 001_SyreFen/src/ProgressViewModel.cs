/*
 * The constructor subscribes to the bootstrapper's apply events. Each cache or execute progress
 * report stores its overall percentage and works out Progress again. Those two callbacks and the
 * package-begin callback answer Cancel once the root's Canceled flag is set. Message takes the id
 * of each package as it begins. Progress and Message raise change notifications only when the
 * value actually changes.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    /// <summary>
    /// Progress of the install page. The window's own steps before apply fill 0 to
    /// ProgressPhaseMaximum; the engine's cache and execute phases fill the rest up to 100.
    /// </summary>
    public class ProgressViewModel : PropertyNotifyBase
    {
        private int progress;
        private int cacheProgress;
        private int executeProgress;
        private string message;

        public ProgressViewModel(RootViewModel root, BootstrapperApplication bootstrapper)
        {
            // Counts as one phase until ApplyPhaseCount reports the engine's real count.
            ProgressPhases = 1;
            bootstrapper.ApplyPhaseCount += (sender, e) => ProgressPhases = e.PhaseCount;
            bootstrapper.CacheAcquireProgress += (sender, e) =>
            {
                cacheProgress = e.OverallPercentage;
                UpdateProgress();
                // Keeps the engine's own answer unless the user has canceled.
                e.Result = root.Canceled ? Result.Cancel : e.Result;
            };
            bootstrapper.ExecuteProgress += (sender, e) =>
            {
                executeProgress = e.OverallPercentage;
                UpdateProgress();
                e.Result = root.Canceled ? Result.Cancel : e.Result;
            };
            bootstrapper.ExecutePackageBegin += (sender, e) =>
            {
                Message = e.PackageId;
                e.Result = root.Canceled ? Result.Cancel : e.Result;
            };
        }

        /// <summary>Number of engine phases (cache, execute) that share the apply part of the bar.</summary>
        public int ProgressPhases { get; set; }

        public int ProgressPhaseMaximum { get; set; }

        public int Progress
        {
            get { return progress; }
            set
            {
                if (progress != value)
                {
                    progress = value;
                    OnPropertyChanged("Progress");
                }
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                if (message != value)
                {
                    message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        private void UpdateProgress()
        {
            // Guards against a reported phase count of zero.
            int phases = Math.Max(1, ProgressPhases);
            // Averages the two phases and caps the result at 100: with two phases, cache at 100
            // and execute at 40 give (100 + 40) / 2 = 70.
            int apply = Math.Min(100, (cacheProgress + executeProgress) / phases);
            // Spreads the apply share over the part of the bar above ProgressPhaseMaximum. With
            // ProgressPhaseMaximum 20 and apply 70, Progress = 20 + 70 * 80 / 100 = 76, using
            // integer division.
            Progress = ProgressPhaseMaximum + apply * (100 - ProgressPhaseMaximum) / 100;
        }
    }
}
