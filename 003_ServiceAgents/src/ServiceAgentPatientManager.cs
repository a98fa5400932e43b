/*
 * Answers GET on the patient-manager channel. With a payload, it asks the manager for the
 * patient's data directory and sends it, or error 108 when the result is empty. With no payload,
 * it reports whether the manager finds the system available, asking it to discover. The manager is
 * held in a static field, so the latest instance's manager serves all instances.
 */
using Dto;
using PInvoke;
using FenraNo.Manager;
using HandlerPriority = PInvoke.Register.HandlerPriority;

namespace ServiceAgents
{
    public class ServiceAgentPatientManager : PInvokeFilter
    {
        /// <summary>
        /// Used as the error text for code 108 and logged when no patient is passed.
        /// </summary>
        private const string NoPatientData = "Kein Patientenverzeichnis vorhanden!";
        private static ISidexisManager _sidexisManager;

        public ServiceAgentPatientManager(ISidexisManager sidexisManager)
            : base(new ServiceAgentChannel(typeof(CDtoPatientManager), typeof(ServiceAgentPatientManager)))
        {
            _sidexisManager = sidexisManager;

            Register(OnMessageGetReceived, HttpVerbs.Get, HandlerPriority.Highest);
        }

        private void OnMessageGetReceived(object sender, HandlerEventArgs e)
        {
            IDtoPatientManager patientManager = new CDtoPatientManager();
            if (e.Value != null) // SIDEXIS connected?
            {
                // A payload that is not a patient DTO casts to null, so the helper logs and
                // returns an empty string, which leads to error 108.
                patientManager.PdataDirectory = GetPdataDirectory(e.Value as CDtoPatientData);
                // Both GetPdataDirectory helpers return string.Empty for a missing folder.
                if (string.IsNullOrEmpty(patientManager.PdataDirectory)) // SIDEXIS connected ... Patient not exists?
                {
                    IDtoError errorMsg = new CDtoError
                    {
                        ErrorText = NoPatientData,
                        Id = 108
                    };
                    Send(errorMsg);
                    return;            
                }

                Send(patientManager);
                return;
            }

// SIDEXIS not connected
            patientManager.IsPatientManagerAvailable = IsPatientManagerAvailable(true);
            Send(patientManager);
        }

        private static string GetPdataDirectory(IDtoPatientData patient)
        {
            if (patient != null)
            {
                return _sidexisManager != null ? _sidexisManager.GetPdataDirectory(patient.Id) : string.Empty;
            }

            _sidexisManager.Log.Fatal(NoPatientData);
            return string.Empty;
        }

        private static bool IsPatientManagerAvailable(bool mustDiscover = false)
        {
            return (_sidexisManager != null) && _sidexisManager.IsSidexisAvailable(mustDiscover);
        }
    }
}
