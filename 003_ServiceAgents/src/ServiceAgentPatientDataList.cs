/*
 * Answers GET requests on the patient-list channel with patients sorted by last name and then
 * first name, or with an error DTO whose Id is the manager's LastErrorCode. Two GET handlers are
 * registered. Each returns silently when the payload is not the type it expects. One takes a
 * patient head and fetches a page of patients. The other takes a patient list and searches by the
 * first entry's card Id, or by first name, last name and birth date. Exceptions are caught, logged
 * and passed back as the out message.
 */
using Dto;
using PInvoke;
using System;
using System.Linq;
using HandlerPriority = PInvoke.Register.HandlerPriority;

namespace ServiceAgents
{
    public class ServiceAgentPatientDataList : PInvokeFilter
    {
        /// <summary>
        /// Static and shared by all instances; the constructor overwrites it each time.
        /// </summary>
        private static ISidexisManager _sidexisManager;

        public ServiceAgentPatientDataList(ISidexisManager sidexisManager)
            : base(new ServiceAgentChannel(typeof(CDtoPatientDataList), typeof(ServiceAgentPatientDataList)))
        {
            _sidexisManager = sidexisManager;

            Register(OnMessageGetReceivedPatientHead, HttpVerbs.Get, HandlerPriority.Highest);

            Register(OnMessageGetPatientList, HttpVerbs.Get, HandlerPriority.Highest);
        }

        private void OnMessageGetPatientList(object sender, HandlerEventArgs e)
        {
            var patientData = e.Value as IDtoPatientDataList;
            if (patientData == null)
            {
                return;
            }

            string errorMsg;
            // Only the first entry of the incoming list is used as the search template; an empty
            // list falls back to a new CDtoPatientData.
            IDtoPatientData patient = patientData.PatientDataList.Any() ? patientData.PatientDataList.First() : new CDtoPatientData();
            patientData = GetPatients(patient, out errorMsg);
            // An empty errorMsg means success, even when no patient matched.
            if (string.IsNullOrEmpty(errorMsg))
            {
                Send(patientData);
                return;
            }
// Bei der Ermittlung des / der Patienten gab es ein Problem 
//     ... hier kommt die Meldung, dass es keine Verbindung zum SIDEXIS-Server gibt:         
            IDtoError cDtoError = new CDtoError
            {
                ErrorText = errorMsg,
                Id = _sidexisManager.LastErrorCode
            };
            Send(cDtoError);
        }

        private void OnMessageGetReceivedPatientHead(object sender, HandlerEventArgs e)
        {
            var patientHead = e.Value as CDtoPatientHead;
            if (patientHead == null)
            {
                return;
            }

            string errorMsg;
            var patientData = GetPatients(patientHead, out errorMsg);
            if (string.IsNullOrEmpty(errorMsg))
            {
                Send(patientData);
                return;
            }

// Bei der Ermittlung des / der Patienten gab es ein Problem 
//     ... hier kommt die Meldung, dass es keine Verbindung zum SIDEXIS-Server gibt:         
            IDtoError cDtoError = new CDtoError
            {
                ErrorText = errorMsg,
                Id = _sidexisManager.LastErrorCode
            };
            Send(cDtoError);
        }

        private static IDtoPatientDataList GetPatients(IDtoPatientHead dtoPatientHead, out string errorMsg)
        {
            errorMsg = string.Empty;
            var patientData = new CDtoPatientDataList();

// Die Patienten aus SIDEXIS für die Kommunikation auslesen
            try
            {
                // If the manager returns null, ToArray throws, and the catch turns that into the
                // error message.
                var patientList = _sidexisManager.GetPatientList(dtoPatientHead.PageSize, dtoPatientHead.PageIndex);
                // Reuses the array when the manager already returned one, instead of copying the
                // sequence.
                var arr = patientList as CDtoPatientData[] ?? patientList.ToArray();
                var orderList = from s in arr
                                orderby s.LastName, s.FirstName
                                select s;

                foreach (var patient in orderList)
                {
                    // Patients without a doctor get an empty CDtoUserInfo, so every patient sent
                    // carries a doctor object.
                    if (patient.AttendingDoctor == null)
                    {
                        patient.AttendingDoctor = new CDtoUserInfo();
                    }
                    patientData.PatientDataList.Add(patient);
                }
            }
            catch (Exception e)
            {

                _sidexisManager.Log.Fatal(e);
               errorMsg = e.Message;
            }

            return patientData;
        }

        /// <summary>
        /// Asks the manager for patients matching a filter, then narrows the result locally. The
        /// card-Id branch may return several patients, while the name branch needs all three fields
        /// to match.
        /// </summary>
        private static IDtoPatientDataList GetPatients(IDtoPatientData patientData, out string errorMsg)
        {
// Der Unterschied liegt in der Anzahl der ermittelten Patienten zwischen
//      ID/CardId und Vorname/Nachname/Geburtsdatum
            errorMsg = string.Empty;
            var patientList = new CDtoPatientDataList();

// Die Patienten aus SIDEXIS für die Kommunikation auslesen
// Hier wird der Patient über die ID ermittelt
            try
            {
                var patientFilter = GetPatientProperties(patientData);
                var patientDataSiX = _sidexisManager.GetPatientList(0, 0, patientFilter);
                var patientDataSi = patientDataSiX as CDtoPatientData[] ?? patientDataSiX.ToArray();
                var orderList = from s in patientDataSi
                                orderby s.LastName, s.FirstName
                                select s;

                // The branch is chosen from the filter text. With a card Id the filter is only
                // '&cardId=…', so the card-Id branch runs. Otherwise, any name or birth-date part,
                // or all three fields being set, selects the name branch.
                var cardIdExists = patientFilter.Contains("cardId");
                var patientAdded = patientFilter.Contains("firstName") ||
                                   patientFilter.Contains("lastName") ||
                                   patientFilter.Contains("dateOfBirth") ||
                                   (!string.IsNullOrEmpty(patientData.FirstName) && !string.IsNullOrEmpty(patientData.LastName) && !string.IsNullOrEmpty(patientData.BirthDate));

                if (cardIdExists)
                {
// Der Patient wird über die CardId ermittelt, diese ist die Ordnungsnummer
// des Patienten beim Zahnarzt, NICHT die von der SIDEXIS-DB vorgegebene ID
                    var patientsFromCardId = from s in orderList
                                             where (s.CardId == patientData.CardId)
                                             select s;
                    
                    foreach (var patient in patientsFromCardId)
                    {
                        // A match with the same Id as the request but a different first name, last
                        // name or birth date is skipped. All other card-Id matches are returned,
                        // including those with other Ids.
                        if (!string.IsNullOrEmpty(patientData.Id) &&
                            patientData.Id == patient.Id &&
                            (patientData.FirstName != patient.FirstName ||
                             patientData.LastName != patient.LastName ||
                             patientData.BirthDate != patient.BirthDate))
                        {
                            continue;
                        }

                        patientList.PatientDataList.Add(patient);
                    }
                    return patientList;
                }
                
                // Results are matched locally on all three fields exactly. A request holding only
                // LastName "Berg" therefore returns nothing unless a patient's first name and
                // birth date equal the request's values too.
                if (patientAdded)
                {
                    var patientsFromFirstLastNameAndDateOfBirth =
                        from s in orderList
                        where (s.FirstName == patientData.FirstName && s.LastName == patientData.LastName && s.BirthDate == patientData.BirthDate)
                        select s;

                    foreach (var patient in patientsFromFirstLastNameAndDateOfBirth)
                    {
                        patientList.PatientDataList.Add(patient);
                    }
                }
            }
            catch (Exception e)
            {
                _sidexisManager.Log.Fatal(e);
                errorMsg = e.Message;
            }

            return patientList;
        }

        /// <summary>
        /// Builds the filter from the patient's fields, each part starting with '&amp;'. FirstName
        /// "Anna" and BirthDate "1.2.1980" give '&amp;firstName=Anna&amp;dateOfBirth=1.2.1980'. A
        /// card Id returns '&amp;cardId=…' alone and ignores the other fields.
        /// </summary>
        private static string GetPatientProperties(IDtoPatientData patientData)
        {
            var filter = string.Empty;
            if (!string.IsNullOrEmpty(patientData.CardId))
            {
                filter += string.Format("&cardId={0}", patientData.CardId);
                return filter;
            }

            if (!string.IsNullOrEmpty(patientData.FirstName))
            {
                filter += string.Format("&firstName={0}", patientData.FirstName);
            }

            if (!string.IsNullOrEmpty(patientData.LastName))
            {
                filter += string.Format("&lastName={0}", patientData.LastName);
            }

            if (!string.IsNullOrEmpty(patientData.BirthDate))
            {
                filter += string.Format("&dateOfBirth={0}", patientData.BirthDate);
            }

            return filter;
        }
    }
}
