/*
 * Decides whether a remote server can be reached and, once it has been discovered, queries the
 * server's default tenant for patient data over HTTP. Discovery settings come from a native call:
 * in auto mode the service register runs a multicast search, and otherwise a fixed address is
 * pinged. The discovered flags, the register's server address and the stored client address form
 * the discovery state, which register events reset or rebuild. Public methods run discovery lazily
 * before each request and report the outcome through LastErrorCode. Two GET paths share a single
 * cached result, keyed by URL and given an expiry in milliseconds.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Sirona.Server.Api;
using PInvoke;
using Dto;
using Newtonsoft.Json;
using NLog;

namespace ServiceAgents
{
    public class SidexisManager : ISidexisManager
    {
        const string ServiceGateway = "ServiceAgentProxies.dll";
        
        // Der Application GUID des SidexisInventory Dienstes
        const string SidexisAppService = "4036897b-0ff0-4717-a4ea-94397c0da095";
        // Der Default-Tenant des Sidexis Setup
        const string SidexisDefaultTenant = "817bb19c-95cb-40f3-9501-b7baa1d35cc5";

        // Auskunftsmeldung des Sirona Servers ist aktiv und wird benutzt.
        const string SironaServerUp = "Server Up!";
        // Auskunftsmeldung des Sirona Servers ist nicht aktiv und wird nicht benutzt.
        const string SironaServerDown = "Server down!";
        // Keine oder fehlerhafte Discovery Daten von C++ gelesen!
        const string NoDiscoveryValues = "Keine oder fehlerhafte Discovery Daten von C++ gelesen!";
        // Discovery ist fehlgeschlagen!
        const string DiscoveryFailure = "Discovery ist fehlgeschlagen!";
        // Default Tenant nicht registriert!
        const string NoDefaultTenant = "Default Tenant nicht registriert!";

        /// <summary>
        /// Set once a reachability check succeeds. It is cleared when the server is lost or a
        /// caller forces rediscovery, so the next request runs Discovery again.
        /// </summary>
        private bool _isDiscovered;
        /// <summary>
        /// True only while AutoDiscovery runs, so a server-found event raised in that window does
        /// not start a nested discovery.
        /// </summary>
        private bool _isDiscovering;
        private readonly object _syncRoot = new object();
        private readonly ServiceRegister _serviceRegister;
        /// <summary>
        /// The client address the register reports after a successful multicast search; it is
        /// handed back into the next search and emptied by SetDiscoveryInvalid.
        /// </summary>
        private string _clientIpAddress;
        /// <summary>
        /// Static, so one tenant URI is shared by all instances; the availability check treats
        /// empty as not looked up yet and null as unavailable.
        /// </summary>
        private static string _sidexisDefaultTenantUri;
        /// <summary>
        /// The single cached response, either a path string or a patient list, read together with
        /// LastCall, LastTick and Expiration.
        /// </summary>
        object _result;

        public Logger Log { get; private set; }

        /// <summary>
        /// Fills DiscoveryData from native code; returning false means no usable settings and leads
        /// to error code 2.
        /// </summary>
        [DllImport(ServiceGateway, CharSet = CharSet.Unicode)]
        static extern bool GetDiscoveryData(out DiscoveryData data);

        /// <summary>
        /// Subscribes to the register's found and lost events, so a later server loss clears the
        /// cached addresses.
        /// </summary>
        public SidexisManager()
        {
            Log = LogManager.GetLogger(GetType().FullName);

            _serviceRegister = new ServiceRegister();
            _serviceRegister.RaiseServerFoundEvent += OnServiceRegisterRaiseServerFoundEvent;
            _serviceRegister.RaiseServerLostEvent += OnServiceRegisterRaiseServerLostEvent;

            LastErrorCode = 0;
        }

        ~SidexisManager()
        {
            _serviceRegister.Dispose();
        }

        public int LastErrorCode { get; private set; }

        /// <summary>
        /// A lost server clears the discovered flag and every address, so the next call runs a full
        /// check; the error code becomes 3.
        /// </summary>
        private void OnServiceRegisterRaiseServerLostEvent(object sender, EventArgs e)
        {
            _isDiscovered = false;
            SetDiscoveryInvalid();
            LastErrorCode = 3;
            Log.Info(SironaServerDown);
        }

        private void OnServiceRegisterRaiseServerFoundEvent(object sender, EventArgs e)
        {
            // Returning here keeps an event raised during AutoDiscovery from re-entering
            // IsReachable through Discovery.
            if (_isDiscovering)
            {
                return;
            }

            Discovery();

            if (!_isDiscovered)
            {
                // Code 4 means the server was announced but the reachability check still failed.
                LastErrorCode = 4;
            }

            Log.Info(SironaServerUp);
        }

        /// <summary>
        /// Calls IsReachable only while not yet discovered and keeps a success; a failure leaves
        /// the flag false, so the next caller retries.
        /// </summary>
        private bool Discovery()
        {
            if (!_isDiscovered)
            {
                _isDiscovered = IsReachable();
            }

            return _isDiscovered;
        }

        /// <summary>
        /// Returns false with code 2 when the native call fails. In auto mode with either address
        /// missing it searches by multicast; with both known it pings the known server and falls
        /// back to a search. In fixed mode only the configured address and port are pinged.
        /// </summary>
        public bool IsReachable()
        {
            // Die Daten der C++ Plugins abholen...
            DiscoveryData discoveryData;
            var discoveryDataOk = GetDiscoveryData(out discoveryData);

            if (discoveryDataOk)
            {
                bool isReachable;

                // Im Automatik Modus wird der verbundene Server über eine Multicast Anfrage gesucht...
                if (discoveryData.DiscoveryAutoMode)
                {
                    // After a server-lost event both addresses are empty, so this is true and the
                    // ping of a stale server is skipped.
                    if (IsDiscoveryInvalid)
                    {
                        isReachable = AutoDiscovery(discoveryData.MulticastAddress,
                                                    discoveryData.MulticastPort);
                    }
                    else
                    {
                        // KatalogId arbeitet mir dem bekannten Server zusammen, ist dieser noch erreichbar?
                        isReachable = IsServerReachable(_serviceRegister.ServerIpAddress,
                                                        _serviceRegister.ServerPort,
                                                        discoveryData.Timeout);
                        if (!isReachable)
                        {
                            // Nein, neue Discovery...
                            isReachable = AutoDiscovery(discoveryData.MulticastAddress,
                                                        discoveryData.MulticastPort);
                        }
                    }
                }
                else
                {
                    // Hier ist eine KatalogId auf einen bestimmten Server eingestellt...
                    isReachable = IsServerReachable(discoveryData.ServerIpAddress,
                                                    discoveryData.ServerPort,
                                                    discoveryData.Timeout);
                }

                return isReachable;
            }

            LastErrorCode = 2;
            Log.Error(NoDiscoveryValues);
            return false;
        }

        /// <summary>
        /// _isDiscovering brackets the register search so that server-found events in between
        /// return early. On success the client address the register chose is kept and the code is
        /// cleared; on failure the previous client address stays.
        /// </summary>
        private bool AutoDiscovery(string multicastAddress, int multicastPort)
        {
            _isDiscovering = true;

            var isReachable = _serviceRegister.Discovery(multicastAddress,
                                                         multicastPort,
                                                         _clientIpAddress);

            if (isReachable)
            {
                _clientIpAddress = _serviceRegister.ClientIpAddress;
                LastErrorCode = 0;
            }
            _isDiscovering = false;
            return isReachable;
        }

        private bool IsServerReachable(string serverIpAddress, int serverPort, int timeout)
        {
            try
            {
                var serverRoot = string.Format("http://{0}:{1}/sironaserver/api", serverIpAddress, serverPort);

                // Server antwortet auf einer Ping Anfrage
                var isReachable = WebApiHelper.IsServerReachable(serverRoot, timeout);
                if (isReachable)
                {
                    // Storing a pinged server in the register makes IsDiscoveryInvalid false once
                    // a client address is also known, so the next auto-mode check pings instead of
                    // searching.
                    _serviceRegister.ServerIpAddress = serverIpAddress;
                    _serviceRegister.ServerPort = serverPort;
                    LastErrorCode = 0;
                    return true;
                }
            }
            catch
            {
                // Siehe : IsReachable(var discoveryData)
            }

            // Reached on a failed ping or on any exception in the try block; clearing the state
            // makes the next auto-mode check start a multicast search.
            SetDiscoveryInvalid();
            return false;
        }

        private bool IsDiscoveryInvalid
        {
            // Either address missing counts as invalid; in auto mode that forces a multicast
            // search instead of a ping.
            get { return string.IsNullOrEmpty(_serviceRegister.ServerIpAddress) 
                     || string.IsNullOrEmpty(_clientIpAddress); }
        }

        private void SetDiscoveryInvalid()
        {
            _serviceRegister.ServerIpAddress = string.Empty;
            _clientIpAddress = string.Empty;
            // Clearing the tenant URI too makes the next availability check fetch it again.
            _sidexisDefaultTenantUri = string.Empty;
        }

        /// <summary>
        /// Passing true forces a fresh reachability check. Discovery failure returns false with
        /// code 5. Otherwise the tenant URI is fetched only when none is cached, and the result is
        /// true for any non-null URI.
        /// </summary>
        public bool IsSidexisAvailable(bool mustDiscovern)
        {
            if (mustDiscovern)
            {
                _isDiscovered = false;
            }
            if (!_isDiscovered && !Discovery())
            {
                LastErrorCode = 5;
                Log.Error(DiscoveryFailure);
                return false;
            }

            if (string.IsNullOrEmpty(_sidexisDefaultTenantUri))
            {
                _sidexisDefaultTenantUri = WebApiHelper.GetDefaultTenantFromSidexis(SidexisAppService, SidexisDefaultTenant);
            }

            if (_sidexisDefaultTenantUri != null)
            {
                LastErrorCode = 0;
            }

            return _sidexisDefaultTenantUri != null;
        }

        /// <summary>
        /// Returns empty on discovery failure and null when no tenant URI is obtained. A cached
        /// answer for the same URL within its expiry is reused. Otherwise the server is asked: a
        /// non-empty path is cached for 500 ms, and an empty answer is returned as empty and not
        /// cached.
        /// </summary>
        public string GetPdataDirectory(string id)
        {
            if (!_isDiscovered && !Discovery())
            {
                LastErrorCode = 5;
                Log.Error(DiscoveryFailure);
                return string.Empty;
            }

            LastErrorCode = 0;
            var sidexisDefaultTenantUri = GetSidexisDefaultTenantUri();
            if (string.IsNullOrEmpty(sidexisDefaultTenantUri))
            {
                return null;
            }

            // With tenant URI T and id 42 this gives T/internal/pdatapath?patient=42; the same
            // string is both the cache key and the request URL.
            var request = string.Format("{0}/internal/pdatapath?patient={1}", sidexisDefaultTenantUri, id);
            var result = GetLastRequest(request);
            // The shared slot may hold a patient list; the as cast then yields null, so a list is
            // never returned as a path.
            var pdataDir = result as string;
            if (!string.IsNullOrEmpty(pdataDir))
            {
                return pdataDir;
            }

            pdataDir = WebApiHelper.GetAnswerFromServer<string>(request);
            if (string.IsNullOrEmpty(pdataDir))
            {
                pdataDir = String.Empty;
            }
            else
            {
                SetResult(pdataDir, request, 500);
            }

            return pdataDir;
        }

        /// <summary>
        /// Fetches the tenant URI on every call, even when one is cached, and stores it in the
        /// static field; discovery failure returns empty with code 5.
        /// </summary>
        public string GetSidexisDefaultTenantUri()
        {
            if (!_isDiscovered && !Discovery())
            {
                LastErrorCode = 5;
                Log.Error(DiscoveryFailure);
                return String.Empty;
            }

            LastErrorCode = 0;
            _sidexisDefaultTenantUri = WebApiHelper.GetDefaultTenantFromSidexis(SidexisAppService, SidexisDefaultTenant);
            return _sidexisDefaultTenantUri;
        }

        public System.Collections.Generic.IEnumerable<CDtoPatientData> GetPatientList(int pageSize, int pageIndex, string limitPatient)
        {
            var sidexisDefaultTenantUri = GetSidexisDefaultTenantUri();
            if (string.IsNullOrEmpty(sidexisDefaultTenantUri))
            {
                LastErrorCode = 1;
                Log.Error(NoDefaultTenant);
                return null;
            }

            // pageSize 20 and pageIndex 2 give patient/list?pageSize=20&pageIndex=2; limitPatient
            // is appended as given, so it must carry its own leading separator, such as an
            // ampersand.
            var query = string.Format("patient/list?pageSize={0}&pageIndex={1}", pageSize, pageIndex);
            if (!string.IsNullOrEmpty(limitPatient))
            {
                query += limitPatient;
            }

            var request = string.Format("{0}/{1}", sidexisDefaultTenantUri, query);
            var result = GetLastRequest(request);
            var patients = result as System.Collections.Generic.IEnumerable<CDtoPatientData>;
            if (patients != null)
            {
                return patients;
            }

            // The server's answer is cached for 30000 ms even when null; a null entry reads back
            // as a miss and triggers a new request.
            patients = WebApiHelper.GetAnswerFromServer<System.Collections.Generic.IEnumerable<CDtoPatientData>>(request);
            SetResult(patients, request, 30000);
            return patients;
        }

        /// <summary>
        /// Sends the patient as JSON with POST to the tenant's patient endpoint and blocks until
        /// done; Task.Run moves the async work onto the thread pool, so waiting on Result does not
        /// need the caller's synchronization context.
        /// </summary>
        public CDtoPatientData ChangePatient<T>(T patient)
        {
            var sidexisDefaultTenantUri = GetSidexisDefaultTenantUri();
            if (string.IsNullOrEmpty(sidexisDefaultTenantUri))
            {
                LastErrorCode = 1;
                Log.Error(NoDefaultTenant);
                return null;
            }

            var result = Task.Run(() => HttpPatient<T>(patient, PInvokeFilter.HttpVerbs.Post, sidexisDefaultTenantUri)).Result;
            return result;
        }

        /// <summary>
        /// Works like ChangePatient but sends PUT.
        /// </summary>
        public CDtoPatientData AddPatient<T>(T patient)
        {
            var sidexisDefaultTenantUri = GetSidexisDefaultTenantUri();
            if (string.IsNullOrEmpty(sidexisDefaultTenantUri))
            {
                LastErrorCode = 1;
                Log.Error(NoDefaultTenant);
                return null;
            }

            var result = Task.Run(() => HttpPatient<T>(patient, PInvokeFilter.HttpVerbs.Put, sidexisDefaultTenantUri)).Result;
            return result;
        }

        /// <summary>
        /// Not cached. The caller must pass a non-null patient because its Id is read.
        /// </summary>
        public CDtoPatientData GetPatient(IDtoPatientData patient)
        {
            var sidexisDefaultTenantUri = GetSidexisDefaultTenantUri();
            if (string.IsNullOrEmpty(sidexisDefaultTenantUri))
            {
                LastErrorCode = 1;
                Log.Error(NoDefaultTenant);
                return null;
            }

            var request = string.Format("{0}/patient/?id={1}", sidexisDefaultTenantUri, patient.Id);
            var result = WebApiHelper.GetAnswerFromServer<CDtoPatientData>(request);

            return result;
        }

        /// <summary>
        /// Uses a client with no proxy and a 10-second timeout, and any verb other than Post or Put
        /// returns null. Transport errors, and timeouts surfacing as TaskCanceledException, come
        /// back as a record whose LastName is ERROR and whose FirstName holds the exception
        /// message, so callers get a value instead of an exception.
        /// </summary>
        private async Task<CDtoPatientData> HttpPatient<T>(T patient, PInvokeFilter.HttpVerbs verb, string request)
        {
            CDtoPatientData newAddress;
            int tick = Environment.TickCount;
            var handler = new HttpClientHandler() {UseProxy = false};
            using (var httpClient = new HttpClient(handler))
            {
                // TimeOut 10 sec.
                httpClient.Timeout = TimeSpan.FromSeconds(10);

                try
                {
                    var uri = new Uri(request + "/patient");
                    HttpResponseMessage responseMessage;
                    if (verb == PInvokeFilter.HttpVerbs.Post)
                    {
                        responseMessage = await httpClient.PostAsJsonAsync(uri, patient);
                    }
                    else if (verb == PInvokeFilter.HttpVerbs.Put)
                    {
                        responseMessage = await httpClient.PutAsJsonAsync(uri, patient);
                    }
                    else
                    {
                        return null;
                    }

                    newAddress = await GetPatientData(responseMessage);
                    // Elapsed milliseconds from TickCount are logged in seconds, e.g. 2350 ms logs
                    // 2.35.
                    double interval = Environment.TickCount - tick;
                    Log.Info("{0} s for this request {1}", interval/1000, uri);
                }
                catch (HttpRequestException ex)
                {
                    newAddress = new CDtoPatientData {FirstName = ex.Message, LastName = "ERROR"};
                    Log.Fatal(ex);
                }
                catch (TaskCanceledException ex)
                {
                    newAddress = new CDtoPatientData {FirstName = ex.Message, LastName = "ERROR"};
                    Log.Fatal(ex);
                }
            }

            return newAddress;
        }

        /// <summary>
        /// The body is read before the status is checked so both branches can use it: success is
        /// deserialized from JSON, and failure returns an ERROR record carrying the raw body in
        /// FirstName.
        /// </summary>
        private async Task<CDtoPatientData> GetPatientData(HttpResponseMessage responseMessage)
        {
            var patientData = await responseMessage.Content.ReadAsStringAsync();
            if (responseMessage.IsSuccessStatusCode)
            {
                var newAddress = JsonConvert.DeserializeObject<CDtoPatientData>(patientData);

                return newAddress;        
            }

            var error = new CDtoPatientData {FirstName = patientData, LastName = "ERROR"};
            Log.Fatal(patientData);

            return error;
        }

        public void Dispose()
        {}

        /// <summary>
        /// LastCall, LastTick and Expiration describe the one cached entry: its URL, the TickCount
        /// when it was stored and its lifetime in milliseconds.
        /// </summary>
        public string LastCall { get; private set; }
        public int LastTick { get; private set; }
        public int Expiration { get; set; }

        /// <summary>
        /// Overwrites the only cache slot, so caching a patient list evicts a cached path and vice
        /// versa; the default lifetime is 10000 ms.
        /// </summary>
        public void SetResult(object result, string url, int expiration = 10000)
        {
            _result = result;
            LastTick = Environment.TickCount;
            LastCall = url;
            Expiration = expiration;
        }

        /// <summary>
        /// An entry stored at tick 1000 with a 500 ms expiry and read at tick 1600 gives 600 &gt;
        /// 500, so null comes back. Subtracting TickCount values stays correct across its wrap
        /// while the gap is below about 24.8 days.
        /// </summary>
        public object GetLastRequest(string url)
        {
            var old = Environment.TickCount;
            var resultTick = (old - LastTick) > Expiration;
            lock (_syncRoot)
            {
                return IsValid(url,
                               resultTick)
                    ? _result
                    : null;
            }
        }

        private bool IsValid(string url, bool resultTick)
        {
            // Valid only for the same non-empty URL, compared ordinally and case-sensitively, and
            // only before expiry.
            return !string.IsNullOrEmpty(LastCall)
                   && LastCall.Equals(url)
                   && !resultTick;
        }

        /// <summary>
        /// Field order and sizes must match the native struct: two fixed 20-character UTF-16
        /// buffers, then a bool marshaled by default as a 4-byte BOOL, then three ints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct DiscoveryData
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public readonly string ServerIpAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public readonly string MulticastAddress;
            public readonly bool DiscoveryAutoMode;
            public readonly int ServerPort;
            public readonly int MulticastPort;
            public readonly int Timeout;
        }
    }   
}
