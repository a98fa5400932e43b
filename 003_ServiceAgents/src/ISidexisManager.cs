/*
 * Declares the contract the service agents use to reach the patient system: look up, list, add and
 * change patients, check availability, and read diagnostic state such as the last error code,
 * logger and last call.
 */
using System;
using Dto;
using System.Collections.Generic;
using NLog;

namespace ServiceAgents
{
    public interface ISidexisManager : IDisposable
    {
        string GetPdataDirectory(string id);

        bool IsSidexisAvailable(bool mustDiscovern);

        bool IsReachable();

        string GetSidexisDefaultTenantUri();

        /// <summary>
        /// The list agent calls this with 0, 0 and a filter made of '&amp;name=value' pairs; the
        /// patient agent treats a null result as a lost connection.
        /// </summary>
        IEnumerable<CDtoPatientData> GetPatientList(int pageSize = 0, int pageIndex = 0, string limitPatient = "");
        
        CDtoPatientData GetPatient(IDtoPatientData patient);

        CDtoPatientData AddPatient<T>(T patient);

        CDtoPatientData ChangePatient<T>(T patient);

        int LastErrorCode { get; }

        Logger Log { get; }

        string LastCall { get; }

        int LastTick { get; }

        void SetResult(object result, string url, int expiration = 10000);

        object GetLastRequest(string url);

        void Dispose();
    }
}
