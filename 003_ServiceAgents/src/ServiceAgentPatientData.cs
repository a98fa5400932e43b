/*
 * Handles patient requests on the patient-data channel. GET looks a patient up by Id, PUT creates
 * one and POST updates one. Each replies through Send with either the patient the manager returns
 * or an error DTO that carries a numeric code. Before a create or a change, the attending doctor's
 * name is split into first and last name, and a create also normalises the birth date. A create
 * first fetches the full patient list to reject duplicates: by card Id when one is given,
 * otherwise by first name, last name and birth date.
 */
using Dto;
using PInvoke;
using FenraNo.Manager;
using System;
using System.Linq;
using HandlerPriority = PInvoke.Register.HandlerPriority;

namespace ServiceAgents
{
    public class ServiceAgentPatientData : PInvokeFilter
    {
        /// <summary>
        /// Static, so each new instance replaces the manager for all instances, and the static
        /// SetBirthDate uses it for logging.
        /// </summary>
        private static ISidexisManager _sidexisManager;
        
        public ServiceAgentPatientData(ISidexisManager sidexisManager)
            : base(new ServiceAgentChannel(typeof(CDtoPatientData), typeof(ServiceAgentPatientData)))
        {
            _sidexisManager = sidexisManager;

            Register(OnMessageGetPatient, HttpVerbs.Get, HandlerPriority.Highest);

            Register(OnMessageAddPatient, HttpVerbs.Put, HandlerPriority.Highest);

            Register(OnMessageChangePatient, HttpVerbs.Post, HandlerPriority.Highest);
        }

        /// <summary>
        /// An update needs an Id; when the patient has none, the handler returns without sending
        /// any reply.
        /// </summary>
        private void OnMessageChangePatient(object sender, HandlerEventArgs e)
        {
            var patient = (e.Value as CDtoPatientData) ?? new CDtoPatientData();
            if (string.IsNullOrEmpty(patient.Id))
            {
                return;
            }

// Der Name des behandelden Arztes
            SetDentist(patient);

// Der neue Patient           
            var update = new CDtoPatientUpdateData
            {
                AttendingDoctor = patient.AttendingDoctor,
                BirthDate = patient.BirthDate,
                Birthplace = patient.Birthplace,
                CardId = patient.CardId,
                FirstName = patient.FirstName,
                Id = patient.Id,
                InsuranceNumber = patient.InsuranceNumber,
                LastName = patient.LastName,
                Sex = patient.Sex
            };
            var savedPatient = _sidexisManager.ChangePatient(update);
            // A manager result whose LastName contains "ERROR" counts as a failure, just like a
            // null result.
            if (savedPatient != null && !savedPatient.LastName.Contains("ERROR"))
            {
// Das Ergebnis zurücksenden
                Send(savedPatient);
                return;
            }

            // On the failure marker, the returned FirstName becomes the error text; a null result
            // falls back to a translated message. Both use code 102.
            var errorMsg = (savedPatient != null)
                               ? new CDtoError { ErrorText = savedPatient.FirstName, Id = 102 }
                               : new CDtoError { ErrorText = SiCLanguageManager.TranslateString("IDS_PATIENTCHANGEERROR"), Id = 102 };
            Send(errorMsg);
        }

        private void OnMessageAddPatient(object sender, HandlerEventArgs e)
        {
            var patient = (e.Value as CDtoPatientData) ?? new CDtoPatientData();
            // Local time is set here and copied into the create DTO on both create paths.
            patient.EntryDate = DateTime.Now;

// Der Name des behandelden Arztes
            SetDentist(patient);

// Das Geburtsdatum prüfenb: Falsches Datum wird als Problem bei der Anlage von Patienten angegeben
            SetBirthDate(patient);

// Bestehende Patienten ermitteln
            var patientList = _sidexisManager.GetPatientList();
            // A null list is read as no connection to the server and reported with code 6 before
            // anything is created.
            if (patientList == null)
            {
                var noConnectionMsg = new CDtoError
                   {
                       ErrorText = SiCLanguageManager.TranslateString("IDS_NOCONNECTWITHSIRONASERVER"),
                       Id = 6
                   };
                Send(noConnectionMsg);
                _sidexisManager.Log.Fatal(noConnectionMsg.ErrorText);
                return;
            }

            if (!string.IsNullOrEmpty(patient.CardId)) // Wenn die CardID gegeben ist, muss diese eindeutig/neu sein
            {
// Test der CardID, ob diese schon bei irgendeinem Patienten vorkommt
                var existingPatientList = from s in patientList
                                          where (s.CardId == patient.CardId)
                                          select s;

                // Any existing patient with the same card Id blocks creation with code 103,
                // whatever its names; the card Id is formatted into the translated text.
                if (existingPatientList.Any())
                {
// Es gibt bereits Patienten mit dieser ID, daher hier abbrechen
                    var errorText = string.Format(SiCLanguageManager.TranslateString("IDS_CARDIDEXIST"), patient.CardId);
                    var cardIdExistErr = new CDtoError { ErrorText = errorText, Id = 103 };
                    Send(cardIdExistErr);
                    _sidexisManager.Log.Fatal(cardIdExistErr.ErrorText);
                    return;
                }

// Der neue Patient           
                var createPatient = new CDtoPatientCreateData
                {
                    AttendingDoctor = patient.AttendingDoctor,
                    BirthDate = patient.BirthDate,
                    Birthplace = patient.Birthplace,
                    CardId = patient.CardId,
                    EntryDate = patient.EntryDate,
                    FirstName = patient.FirstName,
                    LastName = patient.LastName,
                    InsuranceNumber = patient.InsuranceNumber,
                    Sex = patient.Sex
                };
                // With a card Id present, this is the only create path, so the name and birth-date
                // duplicate check below never runs for it.
                var savedPatient = _sidexisManager.AddPatient(createPatient);
                if (savedPatient != null && !savedPatient.LastName.Contains("ERROR"))
                {
// Das Ergebnis zurücksenden
                    Send(savedPatient);
                    return;
                }

                var errorMsg = (savedPatient != null)
                                   ? new CDtoError { ErrorText = savedPatient.FirstName, Id = 104 }
                                   : new CDtoError { ErrorText = SiCLanguageManager.TranslateString("IDS_PATIENTCREATEERROR"), Id = 104 };
                Send(errorMsg);
                return;
            }

// Der Patient wird über den Vorname, Nachname und das Geburtsdatum auf Einzigartigkeit geprüft
            var patientFromSi = patientList
                .FirstOrDefault(s => s.FirstName == patient.FirstName && s.LastName == patient.LastName && s.BirthDate == patient.BirthDate);
            
            // Fields are compared as exact strings, so "01.02.1980" and "1.2.1980" count as
            // different patients.
            if (patientFromSi != null)
            {
// Es gibt bereits Patienten mit diesen Daten, daher hier abbrechen
                var patientsExistErr = new CDtoError
                {
                    ErrorText = SiCLanguageManager.TranslateString("IDS_PATIENTEXIST"),
                    Id = 105
                };

                Send(patientsExistErr);
                _sidexisManager.Log.Fatal(patientsExistErr.ErrorText);
                return;
            }
            
// Der neue Patient           
            var createCaseData = new CDtoPatientCreateData
            {
                AttendingDoctor = patient.AttendingDoctor,
                BirthDate = patient.BirthDate,
                Birthplace = patient.Birthplace,
                CardId = patient.CardId,
                EntryDate = patient.EntryDate,
                FirstName = patient.FirstName,
                LastName = patient.LastName,
                InsuranceNumber = patient.InsuranceNumber,
                Sex = patient.Sex
            };
            // Same create and failure handling as the card-Id branch, except that failures here
            // are also logged.
            var savedCase = _sidexisManager.AddPatient(createCaseData);

            if (savedCase != null && !savedCase.LastName.Contains("ERROR"))
            {
// Das Ergebnis zurücksenden
                Send(savedCase);
                return;
            }

            var errorMsg2 = (savedCase != null)
                                ? new CDtoError { ErrorText = savedCase.FirstName, Id = 104 }
                                : new CDtoError { ErrorText = SiCLanguageManager.TranslateString("IDS_PATIENTCREATEERROR"), Id = 104 };
            Send(errorMsg2);
            _sidexisManager.Log.Fatal(errorMsg2.ErrorText);
        }

        /// <summary>
        /// Looks up by Id only. A found patient is sent as returned, a null result gives error 1,
        /// and a missing Id gives error 107.
        /// </summary>
        private void OnMessageGetPatient(object sender, HandlerEventArgs e)
        {
// Der Patient wird über seine ID im Patientenverzeichnis ermittelt
            var find = (e.Value as CDtoPatientData) ?? new CDtoPatientData();
            if (!string.IsNullOrEmpty(find.Id))
            {
                find = _sidexisManager.GetPatient(find);
                if (find == null)
                {
                    IDtoError notFoundMsg = new CDtoError
                    {
                        ErrorText = SiCLanguageManager.TranslateString("IDS_DEFAULTTENDANTNOTEXIST"),
                        Id = 1
                    };
                    Send(notFoundMsg);
                    _sidexisManager.Log.Fatal(notFoundMsg.ErrorText);
                    return;
                }
                Send(find);
                return;
            }

// Fehlermeldung, wenn der Patient ohne Id nicht ermittelt werden kann ...
            {
                IDtoError errorMsg = new CDtoError
                    {
                        ErrorText = SiCLanguageManager.TranslateString("IDS_PATIENTWITHOUTIDCOULDNOTSHOW"),
                        Id = 107
                    };
                Send(errorMsg);
                _sidexisManager.Log.Fatal(errorMsg.ErrorText);
            }
        }

        /// <summary>
        /// Splits the doctor's LastName on spaces and commas: the first piece becomes FirstName and
        /// the remaining pieces, joined by spaces, become the new LastName. "Anna Maria Berg" gives
        /// FirstName "Anna" and LastName "Maria Berg". "Berg, Anna" splits into "Berg", "" and
        /// "Anna", giving FirstName "Berg" and LastName "Anna". A single word leaves the names
        /// untouched.
        /// </summary>
        private static void SetDentist(IDtoPatientData patient)
        {
            var arr = patient.AttendingDoctor.LastName.Split(new[] { ' ', ',' });
            if (arr.Length < 2)
            {
                return;
            }

// Behandelnder Arzt ohne "," als Trenner angegeben
            patient.AttendingDoctor.FirstName = arr[0];
            patient.AttendingDoctor.LastName = string.Empty;
            for (var i = 1; i < arr.Length; i++)
            {
                if (patient.AttendingDoctor.LastName.Length > 0)
                {
                    patient.AttendingDoctor.LastName += " ";
                }

                patient.AttendingDoctor.LastName += arr[i];
            }
        }

        /// <summary>
        /// Replaces a missing, unparsable or pre-1900 birth date with today's date in the culture's
        /// short format; a valid date keeps its original text. "1899-12-31" parses but is earlier
        /// than 1900-01-01, so it becomes today.
        /// </summary>
        private static void SetBirthDate(IDtoPatientData patient)
        {
            try
            {
                if (string.IsNullOrEmpty(patient.BirthDate))
                {
                    patient.BirthDate = DateTime.Now.ToShortDateString();
                }
                else
                {
                    var date = DateTime.Parse(patient.BirthDate);
                    if (date < new DateTime(1900, 1, 1))
                    {
                       patient.BirthDate = DateTime.Now.ToShortDateString();
                    }
                }
            }
            catch (Exception e)
            {
// Falls das BirthDate nicht zum Typ DateTime konvertiert werden kann
                _sidexisManager.Log.Fatal(e);
                patient.BirthDate = DateTime.Now.ToShortDateString();
            }
        }
    }
}
